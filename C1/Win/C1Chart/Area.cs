using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Encapsulates the data for a chart area in a composite chart. 
	/// </summary>
	/// <remarks>
	/// A chart area is a logical grouping for axes, plot area, the series
	/// they draw, and some properties (offset and style).
	/// <p>Clicking the Layout button in the Action List of the Smart Tag in <b>AreasCollection</b> 
	/// in C1Chart Designer invokes the <b>Layout Options</b> dialog, which allows you to specify <b>Automatic</b> layout 
	/// or <b>Manual</b> layout, as well as the distribution of areas in <b>Automatic</b> layout.
	/// If <b>Manual</b> layout is checked, the position and size of areas may be changed manually using 
	///	<b>Location</b> and <b>Size</b> properties.
	/// </p>
	/// <p>
	/// The <b>Area</b> properties define the characteristics of the area on 
	/// the selected composite chart. You can specify the area <b>Location</b>,
	/// and <b>Size</b>, whether it is inverted, and whether it is displayed at all (<b>Visible</b>).
	/// </p>
	/// <p>
	/// <img src="../ChartApp_Areas3.jpg" width=281 height=232 border=0 alt="Example of areas in an AreasCollection object">
	/// <img src="../ChartApp_Areas4.jpg" width=279 height=210 border=0 alt="Example of areas in an AreasCollection object">
	/// </p>
	/// <seealso cref="BaseChartBuilder"/>
	/// <seealso cref="AreasCollection"/>
	/// <seealso cref="Series"/>
	/// <seealso cref="SeriesCollection"/>
	/// <seealso cref="Axis"/>
	/// <seealso cref="PlotArea"/>
	public class Area
	{
		internal ChartArea m_area;
		private C1.Win.C1Chart.PlotArea l_plotarea = null;
		private C1.Win.C1Chart.Axis l_axisx = null;
		private C1.Win.C1Chart.Axis l_axisy = null;
		private C1.Win.C1Chart.Axis l_axisy2 = null;
		private C1.Win.C1Chart.Style l_style = null;
		private C1.Win.C1Chart.Margin l_margin = null;

		internal Area(ChartArea area)
		{
			m_area = area;
		}

		internal ChartArea _area
		{
			get { return m_area; }
		}

		internal static Area newAreaFromChartArea(ChartArea area)
		{
			if (area == null) return null;
			return new Area(area);
		}

		#region sub-elements
		/// <summary>
		/// PlotArea: Returns <see cref="PlotArea"/> child element 
		/// that contains data members related specifically to the plot area.
		/// </summary>
		public C1.Win.C1Chart.PlotArea PlotArea
		{
			get 
			{
				if (l_plotarea == null)
					l_plotarea = C1.Win.C1Chart.PlotArea.newPlotAreaFromChartPlot(m_area.PlotArea);
				return l_plotarea; 
			}
		}

		/// <summary>
		/// Axis: Returns <see cref="Axis"/> child element 
		/// that contains the properties for the x-axis values in the chart area.
		/// </summary>
		public C1.Win.C1Chart.Axis AxisX
		{
			get
			{
				if (l_axisx == null)
					l_axisx = C1.Win.C1Chart.Axis.newAxisFromChartAxis(m_area.AxisX);
				return l_axisx; 
			}
		}
		/// <summary>
		/// Axis: Returns <see cref="Axis"/> child element 
		/// that contains properties for the y-axis values in the chart area.
		/// </summary>
		public C1.Win.C1Chart.Axis AxisY
		{
			get
			{
				if (l_axisy == null)
					l_axisy = C1.Win.C1Chart.Axis.newAxisFromChartAxis(m_area.AxisY);
				return l_axisy; 
			}
		}
		/// <summary>
		/// Axis: Returns the secondary y axis.
		/// </summary>
		public C1.Win.C1Chart.Axis AxisY2
		{
			get
			{
				if (l_axisy2 == null)
					l_axisy2 = C1.Win.C1Chart.Axis.newAxisFromChartAxis(m_area.AxisY2);
				return l_axisy2; 
			}
		}

		/// <summary>
		/// AxesCollection: Returns <see cref="AxesCollection"/> child element 
		/// that contains properties for the x-axes values in the chart area.
		/// </summary>
		public C1.Win.C1Chart.AxesCollection Axes
		{
			get { return m_area.Axes; }
		}
		#endregion
		
		#region Area properties
		/// <summary>
		/// <para>
		/// System.Drawing.Point: Point in pixels, given as x and y coordinates; 
		/// represents the starting point of an area (relative to the upper left 
		/// corner of the chart). The location of the <see cref="Area"/> object 
		/// <i>cannot</i> be set in the Auto-Layout mode.
		/// </para>
		/// <para>
		/// If the <see cref="Area.LocationDefault"/> property is set
		/// in general (not for specific areas) then its value is used for areas
		/// that do not have their own LocationDefault setting: if <c>LocationDefault.X != -1</c>
		/// then the <c>Location.X</c> value is taken from it; also, if <c>LocationDefault.Y != -1</c>
		/// then the <c>Location.Y</c> value is taken from <c>LocationDefault</c>.
		/// </para>
		/// <para>See also: <see cref="Area.LocationDefault"/>, <see cref="BaseChartBuilder.AutoLayout"/></para>
		/// </summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Point Location
		{
			get 
			{ 
				int x;
				int y;
				x = this.m_area.LocationDefault.X;
				y = this.m_area.LocationDefault.Y;
                if ((x != -1) || (y != -1))
				{
					if (x == -1) x = this.m_area.Location.X;
					if (y == -1) y = this.m_area.Location.Y;
					return new Point(x, y);
				}
				return m_area.Location; 
			}
			set {m_area.Location = value;}
		}

		/// <summary>
		/// An internal method used by <i>C1Chart Designer</i> that determines whether <b>Location</b> property 
		/// values need to be serialized.
		/// </summary>
		public bool ShouldSerializeLocation(){ return ShouldSerializeLocationDefault(); }

		/// <summary>A method used by <i>C1Chart Designer</i> to reset <b>Location</b> properties to their default values.</summary>
		public void ResetLocation(){ m_area.Location = new System.Drawing.Point(-1,-1); }

		/// <summary>
		/// <para>
		/// System.Drawing.Size: Area size in pixels, given as <i>width</i> and <i>height</i>.
		/// The size of the <see cref="Area"/> object <i>cannot</i> be set in the Auto-Layout mode.
		/// </para>
		/// <para>
		/// If the <see cref="Area.SizeDefault"/> property is set
		/// in general (not for specific areas) then its value is used for areas
		/// that do not have their own SizeDefault setting: if <c>SizeDefault.Width != -1</c>
		/// then the <c>Size.Width</c> value is taken from it; also, if <c>SizeDefault.Height != -1</c>
		/// then the <c>Size.Height</c> value is taken from <c>SizeDefault</c>.
		/// </para>
		/// <para>
		/// If both <see cref="Area.LocationDefault"/> and <see cref="Area.SizeDefault"/> properties are set
		/// in general (not for specific areas) then it is necessary to use their values with caution because
		/// giving location to the right of the right chart border or giving size exceeding the chart size (or both)
		/// results in error. To ensure that the whole area is drawn within the chart borders, make sure that
		/// <c><br></br>Area.LocationDefault.X + Area.SizeDefault.Width &lt;= C1Chart1.Width, and<br></br>
		/// Area.LocationDefault.Y + Area.SizeDefault.Height &lt;= C1Chart1.Height.</c>
		/// </para>
		/// <para>See also: <see cref="Area.SizeDefault"/>, <see cref="Area.LocationDefault"/>, <see cref="BaseChartBuilder.AutoLayout"/>.</para>
		/// </summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Size Size
		{
			get 
			{ 
				int width;
				int height;
				width = this.m_area.SizeDefault.Width;
				height = this.m_area.SizeDefault.Height;
                if ((width != -1) || (height != -1))
				{
					if (width == -1) width = this.m_area.Size.Width;
					if (height == -1) height = this.m_area.Size.Height;
					return new Size(width, height);
				}
				return m_area.Size; 
			}
			set {m_area.Size = value;}
		}

		/// <summary>
		/// An internal method used by <i>C1Chart Designer</i> that determines whether <b>Size</b> property 
		/// values need to be serialized.
		/// </summary>
		public bool ShouldSerializeSize(){ return ShouldSerializeSizeDefault(); }

		/// <summary>A method used by <i>C1Chart Designer</i> to reset <b>Size</b> properties to their default values.</summary>
		public void ResetSize(){ m_area.Size = new System.Drawing.Size(-1,-1); }

		/// <summary>
		/// <para>
		/// Gets or sets the margins around the area. This is a way to increase
		/// distance between areas when areas are placed next to each other. 
		/// </para>
		/// <para>
		/// To avoid extra space within some areas, set <b>Margins</b> to zero for each direction. 
		/// A margin with all zeros means that there is no extra space 
		/// around the area. 
		/// </para>
		/// <para>
		/// Before setting Margins for a specific area,
		/// <b>AutoLayout</b> must be set to false to work in manual mode.
		/// </para>
		/// <para>
		/// If the <see cref="Area.Margins"/> property is set
		/// in general (not for specific areas) then its value is used for areas
		/// that do not have <b>Margins</b> settings in a given direction.
		/// </para>
		/// </summary>
		public C1.Win.C1Chart.Margin Margins
		{
			get 
			{
				if (l_margin == null)
					l_margin = C1.Win.C1Chart.Margin.newMarginFromBaseChartMargin(m_area.Margins);
				return l_margin; 
			}
			set 
			{
				m_area.Margins.fromOther(value.m_margin);
			}
		}

		/// <summary>Method used by Designer to tell whether <see cref="Area.Margins"/> property values need to be serialized</summary>
		public bool ShouldSerializeMargins() { return !m_area.Margins.isDefault; }

		/// <summary>Method used by Designer to reset <see cref="Area.Margins"/> to default values</summary>
		public void ResetMargins() { m_area.Margins.Reset(); }

		/// <summary>System.Drawing.Point: The starting point of the area (relative to the upper left corner of the chart) 
		/// when <see cref="Location"/> of this area is not specified (that is, is equal to <c>(-1,-1)</c> or errorneous).
		/// </summary>
		/// <remarks>
		/// This property applies to all areas in the current composite chart. <c>Area.LocationDefault</c> can be overriden by
		/// specifying absolute (nonnegative) <see cref="Area.Location"/> values to one or more areas.
		/// <p>
		/// To set <see cref="Area.LocationDefault"/> for a specific area, set the 
		/// <see cref="Area.Location"/> property for that area.
		/// </p>
		/// For example, if this property is set as:
		/// <code lang="VB">Area.LocationDefault = New System.Drawing.Point(50, 60)</code>
		/// <code lang="CS">Area.LocationDefault = new System.Drawing.Point(50, 60);</code>
		/// areas that don't have a specific <see cref="Area.Location"/> will be set at
		/// x=50, y=60 (pixels).
		/// </remarks>
		public System.Drawing.Point LocationDefault 
		{
			get {return m_area.LocationDefault;}
			set {m_area.LocationDefault = value;}
		}

		/// <summary>
		/// An internal method used by <i>C1Chart Designer</i> that determines whether <b>LocationDefault</b> property 
		/// values need to be serialized.
		/// </summary>
		public bool ShouldSerializeLocationDefault()
		{ 
			Point p = m_area.LocationDefault;
			return ((p.X != -1)||(m_area.LocationDefault.Y != -1));
		}

		/// <summary>
		/// A method used by <i>C1Chart Designer</i> to reset <b>LocationDefault</b> 
		/// properties to their default values.
		/// </summary>
		public void ResetLocationDefault()
		{ m_area.LocationDefault = new System.Drawing.Point(-1,-1); }

		/// <summary>
		/// System.Drawing.Size: Default width and height of the area when <see cref="Size"/> of this area is not specified 
		/// (that is, is equal to Point(-1,-1) or errorneous).
		/// </summary>
		/// <remarks>
		/// This property applies to all areas in the current composite 
		/// chart. <c>Area.SizeDefault</c> can be overriden by
		/// specifying absolute (nonnegative) <see cref="Area.Size"/> values to one or more areas.
		/// <p>
		/// To set <c>SizeDefault</c> for a specific area, set the 
		/// <see cref="Area.Size"/> property for that area.
		/// </p>
		/// For example, if this property is set as:
		/// <code lang="VB">Area.SizeDefault = New System.Drawing.Size(250, 300)</code>
		/// <code lang="CS">Area.SizeDefault = new System.Drawing.Size(250, 300);</code>
		/// areas that don't have a specific <see cref="Area.Size"/> will have default size of
		/// 250 pixels wide and 300 pixels high.
		/// </remarks>
		public System.Drawing.Size SizeDefault 
		{
			get {return m_area.SizeDefault;}
			set {m_area.SizeDefault = value;}
		}

		/// <summary>
		/// An internal method used by <i>C1Chart Designer</i> that determines whether <b>SizeDefault</b> property 
		/// values need to be serialized.
		/// </summary>
		public bool ShouldSerializeSizeDefault()
		{ 
			Size s = m_area.SizeDefault;
			return ((s.Width != -1)||(m_area.SizeDefault.Height != -1));
		}

		/// <summary>
		/// A method used by <i>C1Chart Designer</i> to reset <b>SizeDefault</b> 
		/// properties to their default values.
		/// </summary>
		public void ResetSizeDefault()
		{ m_area.SizeDefault = new System.Drawing.Size(-1,-1); }

		/// <summary>Style: Object that stores font name, font size, position, location, text rotation, and other information.</summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public C1.Win.C1Chart.Style Style 
		{
			get 
			{
				if (l_style == null)
					l_style = C1.Win.C1Chart.Style.newStyleFromBaseStyle(m_area.Style);
				return l_style; 
			}
		}

		/// <summary>
		/// An internal method used by <i>C1Chart Designer</i> that determines whether <b>Style</b> property 
		/// values need to be serialized.
		/// </summary>
		public bool ShouldSerializeStyle(){ return m_area.Style.isSpecialized(); }

		/// <summary>A method used by <i>C1Chart Designer</i> to reset <b>Style</b> properties to their default values.</summary>
		public void ResetStyle(){ m_area.Style.clearSpecialization(); }
		#endregion

		#region Area XML serialization
		/// <summary>bool: True if the area is displayed, false otherwise.</summary>
		[DefaultValue(true), System.Xml.Serialization.XmlAttribute]
		public bool Visible
		{
			get { return m_area.Visible; }
			set { m_area.Visible = value; }
		}

		/// <summary>True if the area is inverted (x-axis on the left, y-axis at the top, bar and area charts with horizontal bars and areas), false otherwise.</summary>
		[DefaultValue(false), System.Xml.Serialization.XmlAttribute]
		public bool Inverted
		{
			get { return m_area.Inverted;}
			set { m_area.Inverted = value;}
		}
		#endregion
	}
}
