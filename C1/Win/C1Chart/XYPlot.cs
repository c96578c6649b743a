using System;
using System.Drawing;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Drawer of the XYPlot chart type: each shown series as a line (its LineStyle) through its
	/// points and a symbol (its SymbolStyle) at each point. A hole breaks the line, or is skipped
	/// when the series Display is ExcludeHoles.
	/// </summary>
	internal class XYPlot : c1DataDraw
	{
		public XYPlot(ChartPlot plotarea, ChartGroup group)
			: base(plotarea, group)
		{
		}

		public override void DrawData(Graphics g, Rectangle r)
		{
			m_group._plotCache = null;
			if (!m_plotarea.Visible)
				return;
			Rectangle rr = _chartarea.adjustedRect(m_plotarea._rect);
			rr.Inflate(1, 1);
			Region oldClip = g.Clip;
			g.SetClip(rr);

			ChartData cd = m_group.ChartData;
			ChartAxis axx = _chartarea.AxisX;
			ChartAxis axy = m_group.DrawingOrder == 0 ? _chartarea.AxisY : _chartarea.AxisY2;
			bool xlog = axx.IsLogarithmic;
			bool ylog = axy.IsLogarithmic;

			xyCache xcache = new xyCache(m_plotarea, m_group);
			m_group._plotCache = xcache;
			double xsc = axx.Scaling, ysc = axy.Scaling, xtr = axx.Translation, ytr = axy.Translation;
			xcache.setScaling(_inverted, xsc, ysc, xtr, ytr);
			MatrixD mat = getNewMatrixD(xsc, ysc, xtr, ytr);
			Bitmap bm = m_plotarea._chart != null ? m_plotarea._chart.m_osBmp : null;

			foreach (ChartDataSeries cds in cd.SeriesList)
			{
				if (cds.PointData.Length == 0)
					continue;
				if (cds.Display != SeriesDisplayEnum.Show && cds.Display != SeriesDisplayEnum.ExcludeHoles)
					continue;
				PointD[] dpts = cds.PointData.CopyDataOutPD();
				if (xlog || ylog)
					dpts = LogTransform(dpts, cd.Hole, xlog, ylog);
				PointLists pl = new PointLists(cd.Hole, dpts);
				pl.ExcludeHoles = (cds.Display == SeriesDisplayEnum.ExcludeHoles);
				pl.makeLists();

				CFPen pen = cds.LineStyle._createCFPen(bm);
				baseSymbolDraw sym = new baseSymbolDraw((C1.Win.C1ChartBase.SymbolShapeEnum)cds.SymbolStyle.Shape,
					cds.SymbolStyle.Color, cds.SymbolStyle.Size);
				foreach (PointD[] ddpts in pl)
				{
					PointF[] fpts = mat.TransformDPointsToFPoints(ddpts);
					if (pen != null && fpts.Length > 1)
						CFGraphics.DrawLines(g, pen, fpts);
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
