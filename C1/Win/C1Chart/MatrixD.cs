/*
 * Holds the six coefficients of a 2D affine transform and applies them as x' = m11*x + m21*y + dx
 * and y' = m12*x + m22*y + dy, which matches the Elements order m11, m12, m21, m22, dx, dy. Every
 * public transform goes through TransformX and TransformY. The TransformPoints overloads rewrite
 * the caller's array in place and throw on null, while the TransformDPointsTo methods allocate a
 * new array, leave the input untouched and return null for null input. Values are set only by the
 * constructor and Reset.
 */
using System;
using System.Drawing;
using System.Runtime;


// class supporting the operations of matrix of size 3x2. 

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Represents a 3x2 affine transformation matrix with double values.
	/// </summary>
	internal class MatrixD
	{
		#region Private fields

		/// <summary>
		/// These initialisers make a default-constructed matrix the identity; the other four fields
		/// start at zero.
		/// </summary>
		private double m_m11 = 1;
		private double m_m12;
		private double m_m21;
		private double m_m22 = 1;
		private double m_dx;
		private double m_dy;

		#endregion

		#region Constructors

		/// <summary>
		/// Create a new instance of the identity matrix.
		/// </summary>
		public MatrixD()
		{
		}

		/// <summary>
		/// Create a new instance of matrix with user given parameters.
		/// </summary>
		/// <param name="m11">Value for m11.</param>
		/// <param name="m12">Value for m12.</param>
		/// <param name="m21">Value for m21.</param>
		/// <param name="m22">Value for m22.</param>
		/// <param name="dx">Value for dx.</param>
		/// <param name="dy">Value for dy.</param>
		public MatrixD(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			m_m11 = m11;
			m_m12 = m12;
			m_m21 = m21;
			m_m22 = m22;
			m_dx = dx;
			m_dy = dy;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the array of size six of double values representing the current matrix.
		/// </summary>
		public double[]			Elements	{ get{ return new double[6] {m_m11, m_m12, m_m21, m_m22, m_dx, m_dy}; }}
		/// <summary>
		/// Gets the offset by x coordinate.
		/// </summary>
		public double			OffsetX	{ get{ return m_dx; }}
		/// <summary>
		/// Gets the offset by y coordinate.
		/// </summary>
		public double			OffsetY	{ get{ return m_dy; }}

		#endregion

		#region Public Methods

		/// <summary>
		/// Determines whether this matrix instance is equal with specified by mat.
		/// </summary>
		/// <param name="mat">The  matrix to compare with.</param>
		/// <returns>Type bool. True - if is equals, false - if not.</returns>
		public bool Equals(MatrixD mat)
		{
			// mat must not be null because its fields are read directly. The comparison is exact,
			// so matrices that differ only by rounding error count as unequal.
			if (m_m11 == mat.m_m11 && m_m12 == mat.m_m12 && m_m21 == mat.m_m21 && m_m22 == mat.m_m22 && m_dx == mat.m_dx && m_dy == mat.m_dy)
				return true;
			else
				return false;
		}  

		/// <summary>
		/// Gets whether this matrix is the identity matrix.
		/// </summary>
		public bool				IsIdentity	
		{ 
			get
			{
				// The comparison is exact, so transforms that only nearly cancel each other are
				// not reported as the identity.
				if(m_m11 == 1 && m_m12 == 0 && m_m21 == 0 && m_m22 == 1 && m_dx == 0 && m_dy == 0)	return true;
				else return false;
			}
		}
		/// <summary>
		/// Reset current matrix instance.
		/// </summary>
		public void Reset()
		{
			m_m11 = 1;
			m_m12 = 0;
			m_m21 = 0;
			m_m22 = 1;
			m_dx = 0;
			m_dy = 0;
		}

		/// <summary>
		/// Releases the matrix. Does nothing.
		/// </summary>
		public void Dispose()
		{
		}

		private double TransformX(double x, double y)
		{
			// With (2,0,0,3,10,20), the point (1,1) gives x = 2*1 + 0*1 + 10 = 12 here and y = 0*1
			// + 3*1 + 20 = 23 in TransformY.
			return (m_m11 * x + m_m21 * y + m_dx);
		}

		private double TransformY(double x, double y)
		{
			return (m_m12 * x + m_m22 * y + m_dy);
		}

		/// <summary>
		/// Affine transform of points specified with array of points with int values. 
		/// </summary>
		/// <param name="pts">The array of points with int values to transform.</param>
		public void TransformPoints(System.Drawing.Point[] pts)
		{
			if(pts == null)
				throw new System.ArgumentNullException();
			for (int i = 0; i < pts.Length;++i)
			{
				// Both results are computed from the original point before either is written back.
				// Writing X first would feed the new X into TransformY.
				double x = TransformX(pts[i].X, pts[i].Y);
				double y = TransformY(pts[i].X, pts[i].Y);
				// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4 before the
				// cast to int.
				pts[i].X = (int)System.Math.Round(x);
				pts[i].Y = (int)System.Math.Round(y);
			}
		}

		/// <summary>
		/// Affine transform of points specified with array of points with float values. 
		/// </summary>
		/// <param name="pts">The array of points with float values to transform.</param>
		public void TransformPoints(PointF[] pts)
		{
			if(pts == null)
				throw new System.ArgumentNullException();
			for (int i = 0; i < pts.Length; ++i)
			{
				double x = TransformX(pts[i].X, pts[i].Y);
				double y = TransformY(pts[i].X, pts[i].Y);
				pts[i].X = (float)x;
				pts[i].Y = (float)y;
			}
		}

		/// <summary>
		/// Affine transform of points specified with array of points with double values. 
		/// </summary>
		/// <param name="pts">The array of points with double values to transform.</param>
		public void TransformPoints(PointD[] pts)
		{
			if(pts == null)
				throw new System.ArgumentNullException();
			for (int i = 0; i < pts.Length; ++i)
			{
				double x = TransformX(pts[i].X, pts[i].Y);
				double y = TransformY(pts[i].X, pts[i].Y);
				pts[i].X = x;
				pts[i].Y = y;
			}
		}

		/// <summary>
		/// Affine transform of points specified with array of points with double values. 
		/// The result of transform are writed to array of  points with float values.
		/// </summary>
		/// <param name="pts">The array of points with double values.</param>
		/// <returns>The array of transformated points with float values.</returns>
		public PointF[] TransformDPointsToFPoints(PointD[] pts)
		{
			if(pts == null)
				return null;
			// The new array has the input's length and starts zero-filled; an empty input yields
			// an empty array.
			PointF[] fpts = (PointF[])Array.CreateInstance(typeof(PointF), pts.Length);
			for (int i = 0; i < pts.Length; i++)
			{
				fpts[i].X = (float)TransformX(pts[i].X, pts[i].Y);
				fpts[i].Y = (float)TransformY(pts[i].X, pts[i].Y);
			}
			return fpts;
		}

		/// <summary>
		/// Affine transform of points specified with array of points with double values. 
		/// The result of transform are writed to array of points with double values.
		/// </summary>
		/// <param name="pts">The array of points with double values.</param>
		/// <returns>The array of transformated points with double values.</returns>
		public PointD[] TransformDPointsToDPoints(PointD[] pts)
		{
			if(pts == null)
				return null;
			PointD[] dpts = (PointD[])Array.CreateInstance(typeof(PointD), pts.Length);
			for (int i = 0; i < pts.Length; i++)
			{
				dpts[i].X = TransformX(pts[i].X, pts[i].Y);
				dpts[i].Y = TransformY(pts[i].X, pts[i].Y);
			}
			return dpts;
		}

		/// <summary>
		/// Affine transform of rectangle, specified by user. The result of transform is returned as copy.
		/// </summary>
		/// <param name="rect">The rectangle to transform.</param>
		/// <returns>The result of transform in new rectangle object.</returns>
		public RectangleD TransformRectangleD(RectangleD rect)
		{
			// Only the top-left and bottom-right corners are transformed. The result is the
			// axis-aligned box those two corners span, so under rotation or shear the other two
			// corners are not considered.
			PointD[] pts = new PointD[]{rect.Location,
				new PointD(rect.Right, rect.Bottom)};
			
			// pts is a local array, so transforming it in place leaves rect unchanged.
			TransformPoints(pts);
			double x, y, w, h;
			// Min and Abs normalise the box when the transform flips an axis. For example, scaling
			// x by -1 maps the corners of (1,2,3,4), which are (1,2) and (4,6), to (-1,2) and
			// (-4,6), giving x=-4, y=2, w=3, h=4.
			x = Math.Min(pts[0].X, pts[1].X);
			y = Math.Min(pts[0].Y, pts[1].Y);
			w = Math.Abs(pts[0].X - pts[1].X);
			h = Math.Abs(pts[0].Y - pts[1].Y);

			return new RectangleD(x,y, w, h);
		}
		
		/// <summary>
		/// Affine transform of points specified with double values. 
		/// </summary>
		/// <param name="pt">The point wilh double values to transform.</param>
		/// <returns>PointF object with transformed values.</returns>
		public PointF TransformDPointToFPoint(PointD pt)
		{
			float x = (float)TransformX(pt.X, pt.Y);
			float y = (float)TransformY(pt.X, pt.Y);
			return new PointF(x,y);
		}
		#endregion
	}
}
