using System;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Specifies where a chart label sits relative to its attachment point.
	/// </summary>
	public enum LabelCompassEnum
	{
		/// <summary>Above the point.</summary>
		North,
		/// <summary>Above and to the right of the point.</summary>
		NorthEast,
		/// <summary>To the right of the point.</summary>
		East,
		/// <summary>Below and to the right of the point.</summary>
		SouthEast,
		/// <summary>Below the point.</summary>
		South,
		/// <summary>Below and to the left of the point.</summary>
		SouthWest,
		/// <summary>To the left of the point.</summary>
		West,
		/// <summary>Above and to the left of the point.</summary>
		NorthWest,
		/// <summary>Away from the center of the plot, along the radius through the point.</summary>
		Radial,
		/// <summary>At right angles to the line through the point.</summary>
		Orthogonal
	}
}
