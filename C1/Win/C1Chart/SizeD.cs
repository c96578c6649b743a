using System;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// A size with double precision, used by RectangleD.
	/// </summary>
	public struct SizeD
	{
		/// <summary>
		/// The horizontal extent.
		/// </summary>
		public double Width;
		/// <summary>
		/// The vertical extent.
		/// </summary>
		public double Height;

		/// <summary>
		/// Creates a size from its extents.
		/// </summary>
		public SizeD(double width, double height)
		{
			Width = width;
			Height = height;
		}
	}
}
