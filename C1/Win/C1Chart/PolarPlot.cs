using System;
using System.Collections;
using System.Drawing;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Drawer of the Polar and Radar chart types: each shown series as a line (its LineStyle)
	/// through its points and a symbol (its SymbolStyle) at each point, inside the circle of the
	/// circular X axis. Polar: X is the angle, Y the distance from the centre. Radar: each X value
	/// on a major tick of the X axis has its own spoke, the line closes on itself and
	/// Radar.Filled fills it. A hole, or a point the axes cannot show, breaks the line.
	/// </summary>
	internal class PolarPlot : c1DataDraw
	{
		public PolarPlot(ChartPlot plotarea, ChartGroup group)
			: base(plotarea, group)
		{
		}

		public override void DrawData(Graphics g, Rectangle r)
		{
			m_group._plotCache = null;
			if (!m_plotarea.Visible || !_chartarea.AxisX._isCircular)
				return;
			Rectangle rr = _chartarea.adjustedRect(m_plotarea._rect);
			rr.Inflate(1, 1);
			Region oldClip = g.Clip;
			g.SetClip(rr);

			bool radar = m_group.ChartType == Chart2DTypeEnum.Radar;
			polarCache pcache = radar ? new radarCache(m_plotarea, m_group) : new polarCache(m_plotarea, m_group);
			m_group._plotCache = pcache;
			ChartData cd = m_group.ChartData;
			ChartAxis axx = _chartarea.AxisX;
			PointF cf = axx._circularCenterF;
			Point cp = new Point(asInt(cf.X), asInt(cf.Y));
			float rad = axx._circularRect.Width / 2f;
			Bitmap bm = m_plotarea._chart != null ? m_plotarea._chart.m_osBmp : null;

			foreach (ChartDataSeries cds in cd.SeriesList)
			{
				if (cds.PointData.Length == 0 || !pcache.isDisplayedSeries(cds))
					continue;
				PointLists pl = new PointLists(cd.Hole, cds.PointData.CopyDataOutPD());
				pl.ExcludeHoles = (cds.Display == SeriesDisplayEnum.ExcludeHoles);
				pl.makeLists();

				// the runs of points the axes can show
				ArrayList runs = new ArrayList();
				ArrayList run = new ArrayList();
				foreach (PointD[] ddpts in pl)
				{
					foreach (PointD d in ddpts)
					{
						Point p = pcache.getCoordFromDataCoord(d.X, d.Y);
						if (PointD.isPoint(p))
							run.Add(new PointF(p.X, p.Y));
						else if (run.Count > 0)
						{
							runs.Add(run.ToArray(typeof(PointF)));
							run = new ArrayList();
						}
					}
					if (run.Count > 0)
						runs.Add(run.ToArray(typeof(PointF)));
					run = new ArrayList();
				}
				// a radar line without a break closes on itself
				bool closed = radar && runs.Count == 1;

				CFPen pen = cds.LineStyle._createCFPen(bm);
				baseSymbolDraw sym = new baseSymbolDraw((C1.Win.C1ChartBase.SymbolShapeEnum)cds.SymbolStyle.Shape,
					cds.SymbolStyle.Color, cds.SymbolStyle.Size);
				foreach (PointF[] fpts in runs)
				{
					if (closed && m_group.Radar.Filled && fpts.Length > 2)
					{
						SolidBrush br = new SolidBrush(cds.LineStyle.Color);
						CFGraphics.FillPolygon(g, br, fpts);
						br.Dispose();
					}
					if (pen != null && fpts.Length > 1)
						CFGraphics.DrawLinesClippedByCircle(g, pen, fpts, cp, rad, closed);
					foreach (PointF pf in fpts)
						sym.Draw(g, pf);
				}
				sym.Dispose();
				if (pen != null)
					pen.Dispose();
			}
			g.Clip = oldClip;
		}
	}
}
