using System;
using System.Drawing;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Drawer of the Bubble chart type: as XYPlot, but the symbol at each point is as large as
	/// its Y1 value says. The Y1 values of the group's shown series spread from
	/// Bubble.MinimumSize to Bubble.MaximumSize pixels, in diameter or in area
	/// (Bubble.EncodingMethod). The sizes go to the plot cache for the hit rectangles.
	/// </summary>
	internal class BubblePlot : c1DataDraw
	{
		public BubblePlot(ChartPlot plotarea, ChartGroup group)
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

			// range of the sizes (Y1) over the shown series
			int ns = cd.SeriesList.Count;
			double vmin = double.MaxValue, vmax = double.MinValue;
			for (int s = 0; s < ns; s++)
			{
				ChartDataSeries cds = cd.SeriesList[s];
				if (!xcache.isDisplayedSeries(cds))
					continue;
				for (int i = 0; i < cds.Length; i++)
				{
					double v = cds.getExtendedPointData(i)[2];
					if (cds.IsHole(v))
						continue;
					if (v < vmin) vmin = v;
					if (v > vmax) vmax = v;
				}
			}
			Bubble bub = m_group.Bubble;
			float smin = bub.MinimumSize, smax = bub.MaximumSize;

			int[][] sizes = new int[ns][];
			for (int s = 0; s < ns; s++)
			{
				ChartDataSeries cds = cd.SeriesList[s];
				if (cds.PointData.Length == 0 || !xcache.isDisplayedSeries(cds))
					continue;
				PointD[] dpts = cds.PointData.CopyDataOutPD();
				if (xlog || ylog)
					dpts = LogTransform(dpts, cd.Hole, xlog, ylog);
				sizes[s] = new int[dpts.Length];

				// the line as XYPlot draws it
				PointLists pl = new PointLists(cd.Hole, dpts);
				pl.ExcludeHoles = (cds.Display == SeriesDisplayEnum.ExcludeHoles);
				pl.makeLists();
				CFPen pen = cds.LineStyle._createCFPen(bm);
				if (pen != null)
				{
					foreach (PointD[] ddpts in pl)
					{
						PointF[] fpts = mat.TransformDPointsToFPoints(ddpts);
						if (fpts.Length > 1)
							CFGraphics.DrawLines(g, pen, fpts);
					}
					pen.Dispose();
				}

				baseSymbolDraw sym = new baseSymbolDraw((C1.Win.C1ChartBase.SymbolShapeEnum)cds.SymbolStyle.Shape,
					cds.SymbolStyle.Color, cds.SymbolStyle.Size);
				for (int i = 0; i < dpts.Length; i++)
				{
					double v = cds.getExtendedPointData(i)[2];
					if (cds.IsHole(dpts[i].X) || cds.IsHole(dpts[i].Y) || cds.IsHole(v))
						continue;
					double f = vmax > vmin ? (v - vmin) / (vmax - vmin) : 1;
					double size;
					if (bub.EncodingMethod == BubbleMethodEnum.Area)
						size = Math.Sqrt(smin * smin + f * (smax * smax - smin * smin));
					else
						size = smin + f * bub._bubSizeDiff;
					sizes[s][i] = asInt(size);
					if (sizes[s][i] <= 0)
						continue;
					sym.Size = sizes[s][i];
					sym.Draw(g, mat.TransformDPointToFPoint(dpts[i]));
				}
				sym.Dispose();
			}
			xcache.setBubbleSizes(sizes);
			g.Clip = oldClip;
		}
	}
}
