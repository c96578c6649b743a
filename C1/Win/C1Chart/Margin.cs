using System;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Represents the settings for margins around the area.
	/// </summary>
	/// <remarks>
	/// Gets or sets the margins around the area. This is a way to increase
	/// distance between areas when areas are placed next to each other. 
	/// <p>To avoid extra space within some areas, set <b>Margins</b> to zero for each direction. 
	/// A margin with all zeros means that there is no extra space 
	/// around the area.</p> 
	/// <p>The <b>Margin</b> class includes the following properties:</p>
	/// <list type="bullet">
	/// <item><see cref="Bottom"/>: Gets or sets the margin between the bottom border of the area and other areas.</item>
	/// <item><see cref="Left"/>: Gets or sets the margin between the left border of the area and other areas.</item>
	/// <item><see cref="Right"/>: Gets or sets the margin between the right border of the area and other areas.</item>
	/// <item><see cref="Top"/>: Gets or sets the margin between the top border of the area and other areas.</item>
	/// </list>
	/// </remarks>
	public class Margin
	{
		internal C1.Win.C1ChartBase.baseChartMargin m_margin;

		internal Margin() {}

		internal Margin(C1.Win.C1ChartBase.baseChartMargin bcm)
		{
			m_margin = bcm;
		}

		/// <summary>
		/// Gets or sets the margin between the top border of the area and other areas
		/// (default value is 0).
		/// </summary>
		public int Top
		{
			get { return m_margin.Top; }
			set { m_margin.Top = value; }
		}

		/// <summary>
		/// Gets or sets the margin between the left border of the area and other areas
		/// (default value is 0).
		/// </summary>
		public int Left
		{
			get { return m_margin.Left; }
			set { m_margin.Left = value; }
		}

		/// <summary>
		/// Gets or sets the margin between the bottom border of the area and other areas
		/// (default value is 0).
		/// </summary>
		public int Bottom
		{
			get { return m_margin.Bottom; }
			set { m_margin.Bottom = value; }
		}

		/// <summary>
		/// Gets or sets the margin between the right border of the area and other areas
		/// (default value is 0).
		/// </summary>
		public int Right
		{
			get { return m_margin.Right; }
			set { m_margin.Right = value; }
		}

		internal bool isDefault()
		{
			return m_margin.isDefault;
		}

		internal static Margin newMarginFromBaseChartMargin(C1.Win.C1ChartBase.baseChartMargin bcm)
		{
			if (bcm == null) return null;
			return new Margin(bcm);
		}

		internal void fromOther(Margin other)
		{
			m_margin.fromOther(other.m_margin);
		}
		
		/// <summary>
		/// Converts an object to a Margin object.
		/// </summary>
		public class TypeConverter : C1.Win.C1ChartBase.c1ChartToStringTypeConverter
		{
			/// <summary>
			/// Converts the string representation of the value object to a Margin object
			/// with the margin properties defined in the string.
			/// </summary>
			/// <param name="obj">Object being converted.</param>
			/// <param name="str">The string representing the principal values of the Margin.</param>
			/// <returns>The Margin object.</returns>
			protected override object ObjFromString(object obj, string str)
			{
				Margin bcm = new Margin();
				return base.ObjFromString(bcm, str);
			}

		}

	}
}
