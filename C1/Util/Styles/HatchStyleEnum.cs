using System;

namespace C1.Util.Styles
{
	/// <summary>
	/// Specifies the hatch pattern of a style's background (None: plain fill).
	/// </summary>
	public enum HatchStyleEnum
	{
		/// <summary>No hatch.</summary>
		None,
		/// <summary>Horizontal lines.</summary>
		Horizontal,
		/// <summary>Vertical lines.</summary>
		Vertical,
		/// <summary>Lines from top left to bottom right.</summary>
		ForwardDiagonal,
		/// <summary>Lines from bottom left to top right.</summary>
		BackwardDiagonal,
		/// <summary>Horizontal and vertical lines.</summary>
		Cross,
		/// <summary>Both diagonals.</summary>
		DiagonalCross
	}
}
