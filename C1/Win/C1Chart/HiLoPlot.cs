using System;
using System.Drawing;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Drawer of the HiLo, HiLoOpenClose and Candle chart types. Each point of a shown series
	/// holds X, Y (high), Y1 (low), Y2 (open) and Y3 (close). HiLo draws a line (the series
	/// LineStyle) from low to high; HiLoOpenClose adds a tick towards lower X at the open and one
	/// towards higher X at the close, each SymbolStyle.Size long; Candle draws a box from open to
	/// close, SymbolStyle.Size wide, with the line above and below it. HiLoData.FullWidth makes
	/// ticks and boxes fill the X interval between points.
	/// </summary>
	internal class HiLoPlot : c1DataDraw
	{
		public HiLoPlot(ChartPlot plotarea, ChartGroup group)
			: base(plotarea, group)
		{
		}

		private static double logOf(double v, bool log)
		{
			if (!log)
				return v;
			return v > 0 ? Math.Log10(v) : double.NaN;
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

			hiLoCache hcache = new hiLoCache(m_plotarea, m_group);
			m_group._plotCache = hcache;
			double xsc = axx.Scaling, ysc = axy.Scaling, xtr = axx.Translation, ytr = axy.Translation;
			hcache.setScaling(_inverted, xsc, ysc, xtr, ytr);
			MatrixD mat = getNewMatrixD(xsc, ysc, xtr, ytr);
			Bitmap bm = m_plotarea._chart != null ? m_plotarea._chart.m_osBmp : null;

			Chart2DTypeEnum ct = m_group.ChartType;
			HiLoData hld = m_group.HiLoData;

			foreach (ChartDataSeries cds in cd.SeriesList)
			{
				int len = cds.Length;
				if (len == 0 || !hcache.isDisplayedSeries(cds))
					continue;
				double[][] pts = new double[len][];
				for (int i = 0; i < len; i++)
				{
					double[] pt = cds.getExtendedPointData(i);
					for (int k = 0; k < pt.Length; k++)
						if (cds.IsHole(pt[k]))
							pt[k] = double.NaN;
						else
							pt[k] = logOf(pt[k], k == 0 ? xlog : ylog);
					pts[i] = pt;
				}

				// width of the ticks and boxes in pixels
				float width = cds.SymbolStyle.Size;
				if (ct != Chart2DTypeEnum.HiLo && hld.FullWidth && len > 1)
				{
					double dx = double.MaxValue;
					for (int i = 1; i < len; i++)
					{
						double d = Math.Abs(pts[i][0] - pts[i - 1][0]);
						if (d > 0 && d < dx)
							dx = d;
					}
					if (dx != double.MaxValue)
						width = (float)Math.Abs(dx * xsc);
				}

				CFPen pen = cds.LineStyle._createCFPen(bm);
				SolidBrush brush = new SolidBrush(cds.LineStyle.Color);
				for (int i = 0; i < len; i++)
				{
					double[] pt = pts[i];
					if (double.IsNaN(pt[0]) || double.IsNaN(pt[1]) || double.IsNaN(pt[2]))
						continue;
					PointF hi = mat.TransformDPointToFPoint(new PointD(pt[0], pt[1]));
					PointF lo = mat.TransformDPointToFPoint(new PointD(pt[0], pt[2]));
					// unit pixel step towards higher X
					PointF nx = mat.TransformDPointToFPoint(new PointD(pt[0] + 1, pt[1]));
					float ux = nx.X - hi.X, uy = nx.Y - hi.Y;
					float ul = (float)Math.Sqrt(ux * ux + uy * uy);
					if (ul > 0) {ux /= ul; uy /= ul;}

					if (ct == Chart2DTypeEnum.Candle && !double.IsNaN(pt[3]) && !double.IsNaN(pt[4]))
					{
						PointF op = mat.TransformDPointToFPoint(new PointD(pt[0], pt[3]));
						PointF cp = mat.TransformDPointToFPoint(new PointD(pt[0], pt[4]));
						// the line from the high to the upper end of the box and from its lower end to the low
						if (pen != null)
						{
							CFGraphics.DrawLine(g, pen, hi, pt[3] > pt[4] ? op : cp);
							CFGraphics.DrawLine(g, pen, pt[3] > pt[4] ? cp : op, lo);
						}
						float hw = width / 2;
						PointF[] box = new PointF[] {
							new PointF(op.X - ux * hw, op.Y - uy * hw), new PointF(op.X + ux * hw, op.Y + uy * hw),
							new PointF(cp.X + ux * hw, cp.Y + uy * hw), new PointF(cp.X - ux * hw, cp.Y - uy * hw)};
						// rising boxes hollow (or SymbolStyle colour), falling ones in the line colour;
						// the other way round without FillFalling
						bool filled = (pt[3] > pt[4]) == hld.FillFalling;
						if (filled)
							brush.Color = cds.LineStyle.Color;
						else
							brush.Color = cds.SymbolStyle.Color;
						if (filled || !hld.FillTransparent)
							CFGraphics.FillPolygon(g, brush, box);
						if (pen != null)
							CFGraphics.DrawPolygon(g, pen, box);
						continue;
					}
					if (pen == null)
						continue;
					CFGraphics.DrawLine(g, pen, lo, hi);
					if (ct != Chart2DTypeEnum.HiLoOpenClose)
						continue;
					float tl = hld.FullWidth ? width / 2 : width;
					if (hld.ShowOpen && !double.IsNaN(pt[3]))
					{
						PointF op = mat.TransformDPointToFPoint(new PointD(pt[0], pt[3]));
						CFGraphics.DrawLine(g, pen, op, new PointF(op.X - ux * tl, op.Y - uy * tl));
					}
					if (hld.ShowClose && !double.IsNaN(pt[4]))
					{
						PointF cp = mat.TransformDPointToFPoint(new PointD(pt[0], pt[4]));
						CFGraphics.DrawLine(g, pen, cp, new PointF(cp.X + ux * tl, cp.Y + uy * tl));
					}
				}
				brush.Dispose();
				if (pen != null)
					pen.Dispose();
			}
			g.Clip = oldClip;
		}
	}
}
