/*
 * Exposes a chart legend through the same forwarding pattern as the title wrapper, but over a
 * ChartLegend, and adds hit testing. SeriesFromCoord and RectFromSeries pass straight through to
 * ChartLegend. They map a point to a legend group and series, and a group and series back to its
 * rectangle. Location and Size merge the optional 96-DPI LocationDefault and SizeDefault values
 * with the live ones, where -1 means unset. Whether Location and Size are saved depends only on
 * those defaults. The Style wrapper is built lazily and cached.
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
	/// Legend for a chart.
	/// </summary>
	public class Legend
	{
		/// <summary>
		/// Internal, so other chart classes can use the legend directly; every property here reads
		/// and writes it.
		/// </summary>
		internal ChartLegend m_legend;
		private C1.Win.C1Chart.Style l_style;
		
		internal Legend()
		{
			// Makes a standalone legend instead of wrapping one held elsewhere.
			m_legend = new ChartLegend(null,null);
		}

		internal Legend(ChartLegend legend)
		{
			m_legend = legend;
		}

		internal static C1.Win.C1Chart.Legend newLegendFromChartLegend(ChartLegend legend)
		{
			// A null legend gives null, so callers never hold a wrapper around nothing.
			if(legend == null)
			{
				return null;
			}
			return new C1.Win.C1Chart.Legend(legend);
		}

		/// <summary>Calculates the Legend area coordinates of a point specified</summary>
		/// <remarks>Returns true if the point is within legend area. Returns false otherwise.</remarks>
		/// <param name="XCoord">X value of the point to be calculated.</param>
		/// <param name="YCoord">Y value of the point to be calculated.</param>
		/// <param name="GroupIndex">The legend level of the point, only for grouped chart</param>
		/// <param name="SeriesIndex">Series/Paint element index from the column legend at the specified point</param>
		public bool SeriesFromCoord(int XCoord, int YCoord, ref int GroupIndex, ref int SeriesIndex)
		{
			// Both indexes are ref so ChartLegend can write the group and series it finds back
			// into the caller's variables. This wrapper adds no checks of its own.
			return m_legend.SeriesFromCoord (XCoord,YCoord, ref GroupIndex, ref SeriesIndex);
		}

		/// <summary>Calculates the rectangle area of a series in a specified legend group</summary>
		/// <remarks>Returns true if no error occurs. Returns false otherwise.</remarks>
		/// <param name="GroupIndex">The legend level of the series to be calculated, only for grouped chart</param>
		/// <param name="SeriesIndex">The Series/Paint element index in the series collection</param>        
        public Rectangle RectFromSeries(int GroupIndex, int SeriesIndex)
		{
			// The reverse of SeriesFromCoord: from a group and series index to a rectangle,
			// computed entirely by ChartLegend.
			return m_legend.RectFromSeries ( GroupIndex, SeriesIndex);
		}

        ///<summary>Compass position of the legend. </summary>
		[XmlAttribute]
		public CompassEnum Compass
		{
			get
			{
				return (CompassEnum)m_legend.Compass;
			}
			set
			{
				// The cast keeps the numeric value, so the public and C1ChartBase CompassEnum
				// types must keep matching members.
				m_legend.Compass = (C1.Win.C1ChartBase.CompassEnum)value;
			}
		}

        /// <summary>Location.</summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public Point Location
		{
            get
            {
                // A default coordinate other than -1 overrides the live one. For example,
                // LocationDefault (10, -1) with Location (300, 50) gives (10, 50).
                int x = m_legend.LocationDefault.X;
                int y = m_legend.LocationDefault.Y;
                if (x != -1 || y != -1)
                {
                    if (x == -1)
                    {
                        x = m_legend.Location.X;
                    }
                    if (y == -1)
                    {
                        y = m_legend.Location.Y;
                    }
                    return new Point(x, y);
                }
                else
                {
                    // Both default coordinates are -1, so the live location is used as is.
                    return m_legend.Location;
                }
            }
			set 
			{ 
				m_legend.Location = value;
			}
		}

		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeLocation()
		{
			// Reports Location for saving exactly when LocationDefault would be saved, whatever
			// the live position is.
			return ShouldSerializeLocationDefault();
		}

		/// <summary>Resets property value to its default.</summary> 
		public void ResetLocation()
		{
			// Clears only the live position to (-1, -1); a set LocationDefault still shows through
			// the getter.
			m_legend.Location = new Point(-1,-1);
		}

		/// <summary>Size.</summary>		
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
        public Size Size
        {
            get
            {
                int w = m_legend.SizeDefault.Width;
                int h = m_legend.SizeDefault.Height;
                // Only when both default dimensions are -1 is the live size returned unchanged;
                // otherwise each set dimension replaces its live one.
                if (w != -1 || h != -1)
                {
                    if (w == -1)
                    {
                        w = m_legend.Size.Width;
                    }
                    if (h == -1)
                    {
                        h = m_legend.Size.Height;
                    }
                    return new Size(w, h);
                }
                else
                {
                    return m_legend.Size;
                }
            }
			set
			{
				m_legend.Size = value;
			}
		}

        /// <summary>Determines whether the property value should be serialized.</summary>
        /// <returns>True if value differs from the default value, false otherwise.</returns>
        public bool ShouldSerializeSize()
		{
			// Tied to SizeDefault in the same way as Location is tied to LocationDefault.
			return ShouldSerializeSizeDefault();
		}

        /// <summary>Resets property value to its default.</summary> 
        public void ResetSize()
		{
			// Resets only the live size; SizeDefault keeps any set width or height.
			m_legend.Size = new Size(-1,-1);
		}

        /// <summary>
        /// Legend location (default values in 96 DPI).
        /// </summary>
        [XmlAttribute]
        public Point LocationDefault
        {
            get
            {
                return m_legend.LocationDefault;
            }
            set
            {
                m_legend.LocationDefault = value;
            }
        }

        /// <summary>Determines whether the property value should be serialized.</summary>
        /// <returns>True if value differs from the default value, false otherwise.</returns>
        public bool ShouldSerializeLocationDefault()
        {
            // A single set coordinate is enough to save the pair.
            if (m_legend.LocationDefault.X != -1)
                return true;
            if (m_legend.LocationDefault.Y != -1)
                return true;
            return false;
        }

        /// <summary>Resets property value to its default.</summary> 
        public void ResetLocationDefault()
        {
            // Back to the unset state, so Location reports the live position again.
            m_legend.LocationDefault = new Point(-1, -1);
        }

        /// <summary>
		/// Legend size (default values in 96 DPI).
		/// </summary>
        [XmlAttribute]
		public Size SizeDefault
		{
			get
			{
				return m_legend.SizeDefault;
			}
			set
			{
				m_legend.SizeDefault = value;
			}
		}

		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeSizeDefault()
		{
			// True as soon as width or height differs from -1.
			if(m_legend.SizeDefault.Width != -1)
				return true;
			if(m_legend.SizeDefault.Height != -1)
				return true;
			return false;
		}

        /// <summary>Resets property value to its default.</summary> 
        public void ResetSizeDefault()
		{
			m_legend.SizeDefault=new Size(-1,-1);
		}

		///<summary>The text of the Legend.</summary>     
        [XmlAttribute]
		public string Text
		{
			get
			{
				return m_legend.Text;
			}
			set
			{
				m_legend.Text=value;
			}
		}
		
		///<summary>The draw style with which the Legend will be rendered.</summary>  
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public Style Style
		{
			get
			{
				// Created once and reused, so every read returns the same Style object; a null
				// base style leaves the cache null until a later read.
				if(l_style == null)
				{
					l_style = Style.newStyleFromBaseStyle(m_legend.Style);
				}
				return l_style;
			}
		}
		
		/// <summary>Determines whether the property value should be serialized.</summary>
		/// <returns>True if value differs from the default value, false otherwise.</returns>
		public bool ShouldSerializeStyle()
		{
			// Only the base style knows whether it was changed locally; ResetStyle clears that
			// record.
			return m_legend.Style.isSpecialized();
		}
		
		/// <summary>Resets property value to its default.</summary> 
		public void ResetStyle()
		{
			m_legend.Style.clearSpecialization();
		}
		
		///<summary>True if the element is visible.</summary>  
		[XmlAttribute]
		public bool Visible
		{
			get
			{
				return m_legend.Visible;
			}
			set
			{
				m_legend.Visible=value;
			}
		}

		/// <summary>
		/// Legend orientation vertical or horizontal.
		/// </summary>
		[XmlAttribute]
		public LegendOrientationEnum Orientation
		{
			get
			{
				return (LegendOrientationEnum)m_legend.Orientation;
			}
			set
			{
				// Cast by numeric value to the base orientation enum, so the two enums must keep
				// matching members.
				m_legend.Orientation = (C1.Win.C1ChartBase.LegendOrientationEnum)value;
			}
		}
	}
}
