using System;
using System.Drawing;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// The plot area of the chart area: the rectangle inside the axes. It sets the axes' pixel
	/// mapping to its rectangle, draws its background, and has each chart group drawn by the
	/// drawer of its chart type (XYPlot, Area, Bar, Pie, Bubble, HiLo/HiLoOpenClose/Candle,
	/// Polar/Radar), which leaves the group's plot cache for the hit tests.
	/// </summary>
	internal class ChartPlot : baseChartRect
	{
		internal View3D m_view3d;
		private ChartArea m_chartarea;
		private C1Chart m_chart;
		private AlarmZonesCollection m_alarmZones;
		private int m_pos3d;

		internal ChartPlot(baseChartStyle c1Style, ChartArea chartarea, C1Chart chart) : base(c1Style, chartarea)
		{
			m_chartarea = chartarea;
			m_chart = chart;
			m_visible = true;
			m_regionCode = 9;
			m_view3d = new View3D(this);
			m_alarmZones = new AlarmZonesCollection(this);
		}

		internal C1Chart _chart {get{return m_chart;}}
		internal ChartArea _chartarea {get{return m_chartarea;}}

		internal AlarmZonesCollection AlarmZones
		{
			get{return m_alarmZones;}
		}

		internal void setVisibility(bool visible)
		{
			m_visible = visible;
		}

		/// <summary>True when the second group has data to show on the Y2 axis.</summary>
		internal bool IsY2Valid()
		{
			if (m_chart == null)
				return false;
			ChartGroup grp = m_chart.ChartGroups.ChartGroupsCollection[1];
			if (!grp.isAxisType)
				return false;
			foreach (ChartDataSeries s in grp.ChartData.SeriesList)
				if (s.Display != SeriesDisplayEnum.Exclude && s.Length > 0)
					return true;
			return false;
		}

		internal bool Is3DPlot
		{
			get{return m_view3d.Is3D && m_chart.ChartGroups.Is3DPlot;}
		}

		/// <summary>Place of the group being drawn among the 3D groups.</summary>
		internal int Pos3D
		{
			get{return m_pos3d;}
		}

		internal int Get3DPos(ChartGroup group)
		{
			int pos = 0;
			foreach (ChartGroup grp in m_chart.ChartGroups.ChartGroupsCollection)
			{
				if (grp == group)
					break;
				if (grp.Is3DPlot)
					pos++;
			}
			return pos;
		}

		public override void AutoPosition(Graphics g, Rectangle r)
		{
			m_location = r.Location;
			m_size = r.Size;
			if (m_chartarea != null)
			{
				m_chartarea.AxisX.setPlotRect(r);
				m_chartarea.AxisY.setPlotRect(r);
				m_chartarea.AxisY2.setPlotRect(r);
			}
		}

		/// <summary>Draws the background and border of the plot area.</summary>
		internal void BaseDraw(Graphics g, Rectangle r)
		{
			if (m_ChartStyle == null || r.Width <= 0 || r.Height <= 0)
				return;
			m_ChartStyle.DrawNoBorder(g, r, null, null);
			m_ChartStyle.DrawBorder(g, r);
		}

		private c1DataDraw getDrawer(ChartGroup grp)
		{
			switch (grp.ChartType)
			{
				case Chart2DTypeEnum.XYPlot: return new XYPlot(this, grp);
				case Chart2DTypeEnum.Area: return new AreaPlot(this, grp);
				case Chart2DTypeEnum.Bar: return new BarPlot(this, grp);
				case Chart2DTypeEnum.Pie: return new PiePlot(this, grp);
				case Chart2DTypeEnum.Bubble: return new BubblePlot(this, grp);
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Candle: return new HiLoPlot(this, grp);
				case Chart2DTypeEnum.Polar:
				case Chart2DTypeEnum.Radar: return new PolarPlot(this, grp);
			}
			return null;
		}

		public override void Draw(Graphics g, Rectangle r)
		{
			if (m_chart == null)
				return;
			ChartGroupsCollection groups = m_chart.ChartGroups.ChartGroupsCollection;
			for (int i = 0; i < groups.Count; i++)
			{
				ChartGroup grp = groups[i];
				grp._plotCache = null;
				m_pos3d = Get3DPos(grp);
				c1DataDraw drawer = getDrawer(grp);
				if (drawer == null || grp.ChartData.SeriesList.Count == 0)
					continue;
				if (i == 0)
					drawer.DrawAlarmZones(g, r);
				drawer.DrawData(g, r);
			}
		}
	}
}
