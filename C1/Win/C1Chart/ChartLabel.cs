using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;

using C1.Win.C1ChartBase;


namespace C1.Win.C1Chart
{
	/// <summary>
	/// Data Connection for Chart Labels.
	/// </summary>
	public class AttachMethodData {

		private iChartRect m_owner;
		// private back reference used for notification of changes.
		internal void NotifyChanges() {
			if (m_owner != null) m_owner.Invalidate();
		}

		private int m_group = -1;
		private int m_series = -1;
		private int m_index = -1;
		private double m_X = -1;
		private double m_Y = -1;

		/// <summary>Default constructor.</summary>
		public AttachMethodData()
		{
		}
		internal AttachMethodData(iChartRect owner)
		{
			m_owner = owner;
		}

		internal void setOwner(iChartRect owner) {
			m_owner = owner;
		}

		internal void fromOther(AttachMethodData other)
		{
			m_group = other.m_group;
			m_series = other.m_series;
			m_index = other.m_index;
			m_X = other.m_X;
			m_Y = other.m_Y;
		}


		/// <summary>
		/// Get or set the group index.
		/// </summary>
		public int GroupIndex
		{
			get { return m_group; }
			set { m_group = value; NotifyChanges(); }
		}

		/// <summary>
		/// Get or set the series index.
		/// </summary>
		public int SeriesIndex
		{
			get { return m_series; }
			set { m_series = value; NotifyChanges(); }
		}

		/// <summary>
		/// Get or set the point index.
		/// </summary>
		public int PointIndex
		{
			get { return m_index; }
			set { m_index = value; NotifyChanges(); }
		}

		/// <summary>
		/// Get or set the X axis value.
		/// </summary>
		public double X
		{
			get { return m_X; }
			set { m_X = value; NotifyChanges(); }
		}

		/// <summary>
		/// Get or set the Y axis value.
		/// </summary>		
		public double Y
		{
			get { return m_Y; }
			set { m_Y = value; NotifyChanges(); }
		}

		internal bool isEqual(AttachMethodData dc)
		{
			return (dc.m_X == m_X && dc.m_Y == m_Y && dc.m_index == m_index &&
				dc.m_series == m_series && dc.m_group == m_group);
		}

		/// <summary>
		/// Implements a specialized type conversion from a string to a c1Chart control.
		/// </summary>
		public class TypeConverter : c1ChartToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				AttachMethodData amd = new AttachMethodData();
				return base.ObjFromString(amd, str);
			}
		}
	} // AttachMethodData class

	internal class ChartLabel : baseChartRect, IDisposable
	{

		private void initLabel()
		{
			m_regionCode = 10;  // default
		}

		private string m_styleName = string.Empty;

		private AttachMethodData m_attachData = new AttachMethodData();
		private AttachMethodEnum m_attachMethod;
		private bool m_connected = false;
		private int m_offset;
		private Point[] m_pointConnect = { PointD.nopoint, PointD.nopoint };
		private bool m_valid = true;
		private LabelCompassEnum m_lcompass = LabelCompassEnum.East;

		internal string m_name;

		public ChartLabel()
			: base((iChartRect)null)
		{
			initLabel();
		}
		internal ChartLabel(baseChartStyle c1Style, C1Chart chart)
			: base(c1Style, chart)
		{
			initLabel();
			m_attachData.setOwner(m_owner);
		}

		internal ChartLabel createNewChartLabel(C1Chart chart, baseChartStyle parentStyle) {
			baseChartStyle s = parentStyle.createNewStyleFromName(m_styleName);
			return new ChartLabel(s, chart);
		}

		internal void fromOther(ChartLabel other)
		{
			base.fromOther(other);
			m_attachMethod = other.m_attachMethod;
			m_attachData.fromOther(other.m_attachData);
			m_connected = other.m_connected;
			m_offset = other.m_offset;
			m_pointConnect = other.m_pointConnect;
			m_valid = other.m_valid;
			m_lcompass = other.m_lcompass;
			m_name = other.m_name;
			m_styleName = other.m_styleName;
		}

		internal string StyleName
		{
			get
			{
				string sName = string.Empty;
				if (m_styleName != null && m_styleName != string.Empty)
				{
					sName = m_styleName;
				}
				else if (m_owner != null && m_ChartStyle != null)
				{
					sName = m_ChartStyle.getStyleName();
				}
				return sName;
			}
			set
			{
				m_styleName = value;
			}
		}

		internal C1Chart _chart
		{
			get { return (C1Chart)m_owner; }
			set
			{
				m_owner = value;
				m_attachData.setOwner(m_owner);
			}
		}

		internal iPlotCache mCache
		{
			get
			{
				int group = m_attachData.GroupIndex;
				if (group >= 0 && group < _chart.ChartGroups.Count)
				{
					return _chart.ChartGroups[group]._plotCache;
				}
				return null;
			}
		}

		internal Point nopoint { get { return PointD.nopoint; } }
		internal PointF nopointf { get { return PointD.nopointf; } }

		internal new bool isPoint(Point p) { return PointD.isPoint(p); }

		internal new bool isPoint(PointF pf) { return PointD.isPoint(pf); }

		public void Dispose()
		{
			if (m_ChartStyle != null)
			{
				m_ChartStyle.RemoveFromContext();
				// remove this style from the list since it is about to be destructed.
				m_ChartStyle = null;
			}
		}

		/// <summary>
		/// Contains the name of the Label.
		/// </summary>
		public string Name
		{
			get
			{
				if (m_name == null)
					if (m_text == null || m_text.Equals(String.Empty))
						return ToString();
					else
						return m_text;
				else
					return m_name;
			}
			set
			{
				if (value == null || m_name == null || m_name != value)
				{
					if (!IsValidName(value as string))
						throw new ArgumentException("Labels must have unique names.");
					m_name = value as string;
				}
			}
		}

		internal bool IsValidName()
		{
			return m_name == null || IsValidName(m_name);
		}

		internal bool IsValidName(string name)
		{
			if (name == null || name.Length == 0 || name.Equals(this.GetType().ToString()))
				return true;

			if (_chart != null && _chart.m_bag != null && _chart.m_bag.Data != null && _chart.m_bag.Data.Length > 0)
				return true;

			if (_chart != null && _chart.ChartLabels != null && _chart.ChartLabels.LabelsCollection != null)
			{
				foreach (Label lab in _chart.ChartLabels.LabelsCollection)
					if (String.Equals(lab.Name, name))
						return false;
			}

			return true;
		}

		/// <summary>
		/// Allows an object to connect with with the specialized information. For internal use.
		/// </summary>
		public AttachMethodData AttachMethodData
		{
			get { return m_attachData; }
			set {
				if (!m_attachData.isEqual(value)) {
				m_attachData = value;
				m_attachData.setOwner(m_owner);
				NotifyChanges(); } }
		}

		/// <summary>
		/// Get or set how the label is to be attached to the chart area.
		/// </summary>
		public AttachMethodEnum AttachMethod
		{
			get { return m_attachMethod; }
			set
			{
				if (value != m_attachMethod) {
					m_attachMethod = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// If true then a line will be drawn in legendStyle style that connects the label and the point.
		/// </summary>
		public bool Connected
		{
			get { return m_connected; }
			set { m_connected = value; NotifyChanges(); }
		}

		/// <summary>
		/// Offset, in screen coordinates, from the attachment point. 
		/// If negative and attach method allows for specification of a compass location, the negative 
		/// will be applied after the anti-clockwise attach method is applied, for example with a Radial 
		/// attach method would swing the label far to the potentially opposite side of the attach point.
		/// </summary>
		public int Offset
		{
			get { return m_offset; }
			set { m_offset = value; NotifyChanges(); }
		}

		/// <summary>
		/// For use when attach method determines a label location based on some number of offsets.
		/// </summary>
		public LabelCompassEnum Compass
		{
			get { return m_lcompass; }
			set { m_lcompass = value; NotifyChanges(); }
		}
		/// <summary>
		/// Gets the Style Object
		/// </summary>
		public baseChartStyle Style
		{
			get { return m_ChartStyle; }
		}

		/// <summary>
		/// Interface. Internal utility autn. Places the Label based on the AttachMethod, AttachData and Offset.
		/// </summary>
		public override void AutoPosition(Graphics g, Rectangle r)
		{
			m_pointConnect[0] = nopoint;
			m_pointConnect[1] = nopoint;
			if (mCache == null && m_attachMethod != AttachMethodEnum.Coordinate) {
				m_valid = false;
				return;
			}

			m_valid = true;

			switch (m_attachMethod)
			{

				case AttachMethodEnum.Coordinate:
					// measured from chartarea boundaries
					m_location = new PointD(
						m_attachData.X,
						m_attachData.Y).ToPoint();
					if (m_offset != 0)
						m_pointConnect[1] = m_pointConnect[0] = m_location;
					break;

				case AttachMethodEnum.DataCoordinate:
					{
						Point pp = mCache.getCoordFromDataCoord(m_attachData.X, m_attachData.Y);
						if (!isPoint(pp))
						{
							m_location = Point.Empty;
							m_valid = false;
							return;
						}
						m_location = pp;
						if (m_offset != 0)
							m_pointConnect[1] = m_pointConnect[0] = m_location;
					}
					break;

				case AttachMethodEnum.DataIndex:
					{
						Point pp = nopoint;
						try
						{
							pp = mCache.getChartDataPointPosition(m_attachData.SeriesIndex, m_attachData.PointIndex);
						}
						catch (Exception) { }
						if (!isPoint(pp))
						{
							m_location = Point.Empty;
							m_valid = false;
							return;
						}
						m_location = pp;
						if (m_offset != 0)
							m_pointConnect[1] = m_pointConnect[0] = m_location;
					}
					break;

				case AttachMethodEnum.DataIndexY: // only compatable with XY and Polar seriesList
					{
						Point upper = nopoint;
						try
						{
							upper = mCache.getChartDataPointPosition(m_attachData.SeriesIndex, m_attachData.PointIndex);
						}
						catch (Exception) { }
						if (!isPoint(upper))
						{
							m_location = Point.Empty;
							m_valid = false;
							return;
						}

						// interpolate to specified chart data Y value
						PointF lower = nopointf;
						if (_chart._chartarea.AxisX._isCircular)
						{
							// interesting when the X values are a correllary measure and not an independant list.
							PointD pd = mCache.getChartDataPoint(m_attachData.SeriesIndex, m_attachData.PointIndex);
							if (!PointD.isPoint(pd))
							{
								m_location = Point.Empty;
								m_valid = false;
								return;
							}
							lower = asPointF(mCache.getCoordFromDataCoord(pd.X, m_attachData.Y));
						}
						else
						{
							// default to X=1 which is all that is allowed for categorical axis
							lower = asPointF(mCache.getCoordFromDataCoord(1, m_attachData.Y));
						}
						if (!isPoint(lower)) {
							m_location = Point.Empty;
							m_valid = false;
							return;
						}
						// Make sure that the axis that is currently position'able is set.
						if (_chart._chartarea.AxisX._isCartesian)
						{
							ChartPlot cp = _chart._chartarea._plotarea;
							ChartGroup cg = _chart.ChartGroups[m_attachData.GroupIndex];
							if (cp.m_view3d.Is3D && !cg.Use3D && m_attachData.GroupIndex != 0)
							{
								// any series not in group 0, is 2D and offsetable.
								if (_chart._chartarea.Inverted)
								{
									lower.Y = upper.Y;	// static reference on inverted numeric axis
									lower.X += cp.m_view3d.DeltaX;
								}
								else
								{
									lower.X = upper.X;	// static reference on standard numeric axis
									lower.Y += cp.m_view3d.DeltaY;
								}
							}
							else if (_chart._chartarea.Inverted)
							{
								lower.Y = upper.Y;	// static reference on inverted numeric axis
							}
							else
							{
								lower.X = upper.X;	// static reference on standard numeric axis
							}
						}
						m_location.X = CFTools.Round(lower.X);
						m_location.Y = CFTools.Round(lower.Y);

						if (m_offset != 0)
							m_pointConnect[1] = m_pointConnect[0] = m_location;
					}
					break;

				default:
					m_location = m_locationDefault;
					break;
			} // switch attachMethod

			m_size = m_sizeDefault;
			// adjust size, if specified as (-1, -1)
			if (m_size.Height == -1 || m_size.Width == -1) {
				m_size = GetContentSize(g, m_size);
			}

			// determine priority offset direction
			PointF unit = PointF.Empty;
			switch (m_lcompass)
			{
				case LabelCompassEnum.Orthogonal:
					{
						PointD pd = PointD.Empty;
						if (mCache != null)
						{
							pd = mCache.getUnitOrthogonalOffsets(m_attachData.SeriesIndex, m_attachData.PointIndex);
						}
						else
						{
							// use the center in the plotarea
							ChartPlot cp = _chart.ChartArea.PlotArea._plotarea;
							pd = noCache.getUnitOffsets(m_attachData.X, m_attachData.Y,
								(cp._left + cp._right) / 2, (cp._top + cp._bottom) / 2);
						}
						if (PointD.isPoint(pd))
						{
							unit = pd.ToPointF();
						}
					}
					break;

				case LabelCompassEnum.Radial:
					{
						PointD pd = PointD.Empty;
						if (mCache != null)
						{
							pd = mCache.getUnitRadialOffsets(m_attachData.SeriesIndex, m_attachData.PointIndex);
						}
						else
						{
							// use the center in the plotarea
							ChartPlot cp = _chart.ChartArea.PlotArea._plotarea;
							pd = noCache.getUnitOffsets(m_attachData.X, m_attachData.Y,
								(cp._left + cp._right) / 2, (cp._top + cp._bottom) / 2);
						}
						if (PointD.isPoint(pd))
						{
							unit = pd.ToPointF();
						}
					}
					break;

				case LabelCompassEnum.North:
					unit.X = 0;
					unit.Y = -1;
					break;
				case LabelCompassEnum.NorthEast:
					unit.X = (float)+0.707106781;
					unit.Y = (float)-0.707106781;
					break;
				case LabelCompassEnum.East:
					unit.X = 1;
					unit.Y = 0;
					break;
				case LabelCompassEnum.SouthEast:
					unit.X = (float)+0.707106781;
					unit.Y = (float)+0.707106781;
					break;
				case LabelCompassEnum.South:
					unit.X = 0;
					unit.Y = 1;
					break;
				case LabelCompassEnum.SouthWest:
					unit.X = (float)-0.707106781;
					unit.Y = (float)+0.707106781;
					break;
				case LabelCompassEnum.West:
					unit.X = -1;
					unit.Y = 0;
					break;
				case LabelCompassEnum.NorthWest:
					unit.X = (float)-0.707106781;
					unit.Y = (float)-0.707106781;
					break;
			}

			int signX = (int)Math.Round(unit.X);
			int signY = (int)Math.Round(unit.Y);
			if (m_offset < 0)
			{
				signX = -signX;
				signY = -signY;
			}

			switch (signX)
			{
				case -1:
					m_location.X -= m_size.Width;
					break;
				case 0:
					m_location.X -= m_size.Width / 2;
					break;
				case 1:
					break;
			}

			switch (signY)
			{
				case -1:
					m_location.Y -= m_size.Height;
					break;
				case 0:
					m_location.Y -= m_size.Height / 2;
					break;
				case 1:
					break;
			}

			int shift = asInt(unit.X * m_offset);
			m_location.X += shift;
			m_pointConnect[1].X += shift;
			shift = asInt(unit.Y * m_offset);
			m_location.Y += shift;
			m_pointConnect[1].Y += shift;
		}

		public override void Draw(Graphics g, Rectangle r)
		{
			AutoPosition(g, r);
			if (m_valid) {
				base.Draw(g, r);

				if (m_connected && m_offset != 0 &&
					!m_pointConnect.Equals(Point.Empty) &&
					r.Contains(m_pointConnect[0].X, m_pointConnect[0].Y) &&
					r.Contains(m_pointConnect[1].X, m_pointConnect[1].Y)
					)
				{
					Pen p = new Pen(Style.ForeColor);
					CFGraphics.DrawLine(g, p, m_pointConnect[0], m_pointConnect[1]);
					p.Dispose();
				}
			}
		}
	} // ChartLabel  class.
}
