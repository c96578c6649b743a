/*
 * Exposes a chart style's border as a public object. Every property reads and writes the Border of
 * the baseChartStyle passed in. It keeps no state of its own, so other wrappers of that style see
 * each change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Licensing;

namespace C1.Win.C1Chart
{    
    /// <summary>
    /// Border class allowing access to chart border properties.
    /// </summary>
	public class Border
	{
		/// <summary>
		/// Assigned only in the constructor. It is the same style object the owning Style wrapper
		/// holds.
		/// </summary>
		private C1.Win.C1ChartBase.baseChartStyle m_style;		
		internal Border(C1.Win.C1ChartBase.baseChartStyle style)
		{
			m_style=style;
		}

		///<summary>Gets or sets border style of a chart.</summary> 
		[DefaultValue(BorderStyleEnum.None)]
		public BorderStyleEnum BorderStyle
		{
			
			get
			{
				return (BorderStyleEnum)m_style.Border.BorderStyle;
			}
			set
			{
				// The cast keeps the numeric value, so the public and base BorderStyleEnum members
				// must keep matching values.
				m_style.Border.BorderStyle=(C1.Win.C1ChartBase.BorderStyleEnum)value;
			}
		}

		///<summary>The color used to draw the border.</summary> 
		public Color Color
		{
			get
			{
				return m_style.Border.Color;
			}
			set
			{
				m_style.Border.Color=value;
			}
		}

		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeColor()
		{
			// Transparent counts as the default color, matching ResetColor, so any other color is
			// reported for saving.
			return !m_style.Border.Color.Equals(Color.Transparent);
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetColor()
		{
			m_style.Border.Color=Color.Transparent;
		}
        [DefaultValue(1)]
        ///<summary>Gets or sets the thickness of the chart's border.</summary>     
        public int Thickness
		{
			get
			{
				return m_style.Border.Thickness;
			}
			set
			{
				m_style.Border.Thickness=value;
			}
		}
	}
}
