using System;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// A point with double precision coordinates, used for data values and exact pixel positions.
	/// nopoint, nopointd and nopointf stand for "no point" (a hole or a value outside the plot).
	/// </summary>
	public struct PointD
	{
		/// <summary>
		/// The horizontal coordinate.
		/// </summary>
		public double X;
		/// <summary>
		/// The vertical coordinate.
		/// </summary>
		public double Y;

		/// <summary>
		/// A point at (0, 0).
		/// </summary>
		public static readonly PointD Empty = new PointD(0, 0);

		internal static readonly System.Drawing.Point nopoint = new System.Drawing.Point(int.MinValue, int.MinValue);
		internal static readonly PointD nopointd = new PointD(double.NaN, double.NaN);
		internal static readonly PointF nopointf = new PointF(float.NaN, float.NaN);

		/// <summary>
		/// Creates a point from its coordinates.
		/// </summary>
		public PointD(double x, double y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Creates a point from an integer point.
		/// </summary>
		public PointD(System.Drawing.Point p)
		{
			if (isPoint(p))
			{
				X = p.X;
				Y = p.Y;
			}
			else
			{
				X = double.NaN;
				Y = double.NaN;
			}
		}

		/// <summary>
		/// Creates a point from a single precision point.
		/// </summary>
		public PointD(PointF p)
		{
			X = p.X;
			Y = p.Y;
		}

		internal static bool isPoint(System.Drawing.Point p)
		{
			return p.X != int.MinValue && p.Y != int.MinValue;
		}

		internal static bool isPoint(PointF p)
		{
			return !float.IsNaN(p.X) && !float.IsNaN(p.Y);
		}

		internal static bool isPoint(PointD p)
		{
			return !double.IsNaN(p.X) && !double.IsNaN(p.Y);
		}

		/// <summary>
		/// Rounds the point to integer coordinates (nopoint if it is no point).
		/// </summary>
		public System.Drawing.Point ToPoint()
		{
			if (!isPoint(this) || Math.Abs(X) > int.MaxValue / 2 || Math.Abs(Y) > int.MaxValue / 2)
				return nopoint;
			return new System.Drawing.Point((int)Math.Round(X), (int)Math.Round(Y));
		}

		/// <summary>
		/// Converts the point to single precision.
		/// </summary>
		public PointF ToPointF()
		{
			return new PointF((float)X, (float)Y);
		}

		public override string ToString()
		{
			return "{X=" + X.ToString() + ", Y=" + Y.ToString() + "}";
		}
	}
}
