using System;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// A point with single precision coordinates, used by the chart for pixel positions.
	/// </summary>
	public struct PointF
	{
		/// <summary>
		/// The horizontal coordinate.
		/// </summary>
		public float X;
		/// <summary>
		/// The vertical coordinate.
		/// </summary>
		public float Y;

		/// <summary>
		/// A point at (0, 0).
		/// </summary>
		public static readonly PointF Empty = new PointF(0, 0);

		/// <summary>
		/// Creates a point from its coordinates.
		/// </summary>
		public PointF(float x, float y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// True when both coordinates are 0.
		/// </summary>
		public bool IsEmpty
		{
			get{return X == 0 && Y == 0;}
		}

		public override string ToString()
		{
			return "{X=" + X.ToString() + ", Y=" + Y.ToString() + "}";
		}
	}
}
