/*
 * Holds a copy of a chart area's placement, visibility, inversion, 3D view and margin settings as
 * a flat object whose public properties are marked for XML attributes. The internal constructor
 * fills it from a live ChartArea, reading the 3D values from its plot area's view. The public
 * parameterless one leaves the field defaults, which are the state a deserializer starts from.
 * DefaultValue attributes and the ShouldSerialize methods mark values equal to those defaults, and
 * -1 in location or size stands for a value that was not set.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace C1.Win.C1Chart
{
	//*******************************************************************************
	// used for serialization of areas
	//*******************************************************************************
	internal class AreaSerializer
	{
		// constructors
		public AreaSerializer()
		{
		}

		internal AreaSerializer(ChartArea area)
		{
			m_location = area.LocationDefault;
			m_size = area.SizeDefault;
			m_visible = area.Visible;
			m_plotVisible = area.PlotArea.Visible;
			m_inverted = area.Inverted;
			m_elevation = area.PlotArea.m_view3d.Elevation;
			m_rotation = area.PlotArea.m_view3d.Rotation;
			m_depth = area.PlotArea.m_view3d.Depth;
			m_shading = area.PlotArea.m_view3d.Shading;
			// The margin field keeps the instance created at its declaration, and fromOther is
			// called on it with the area's margin rather than storing the area's own margin
			// object.
			m_margin.fromOther(area.m_margin);
		}

		[XmlAttribute]
		public System.Drawing.Point LocationDefault
		{
			get{return m_location;}
			set{m_location = value;}
		}
private System.Drawing.Point m_location = new System.Drawing.Point(-1,-1);
		/// <summary>
		/// Location counts as set when either coordinate differs from -1, so (-1, 5) is still
		/// written and only (-1, -1) is skipped.
		/// </summary>
		public bool ShouldSerializeLocationDefault() {return (m_location.X != -1) || (m_location.Y != -1);}
		public void ResetLocationDefault(){m_location = new System.Drawing.Point(-1,-1);}

		[XmlAttribute]
		public System.Drawing.Size SizeDefault
		{
			get{return m_size;}
			set{m_size = value;}
		}
		/// <summary>
		/// Same rule as location: only a size of (-1, -1) is treated as unset.
		/// </summary>
		public bool ShouldSerializeSizeDefault() {return (m_size.Width != -1) || (m_size.Height != -1);}
		public void ResetSizeDefault(){m_size = new System.Drawing.Size(-1,-1);}
private System.Drawing.Size m_size = new System.Drawing.Size(-1,-1);

		[XmlAttribute, DefaultValue(true)]
		public bool Visible
		{
			get{return m_visible;}
			set{m_visible = value;}
		}
private bool m_visible = true;

		[XmlAttribute, DefaultValue(true)]
		public bool PlotVisible
		{
			get{return m_plotVisible;}
			set{m_plotVisible = value;}
		}
private bool m_plotVisible = true;

		[XmlAttribute, DefaultValue(false)]
		public bool Inverted
		{
			get{return m_inverted;}
			set{m_inverted = value;}
		}
private bool m_inverted = false;

		[XmlAttribute, DefaultValue(0)]
		public int Depth
		{
			get{return m_depth;}
			set{m_depth = value;}
		}
private int m_depth = 0;

		[XmlAttribute, DefaultValue(0)]
		public int Rotation
		{
			get{return m_rotation;}
			set{m_rotation = value;}
		}
private int m_rotation = 0;

		[XmlAttribute, DefaultValue(0)]
		public int Elevation
		{
			get{return m_elevation;}
			set{m_elevation = value;}
		}
private int m_elevation = 0;

		[XmlAttribute, DefaultValue(ShadingEnum.ColorDark)]
		public ShadingEnum Shading
		{
			get{return m_shading;}
			set{m_shading = value;}
		}
private ShadingEnum m_shading = ShadingEnum.ColorDark;

		public C1.Win.C1ChartBase.baseChartMargin Margin
		{
			get{return m_margin;}
			set{m_margin = value;}
		}
		/// <summary>
		/// The margin is written only when its isDefault flag is false.
		/// </summary>
		public bool ShouldSerializeMargin()
		{
			return !m_margin.isDefault;
		}
		private C1.Win.C1ChartBase.baseChartMargin m_margin = new C1.Win.C1ChartBase.baseChartMargin();
	} 
} 
