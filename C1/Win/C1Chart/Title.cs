/*
 * Exposes a chart title's position, size, text, style and visibility by forwarding to a
 * baseChartTitle. Position and size come in two forms. Location and Size hold the live values,
 * while LocationDefault and SizeDefault hold optional 96-DPI values, where -1 in a coordinate
 * means unset. The Location and Size getters merge the two, preferring each set default
 * coordinate, and whether they are saved depends only on the default values. The Style wrapper is
 * created on first read and reused after that.
 */
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Licensing;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Title of a chart.
	/// </summary>
	public class Title
	{
		/// <summary>
		/// Internal, so other chart classes can reach the base title that every property here
		/// forwards to.
		/// </summary>
		internal C1.Win.C1ChartBase.baseChartTitle m_title; 

		private C1.Win.C1Chart.Style	l_style;
		
		/// <summary>
		/// Creates its own base title instead of wrapping one owned elsewhere.
		/// </summary>
		internal Title()
		{
			m_title = new C1.Win.C1ChartBase.baseChartTitle(null,null);
		}

		internal Title(C1.Win.C1ChartBase.baseChartTitle title)
		{
			m_title = title;
		}

        internal static C1.Win.C1Chart.Title newTitleFromBaseTitle(C1.Win.C1ChartBase.baseChartTitle title)
		{
			// A null title gives null rather than a wrapper around nothing.
			if(title == null)
			{
				return null;
			}
			return new C1.Win.C1Chart.Title(title);
		}

		///<summary>
		///Compass position of the title.
		///</summary>       
		[XmlAttribute]
		public CompassEnum Compass
		{
			get
			{
				return (CompassEnum)m_title.Compass;
			}
			set
			{
				m_title.Compass = (C1.Win.C1ChartBase.CompassEnum)value;
			}
		}

		/// <summary>
		/// Title position.
		/// </summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public Point Location
		{
            get
            {
                // Each LocationDefault coordinate wins when it is not -1; only the -1 ones fall
                // back to the live Location. For example, LocationDefault (-1, 40) with Location
                // (120, 15) returns (120, 40).
                int x = m_title.LocationDefault.X;
                int y = m_title.LocationDefault.Y;
                if (x != -1 || y != -1)
                {
                    if (x == -1)
                    {
                        x = m_title.Location.X;
                    }
                    if (y == -1)
                    {
                        y = m_title.Location.Y;
                    }
                    return new Point(x, y);
                }
                else
                {
                    // Neither default coordinate is set, so the live location is returned
                    // unchanged.
                    return m_title.Location;
                }
            }
			set 
			{ 
				m_title.Location = value;
			}
		}

		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeLocation()
		{
			// Decided only by LocationDefault, so a live Location on its own is never reported for
			// saving.
			return ShouldSerializeLocationDefault();
		}

        /// <summary>Resets property value to its default.</summary> 
        public void ResetLocation()
		{
			// Clears only the live location to the -1 sentinel; LocationDefault is untouched, so
			// the getter can still return its set coordinates.
			m_title.Location = new Point(-1,-1);
		}

		/// <summary>
		/// Title size.
		/// </summary>
        [C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
        public Size Size
        {
            get
            {
                int w = m_title.SizeDefault.Width;
                int h = m_title.SizeDefault.Height;
                // Same merge as Location. For example, SizeDefault (200, -1) with Size (150, 30)
                // gives (200, 30).
                if (w != -1 || h != -1)
                {
                    if (w == -1)
                    {
                        w = m_title.Size.Width;
                    }
                    if (h == -1)
                    {
                        h = m_title.Size.Height;
                    }
                    return new Size(w, h);
                }
                else
                {
                    return m_title.Size;
                }
            }
			set
			{
				m_title.Size = value;
			}
		}

        /// <summary>Determines whether property value should be serialized.</summary>
        /// <returns>True if value differs from the default value, false otherwise.</returns>
        public bool ShouldSerializeSize()
		{
			// Follows SizeDefault only, just as ShouldSerializeLocation follows LocationDefault.
			return ShouldSerializeSizeDefault();
		}

        /// <summary>Resets property value to its default.</summary> 
        public void ResetSize()
		{
			m_title.Size = new Size(-1,-1);
		}

		/// <summary>
		/// Title position (default values in 96 DPI).
		/// </summary>
        [XmlAttribute]
		public Point LocationDefault
		{
			get
			{
				return m_title.LocationDefault;
			}
			set 
			{ 
				m_title.LocationDefault = value;
			}
		}

		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeLocationDefault()
		{
			// Either coordinate differing from -1 is enough, so a half-set default such as (-1,
			// 40) is still saved.
			if(m_title.LocationDefault.X != -1)
				return true;
			if(m_title.LocationDefault.Y != -1)
				return true;
			return false;
		}

        /// <summary>Resets property value to its default.</summary> 
        public void ResetLocationDefault()
		{
            // Back to the all -1 state, so the Location getter returns the live position again.
            m_title.LocationDefault = new Point(-1, -1);
		}

		/// <summary>
		/// Title size (default values in 96 DPI).
		/// </summary>
        [XmlAttribute]
		public Size SizeDefault
		{
			get
			{
				return m_title.SizeDefault;
			}
			set
			{
				m_title.SizeDefault = value;
			}
		}

		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeSizeDefault()
		{
			// Width or height alone being set makes the pair worth saving.
			if(m_title.SizeDefault.Width != -1)
				return true;
			if(m_title.SizeDefault.Height != -1)
				return true;
			return false;
		}

        /// <summary>Resets property value to its default.</summary> 
        public void ResetSizeDefault()
		{
            m_title.SizeDefault = new Size(-1, -1);
		}

		///<summary>The text.</summary>     
		public string Text
		{
			get
			{
				return m_title.Text;
			}
			set
			{
				m_title.Text=value;
			}
		}
		
		///<summary>The draw style with which the title will be rendered.</summary>     
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public Style Style
		{
			get
			{
				// Built on first read from the base title's style. If that style is null the cache
				// stays null and the next read tries again.
				if(l_style == null)
				{
					l_style = Style.newStyleFromBaseStyle(m_title.Style);
				}
				return l_style;
			}
		}

        /// <summary>Determines whether the property value should be serialized.</summary>
        /// <returns>True if value differs from the default value, false otherwise.</returns>
        public bool ShouldSerializeStyle()
		{
			// Relies on the base style's record of local changes, which ResetStyle clears.
			return m_title.Style.isSpecialized();
		}

        /// <summary>Resets property value to its default.</summary> 
        public void ResetStyle()
		{
			m_title.Style.clearSpecialization();
		}

		///<summary>True if the element is visible.</summary>     
        [DefaultValue(true), XmlAttribute]
		public bool Visible
		{
			get
			{
				return m_title.Visible;
			}
			set
			{
				m_title.Visible=value;
			}
		}
		
	}
}
