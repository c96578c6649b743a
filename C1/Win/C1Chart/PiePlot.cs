using System;
using System.Drawing;
using System.Collections.Generic;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	// Asynchronous chart simple pie plot
	internal class PiePlot:c1DataDraw
	{
		private const int m_rectMargin = 5;

		/// <summary>
		/// PiePlot's constructor.
		/// </summary>
		/// <param name="plotarea">ChartPlot object</param>
		/// <param name="group">ChartGroup object</param>
		public PiePlot(ChartPlot plotarea, ChartGroup group):base(plotarea, group)
		{
		}

		// Start angle for pie drawing.
		private int _start 
		{
			get 
			{
				return m_group.Pie.Start;
			}
		}
		// Offset for 'other' value or largest segment of pie.
		private int _otherOffset 
		{
			get 
			{
				return m_group.Pie.OtherOffset;
			}
		}

		// Returns the optimal diameter for pie without intersecting the plot rect,
		// depending on the number of pies
		private int pieLayout(int nPies, Rectangle r, out int nRows, out int nCols)
		{
			nCols = nPies;
			nRows = 1;
			if (nPies<1)
				return 0;

			if (r.Height<=0 || r.Width<=0)
				return 0;

			int max = 0;
			for (int i=1; i<=nPies; i++)
			{
				int rc = intDiv(nPies + (i-1), i);
				int r1 = intDiv(r.Width,  i);
				int r2 = intDiv(r.Height, rc);
				if (r2 < r1)
					r1 = r2;
				if (r1>max)
				{
					max = r1;
					nCols = i;
					nRows = rc;
				}
			}
			Size pieSz = new Size(intDiv(r.Width, nCols), intDiv(r.Height, nRows));
			return ((pieSz.Width < pieSz.Height) ? pieSz.Width: pieSz.Height);
		}

		// Offsets pie drawing rect according pie drawing angles.
		private Rectangle getOffsetRect(Rectangle pdr, int offset, double start, double yval)
		{
			double ang = (start + yval/2.0d)*Math.PI/180.0d;
			double wOffset = offset*pdr.Width*0.005;
			pdr.Offset(CFTools.Round(wOffset*Math.Cos(ang)),
				CFTools.Round(wOffset*Math.Sin(ang)));
			return pdr;
		}

		/// <summary>
		/// Implementation of the c1Draw.DrawData method.
		/// It draws pies charts with the specified flags according to the drawing rectangle.
		/// </summary>
		/// <param name="g">Graphics instance for pie basic data display.</param>
		/// <param name="r">Plot rectangle to fill with pie diagrams.</param>
		public override void DrawData(Graphics g, Rectangle r)
		{
			m_group._plotCache = null;
			if (!m_plotarea.Visible)
				return;

			bool is3D = false;
			IndexedPieList p3d = null;
			is3D = m_plotarea.m_view3d.Is3D && m_group.Use3D;
			if(is3D)
			{
				p3d = new IndexedPieList();
			}

			Rectangle plotRect = m_plotarea._rect;
			m_plotarea.ApplyMargins(ref plotRect, m_rectMargin);

			// save clipping region
			System.Drawing.Region oldClip = g.Clip;
			g.SetClip(plotRect);
			ChartData data = m_group.ChartData;

			int nSeries = data.SeriesList.Count;
			int nPies = 0;
			int offset = _otherOffset;
			int nPoints = 0;
			double val = 0.0d;

			// calculate number of pies and, if necessary, largest offset value
			foreach (ChartDataSeries ser in data.SeriesList)
				if (ser.Display != SeriesDisplayEnum.Exclude)
				{
					nPoints = ser.PointData.Length;
					if (nPoints > 0)
					{
						if (nPoints > nPies)
							nPies = nPoints;
						if (ser.Offset > offset)
							offset = ser.Offset;
					}
				}


			int nRows;
			int nCols;
			int diam = pieLayout(nPies, plotRect, out nRows, out nCols);
			if (diam <= 0)
			{
				g.Clip = oldClip;
				return;
			}
			Size m = new Size(intDiv(plotRect.Width - nCols*diam, nCols+1),
				intDiv(plotRect.Height - nRows*diam, nRows+1));
			Rectangle rectSlice = new Rectangle(plotRect.X, plotRect.Y,  diam,  diam);
			pieCache plotCache = new pieCache(m_plotarea, m_group, asRectF(plotRect),
				nRows, nCols, nSeries, nPies);
			m_group._plotCache = plotCache;

			for (int i=0; i<nPies; i++)
			{
				double sum = 0;
				// calculate total per pie; currently we do not use the true radius
				int nSum = 0;
				foreach (ChartDataSeries ser in data.SeriesList)
				{
					if (ser.Display == SeriesDisplayEnum.Exclude)
						continue;

					nPoints = ser.PointData.Length;
					if (nPoints > 0)
					{
						if (i<nPoints && !ser.Y.IsHole(ser.Y[i]))
						{
							val = ser.Y.GetElementAsDouble(i);
						}
						else
							val = data.Hole;
						if (!ser.IsHole(val) && val > 0.0d)
							sum += val;

						++nSum;
					}
				}

				// now actually draw the pies
				double startAngle = 0.0;
				Rectangle myRect = rectSlice;
				myRect.X += (i % nCols) * (diam+m.Width) + m.Width;
				myRect.Y += intDiv(i, nCols) * (diam+m.Height) + m.Height;
				myRect.Inflate(intDiv(-diam, 20), intDiv(-diam, 20));
				if (offset > 0)
				{
					int ro = asInt(myRect.Width*0.5*(offset/(offset+100.0)));
					myRect.Inflate(-ro, -ro);
				}
				int rad = CFTools.Round(myRect.Width/2.0);
				myRect.Width = rad*2;
				myRect.Height = myRect.Width;

				plotCache.setRadius(rad);
				nSum = 0;
				foreach (ChartDataSeries ser in data.SeriesList)
				{
					if (ser.Display == SeriesDisplayEnum.Exclude)
						continue;

					nPoints = ser.PointData.Length;
					if (nPoints > 0)
					{
						if (i<nPoints && !ser.Y.IsHole(ser.Y[i]))
						{
							val = ser.Y.GetElementAsDouble(i);
						}
						else
							val = data.Hole;
						if (!data.IsHole(val) && val > 0.0d && sum != 0.0d)
						{
							// normalize value so that the total is 360
							if (nSum < nSeries-1)
								val = val * 360.0d / sum;
							else // to avoid chart artifacts, 
								// angle for last pie is not normalized
							{
								
								double ov = val;
								val = 360.0d + startAngle;
								// to avoid zero angle for last pie
								if (val == 0.0d)
									val = ov * 360.0d / sum;
							}

							// selecting color&pen according to series display and type
							Brush brush = null;
							Pen pen = null;

							if ((ser.Display==SeriesDisplayEnum.Show) || (ser.Display==SeriesDisplayEnum.ExcludeHoles))
							{
								brush = new SolidBrush(ser.LineStyle.Color);
								if (_outline)
									pen = new Pen(_outlineColor);
								else
									pen = new Pen(ser.LineStyle.Color);

							}

							double wangle = startAngle - _start;
							if (ser.Offset>0)
							{
								Rectangle offRect = getOffsetRect(myRect, ser.Offset, wangle, -val);
								if (is3D)
								{
									float z = myRect.Y - offRect.Y;
									z = (float)(Math.Sin(m_plotarea.m_view3d.Elevation*Math.PI/180.0)*z);
									offRect.Y = (int)(myRect.Y - z);
									p3d.Add(new IndexedPie(nSum, i, pen, brush,
										offRect, (float)wangle, (float)(-val)));
								}
								else
								{
									if (brush != null)
										CFGraphics.FillPie(g, brush, offRect, (float)wangle, (float)(-val));
									if (pen != null)
										CFGraphics.DrawPie(g, pen, offRect, (float)wangle, (float)(-val));
									plotCache.setSlice(nSum, i,
										offRect.X + rad, offRect.Y + rad, wangle, -val);
								}
							}
							else
							{
								if (is3D)
								{
									p3d.Add(new IndexedPie(nSum, i, pen, brush,
										myRect, (float)wangle, (float)(-val)));
								}
								else
								{
									if (brush != null)
										CFGraphics.FillPie(g, brush, myRect, (float)wangle, (float)(-val));
									if (pen != null)
										CFGraphics.DrawPie(g, pen, myRect, (float)wangle, (float)(-val));
									plotCache.setSlice(nSum, i,
										myRect.X + half(myRect.Width),
										myRect.Y + half(myRect.Height), wangle, -val);
								}
							}
							startAngle -= val;
							if (!is3D)
								if (pen != null)
									pen.Dispose();
							if (!is3D)
								if (brush != null)
									brush.Dispose();
						}
						else
							plotCache.setSlice(nSum, i, 0.0d, 0.0d, 0.0d, 0.0d);
						++nSum;
					}
				}

				if (p3d != null)
				{
					// create polylists and sort it
					float deepness = (float)(m_plotarea.m_view3d.Depth	 * myRect.Width
						/ 100 * Math.Cos(m_plotarea.m_view3d.Elevation * Math.PI / 180.0));
					
					float h3 = (float)(Math.Sin(m_plotarea.m_view3d.Elevation * Math.PI / 180.0) * myRect.Height);
					float pieHeight = h3 + deepness;
					float kScale = 1;
					if (pieHeight > myRect.Height)
					{
						kScale = myRect.Height / pieHeight;
						deepness *= kScale;
						pieHeight *= kScale;
					}
					float offsetY = (myRect.Height - pieHeight)/2;

					plotCache.setRadiusXY(myRect.Width * kScale / 2, h3 * kScale / 2);
					SortablePolyList bl = new SortablePolyList();
					foreach(IndexedPie p in p3d)
					{
						RectangleF rectTop = new RectangleF(p.rect.X, p.rect.Y, p.rect.Width, h3);
						rectTop.Y += offsetY;
						if (kScale != 1)
						{
							rectTop.X += myRect.Width * (1 - kScale) / 2;
							rectTop.Height *= kScale;
							rectTop.Width *= kScale;
						}

						double fStart = plotCache.convertAngle(p.start * Math.PI / 180, true);
						double fEnd = plotCache.convertAngle((p.start + p.sweep) * Math.PI / 180, true);
						if (fEnd < fStart)
							fEnd += 2*Math.PI;
						if (p.sweep == 360)
						{
							fEnd = fStart + 2*Math.PI;
						}
						float start = (float)(fStart * 180/Math.PI);
						float sweep = (float)((fEnd - fStart) * 180/Math.PI);
						
						if (p.sweep > 0 && sweep == 0)//avoid zero sweep
							sweep = (float)1e-5;
						
						//to avoid pie 3d engage effect
						rectTop.X = CFTools.Round(rectTop.X);
						rectTop.Y = CFTools.Round(rectTop.Y);

						int w = CFTools.Round(rectTop.Width);
						if (w%2 != 0)//odd radius
							++w;
						rectTop.Width = w;
							
						int h = CFTools.Round(rectTop.Height);
						if (h%2 != 0)//odd radius
							++h;
						rectTop.Height = h;
						
						plotCache.setSlice(p.series, p.point, rectTop.X + rectTop.Width/2,
							rectTop.Y + rectTop.Height/2, start, sweep);	//plot cache
							
						//save for second drawing loop
						p.start = start;
						p.sweep = sweep;
						p.rectf  = rectTop;
						
						if (!p.clr.IsEmpty)
						{
							Color clrShaded;
							clrShaded  = m_plotarea.m_view3d.ShadeColor(p.clr, PlaneEnum.Vertical);
							p.ChangeBrushColor(clrShaded);
							if (!_outline && p.pen != null)
								p.pen.Color = clrShaded;
						}
						bl.AddRange(p.createPolygons(rectTop, start, sweep, deepness));
					}
					bl.Sort();

					// render polyList
					foreach(SortablePoly p in bl)
					{
						p.Draw(g);
					}

					bl.Reverse();
					plotCache.setSlice3d(i, bl);
					
					foreach(IndexedPie p in p3d)
					{
						if (p.brush != null)
						{
							p.RestoreBrushColor();
							CFGraphics.FillPie(g, p.brush, p.rectf.X, p.rectf.Y,
								p.rectf.Width, p.rectf.Height,
								p.start, p.sweep);
							p.brush.Dispose();
						}
						if (p.pen != null)
						{
							// restore pen color after drawing all sides
							if (!_outline && !p.clr.IsEmpty)
								p.pen.Color = p.clr;
							CFGraphics.DrawPie(g, p.pen, p.rectf, p.start, p.sweep);
							p.pen.Dispose();
						}
					}
					p3d.Clear();
				}
			}
			g.Clip = oldClip;
		}

		// Alarm zones do not aplied to pie.
		/// <summary>
		/// Implementation of the c1Draw.DrawAlarmZones method.
		/// Does nothing - alarm zones do not aplied to pie charts.
		/// </summary>
		/// <param name="g">Graphics instance for alarm zones displayong.</param>
		/// <param name="r">Plot rectangle to fill with pie diagrams.</param>
		public override void DrawAlarmZones(Graphics g, Rectangle r)
		{
		}
	}
}
