using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.ComponentModel;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Encapsulates information about the <see cref="Area"/> plot area.
	/// </summary>
	/// <remarks>
	/// Note that some properties of the <see cref="PlotArea"/> class apply to 3D charts only.
	/// Setting 3D properties doesn't change anything in 2D charts.
	/// </remarks>
	public class PlotArea
	{
		internal ChartPlot m_plotarea;
		
		internal PlotArea()
		{
			m_plotarea = new ChartPlot(null, null, null);
		}

		internal PlotArea(ChartPlot plotarea)
		{
			m_plotarea = plotarea;
		}

		internal ChartPlot _plotarea
		{
			get { return m_plotarea; }
		}

		internal static PlotArea newPlotAreaFromChartPlot(ChartPlot plotarea)
		{
			if (plotarea == null) return null;
			return new PlotArea(plotarea);
		}

		#region PlotArea properties
		/// <summary>System.Drawing.Point: Point in pixels, given as <b>x</b> and <b>y</b> coordinates; represents the starting point of the plot area.</summary>
		/// <remarks>
		/// The location of the plot area may be changed if the <c>AutoPlotArea</c> property 
		/// of the <see cref="ChartRegions"/> object is equal to true.
		/// </remarks>
		public Point Location
		{
			get { return (m_plotarea._chartarea.AxisX._isCircular)? m_plotarea._chartarea.AxisX._circularRect.Location : m_plotarea.Location; }
		}

		/// <summary>System.Drawing.Size: Size in pixels; represents the width and height of the plot area.</summary>
		/// <remarks>
		/// The width and height of the plot area may be changed if the <c>AutoPlotArea</c> property 
		/// of the <see cref="ChartRegions"/> object is equal to true.
		/// </remarks>
		public Size Size
		{
			get { return (m_plotarea._chartarea.AxisX._isCircular)? m_plotarea._chartarea.AxisX._circularRect.Size : m_plotarea.Size; }
		}

		/// <summary>System.Drawing.Color: Background color of the plot area.</summary>
		/// <remarks>
		/// The color of the plot area may be changed if the <c>AutoAreaColor</c> property 
		/// of the <see cref="ChartRegions"/> object is equal to true.
		/// </remarks>
		[C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public Color BackColor
		{
			get { return m_plotarea.Style.BackColor;}
			set { m_plotarea.Style.BackColor = value;}
		}

		/// <summary>
		/// An internal method used by <i>C1Chart Designer</i> that determines whether <b>BackColor</b> property 
		/// values need to be serialized.
		/// </summary>
		public bool ShouldSerializeBackColor() 
		{ return m_plotarea.Style._BackColorSpecialized(); }

		/// <summary>A method used by <i>C1Chart Designer</i> to reset <b>BackColor</b> properties to their default values.</summary>
		public void ResetBackColor() 
		{ m_plotarea.Style._BackColorReset(); }

		/// <summary>System.Drawing.Color: The color of the plot area border.</summary>
		/// <remarks>
		/// The color of the plot area border may be changed if the <c>AutoAreaColor</c> property 
		/// of the <see cref="ChartRegions"/> object is equal to true.
		/// </remarks>
		[C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public Color ForeColor
		{
			get { return m_plotarea.Style.ForeColor;}
			set 
			{ 
				m_plotarea.Style.ForeColor = value;
				m_plotarea.Style.Border.Color = value;
			}
		}

		/// <summary>
		/// An internal method used by <i>C1Chart Designer</i> that determines whether <b>ForeColor</b> property 
		/// values need to be serialized.
		/// </summary>
		public bool ShouldSerializeForeColor() 
		{ return m_plotarea.Style._ForeColorSpecialized(); }

		/// <summary>A method used by <i>C1Chart Designer</i> to reset <b>ForeColor</b> properties to their default values.</summary>
		public void ResetForeColor() 
		{ 
			m_plotarea.Style._ForeColorReset();
			m_plotarea.Style.Border.Color = m_plotarea.Style.ForeColor;
		}

		/// <summary>bool: False if the background is transparent, true otherwise.</summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public bool Opaque
		{
			get { return m_plotarea.Style.Opaque;}
			set { m_plotarea.Style.Opaque = value;}
		}

		/// <summary>
		/// An internal method used by <i>C1Chart Designer</i> that determines whether <b>Opaque</b> property 
		/// values need to be serialized.
		/// </summary>
		public bool ShouldSerializeOpaque() 
		{ return m_plotarea.Style._OpaqueSpecialized(); }

		/// <summary>A method used by <i>C1Chart Designer</i> to reset <b>Opaque</b> properties to their default values.</summary>
		public void ResetOpaque() 
		{ m_plotarea.Style._OpaqueReset(); }

		/// <summary>bool: True if the area with the axis is boxed, false otherwise.</summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public bool Boxed
		{
			get
			{
				return !(m_plotarea.Style.Border.BorderStyle == C1.Win.C1ChartBase.BorderStyleEnum.None);
			}
			set
			{
				baseChartBorder b = m_plotarea.Style.Border;
				bool boxed = !(b.BorderStyle == C1.Win.C1ChartBase.BorderStyleEnum.None);
				if (value != boxed)
				{
					if (value)
					{
						b.Thickness = 1;
						b.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.Solid;
						b.Color = m_plotarea.Style.ForeColor;
					}
					else
					{
						m_plotarea.Style.Border.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.None;
					}
				}
			}
		}
		#endregion

		#region PlotArea XML serialization
		/// <summary>bool: Specifies whether or not the plot area is displayed.</summary>
		[DefaultValue(true), System.Xml.Serialization.XmlAttribute]
		public bool Visible
		{
			get { return m_plotarea.Visible;}
			set { m_plotarea.Visible = value;}
		}
		#endregion


		/// <summary>AlarmZonesCollection: The alarm zones of the plot area.</summary>
		public AlarmZonesCollection AlarmZones
		{
			get { return m_plotarea.AlarmZones; }
		}

		/// <summary>View3D: An object describing 3D rotation, elevation, lighting, perspective, and other 3D settings.</summary>
		/// <remarks>
		/// 3D settings may be changed only when the <c>ChartType</c> property of the <see cref="CompositeChart"/>
		/// object is 3D.
		/// </remarks>
		public View3D View3D
		{
			get { return _plotarea.m_view3d; }
		}
	}
}
