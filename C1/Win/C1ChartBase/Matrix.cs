/*
 * Keeps a 2D affine transform as six floats in the GDI+ element order, mapping a point as x' =
 * m11·x + m21·y + dx and y' = m12·x + m22·y + dy. Translate, Rotate and RotateAt each build a
 * primitive matrix and fold it into this one through Multiply, whose order argument picks which
 * side it goes on. TransformPoints rewrites the given array in place.
 */
#region Using directives

using System;
using System.Drawing;
using C1.Win.C1Chart;

#endregion

namespace C1.Win.C1ChartBase
{
	internal class Matrix
	{
        /// <summary>
        /// Defaults form the identity transform.
        /// </summary>
        private float m_m11 = 1;
        private float m_m12;
        private float m_m21;
        private float m_m22 = 1;
        private float m_dx;
        private float m_dy;

		public Matrix()
		{
		} 

		public Matrix(float m11, float m12, float m21, float m22, float dx, float dy)
		{
			m_m11 = m11;
			m_m12 = m12;
			m_m21 = m21;
			m_m22 = m22;
			m_dx = dx;
			m_dy = dy;
		} 

		public float[] Elements
		{
			get
			{
				float[] ee = new float[6];
				ee[0] = m_m11;
				ee[1] = m_m12;
				ee[2] = m_m21;
				ee[3] = m_m22;
				ee[4] = m_dx;
				ee[5] = m_dy;
				return ee;
			}
		}

		public float OffsetX
		{
			get
			{
				return m_dx;
			}
		}

		public float OffsetY
		{
			get
			{
				return m_dy;
			}
		}

		/// <summary>
		/// Compares all six elements with exact float equality.
		/// </summary>
		public bool Equals(Matrix mat)
		{
			if (m_m11 == mat.m_m11 && m_m12 == mat.m_m12 && m_m21 == mat.m_m21 && m_m22 == mat.m_m22 && m_dx == mat.m_dx && m_dy == mat.m_dy) 
				return true;
			return false;
		}
	
		public bool IsIdentity
		{
			get
			{
				if (m_m11 == 1 && m_m12 == 0 && m_m21 == 0 && m_m22 == 1 && m_dx == 0 && m_dy == 0) 
					return true;
				return false;
			}
		}

		public void Reset()
		{
			m_m11 = 1;
			m_m12 = 0;
			m_m21 = 0;
			m_m22 = 1;
			m_dx = 0;
			m_dy = 0;
		}

		public void Dispose()
		{
		}

		private float TransformX(float x, float y)
		{
			return m_m11 * x + m_m21 * y + m_dx;
		}

		private float TransformY(float x, float y)
		{
			return m_m12 * x + m_m22 * y + m_dy;
		}

		public void TransformPoints(Point[] pts)
		{
			if (pts == null) 
				throw new ArgumentNullException();

			for (int i=0; i<pts.Length; i++) 
			{
				float x = TransformX(pts[i].X, pts[i].Y);
				float y = TransformY(pts[i].X, pts[i].Y);
				// Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
				pts[i].X = (int)Math.Round(x);
				pts[i].Y = (int)Math.Round(y);
			}
		}
	
		public void TransformPoints(C1.Win.C1Chart.PointF[] pts)
		{
			if (pts == null) 
				throw new ArgumentNullException();

			for (int i=0; i<pts.Length; i++) 
			{
				float x = TransformX(pts[i].X, pts[i].Y);
				float y = TransformY(pts[i].X, pts[i].Y);
				pts[i].X = (float)x;
				pts[i].Y = (float)y;
			}
		}
	
		public Matrix Clone()
		{  
			return new Matrix(m_m11, m_m12, m_m21, m_m22, m_dx, m_dy);
		}

		public void Translate(float dx, float dy, MatrixOrder order)
		{
			Matrix mat = new Matrix(1, 0, 0, 1, dx, dy);
			Multiply(mat, order);
		}
	
		/// <summary>
		/// Converts degrees to radians; a positive angle sends (1,0) to (cos, sin).
		/// </summary>
		public void Rotate(float angle, MatrixOrder order)
		{
            angle = (float)(angle * Math.PI / 180);

			float sin = (float)Math.Sin(angle);
			float cos = (float)Math.Cos(angle);
			Matrix mat = new Matrix(cos, sin, -sin, cos, 0, 0);
			Multiply(mat, order);
		}
	
		/// <summary>
		/// The three steps run in reverse order for Prepend, so in both orders points are moved by
		/// -p, rotated, then moved back by p.
		/// </summary>
		public void RotateAt(float angle, C1.Win.C1Chart.PointF p, MatrixOrder order)
		{
			if (order == MatrixOrder.Prepend) 
			{
				Translate(p.X, p.Y, order);
				Rotate(angle, order);
				Translate(-p.X, -p.Y, order);
			}
			else
			{
				Translate(-p.X, -p.Y, order);
				Rotate(angle, order);
				Translate(p.X, p.Y, order);
			}
		}
	
		/// <summary>
		/// Works on 3x3 matrices whose third column is 0, 0, 1. Prepend computes m × this and
		/// Append computes this × m, and the result replaces this matrix. Starting from identity,
		/// Translate(5, 0, Append) then Rotate(90, Append) maps (1,0) to (6,0) and then to about
		/// (0,6).
		/// </summary>
		public void Multiply(Matrix m, MatrixOrder order)
		{
            float[,] m1, m2, m3;
            int i, j;
			if (order == MatrixOrder.Prepend)
			{
                m2 = new float[,] { { m_m11, m_m12, 0.0f }, { m_m21, m_m22, 0.0f }, { m_dx, m_dy, 1.0f } };
                m1 = new float[,] { { m.m_m11, m.m_m12, 0.0f }, { m.m_m21, m.m_m22, 0.0f }, { m.m_dx, m.m_dy, 1.0f } };
			}
			else 
			{
                m1 = new float[,] { { m_m11, m_m12, 0.0f }, { m_m21, m_m22, 0.0f }, { m_dx, m_dy, 1.0f } };
                m2 = new float[,] { { m.m_m11, m.m_m12, 0.0f }, { m.m_m21, m.m_m22, 0.0f }, { m.m_dx, m.m_dy, 1.0f } };
            }

            m3 = new float[3, 3];
            for (i = 0; i < 3; ++i)
                for (j = 0; j < 3; ++j)
                    m3[i, j] = m1[i, 0] * m2[0, j] + m1[i, 1] * m2[1, j] + m1[i, 2] * m2[2, j];

            m_m11 = m3[0, 0];
            m_m12 = m3[0, 1];
            m_m21 = m3[1, 0];
            m_m22 = m3[1, 1];
            m_dx = m3[2, 0];
            m_dy = m3[2, 1];
        }
    }
}
