/*
 * Wraps a base chart style behind a public API for code and the forms designer. Each property
 * forwards to the baseChartStyle given at construction. Each ShouldSerialize/Reset pair asks that
 * style whether the value was set locally, or clears it, so default tracking lives in the base
 * object rather than here. One Border wrapper is built up front over the same style, so Border
 * always returns the same instance. Title and legend wrappers get instances through
 * newStyleFromBaseStyle.
 */
using System.Drawing;
using System.Drawing.Drawing2D; 
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

using C1.Util.Licensing;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Style class allowing access to chart style properties.
	/// </summary>
	public class Style
	{
		/// <summary>
		/// The wrapped style; every property goes through it, and it is assigned only in the
		/// constructor.
		/// </summary>
		private C1.Win.C1ChartBase.baseChartStyle m_style;
		/// <summary>
		/// Built once over m_style, so edits made through it land directly on m_style.Border.
		/// </summary>
		private Border m_border;
				
		internal Style(C1.Win.C1ChartBase.baseChartStyle style)
		{
			m_style=style;
			m_border = new C1.Win.C1Chart.Border(m_style);
		}

		/// <summary>
		/// Hands back the very object passed to the constructor, so assembly code can work on the
		/// base style directly.
		/// </summary>
		internal C1.Win.C1ChartBase.baseChartStyle _style
		{
			get
			{
				return m_style;
			}
		}

		/// <summary>
		/// A null base style yields null instead of a wrapper, so lazy callers such as Title.Style
		/// keep their cache empty and try again on the next read.
		/// </summary>
		internal static C1.Win.C1Chart.Style newStyleFromBaseStyle(C1.Win.C1ChartBase.baseChartStyle style)
		{
			if(style == null)
			{
				return null;
			}
			return new C1.Win.C1Chart.Style(style);
		}

		///<summary>Background color of a chart.</summary>       
		public Color BackColor
		{
			get
			{
				return m_style.BackColor;
			}
			set
			{
				m_style.BackColor=value;
			}
		}

        /// <summary>Determines whether property value should be serialized.</summary>
        /// <returns>True if value differs from the default value, false otherwise.</returns>
        public bool ShouldSerializeBackColor()
		{
			// The answer comes from the base style's own record of local changes, not from
			// comparing against a fixed color, so no default color is stated here.
			return m_style._BackColorSpecialized();
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetBackColor()
		{
			// Clears the local setting in the base style rather than assigning a specific color.
			m_style._BackColorReset();
		}
		
		///<summary>Foreground color of a chart.</summary>       
		public Color ForeColor
		{
			get
			{
				return m_style.ForeColor;
			}
			set 
			{
				m_style.ForeColor = value;
			}
		}

		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeForeColor()
		{
			return m_style._ForeColorSpecialized();
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetForeColor()
		{
			m_style._ForeColorReset();
		}
		
		///<summary>The font used to render the text.</summary> 
		public Font Font
		{
			get
			{
				return m_style.Font;
			}
			set
			{
				m_style.Font=value;
			}
		}

		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeFont()
		{
			return m_style._FontSpecialized();
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetFont()
		{
			m_style._FontReset();
		}
		
		///<summary>True if the background is opaque.</summary>    
		public bool Opaque
		{
			get
			{
				return m_style.Opaque;
			}
			set
			{
				m_style.Opaque=value;
			}
		}
		
		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeOpaque()
		{
			return m_style._OpaqueSpecialized();
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetOpaque()
		{
			m_style._OpaqueReset();
		}
		
		///<summary>The default horizintal alignment to use for the content.</summary>    
		public AlignHorzEnum HorizontalAlignment
		{
			get
			{
				return (AlignHorzEnum)m_style.HorizontalAlignment;
			}
			set
			{
				// Casts between the public and C1.Util.Styles alignment enums by numeric value, so
				// both must keep the same member values.
				m_style.HorizontalAlignment=(C1.Util.Styles.AlignHorzEnum)value;
			}
		}
		
		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeHorizontalAlignment()
		{
			return m_style._HorizontalAlignmentSpecialized();
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetHorizontalAlignment()
		{
			m_style._HorizontalAlignmentReset();
		}
		
		///<summary>
		///The default vertical alignment to use for the content.
		///</summary>    
		public AlignVertEnum VerticalAlignment
		{
			get
			{
				return (AlignVertEnum)m_style.VerticalAlignment;
			}
			set
			{
				m_style.VerticalAlignment=(C1.Util.Styles.AlignVertEnum)value;
			}
		}

		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeVerticalAlignment()
		{
			return m_style._VerticalAlignmentSpecialized();
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetVerticalAlignment()
		{
			m_style._VerticalAlignmentReset();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal AlignImageEnum ImageAlignment
		{
			get
			{
				return (AlignImageEnum)m_style.ImageAlignment;
			}
			set
			{
				m_style.ImageAlignment=(C1.Util.Styles.AlignImageEnum)value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal RotationEnum Rotation
		{
			get
			{
				return (RotationEnum)m_style.Rotation;
			}
			set
			{
				m_style.Rotation=(C1.Util.Styles.RotationEnum)value;
			}
		}
		
		/// <summary>Border for the area.</summary> 
		public C1.Win.C1Chart.Border Border
		{
			get
			{
				// There is no setter; the border is always changed through this one instance's
				// properties.
				return m_border;
			}
		}

        /// <summary>Determines whether property value should be serialized.</summary>
        /// <returns>True if value differs from the default value, false otherwise.</returns>
        public bool ShouldSerializeBorder()
		{
			// Asks the base style whether any border value was set locally.
			return m_style._BorderSpecialized();
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetBorder()
		{
			// Restores the values the Border wrapper treats as defaults: Transparent as in
			// Border.ResetColor, plus None and thickness 1 as in its DefaultValue attributes.
			m_style.Border.SetPropsSilent(Color.Transparent, C1.Win.C1ChartBase.BorderStyleEnum.None, 1);
		}
	}
}
