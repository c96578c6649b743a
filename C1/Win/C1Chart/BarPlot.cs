using System;
using System.Drawing;
using System.Collections.Generic;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	// barpoint handling helper class

	#region barPointList
	internal class barPointList
	{
		#region pSpec/xSpec classes
		// per Y data, including serial index and order
		internal class pSpec
		{
			internal double yval;
			internal int series;
			internal int point;
			internal bool dupl;
			// rectangle for mouse listener
			internal Rectangle crect = Rectangle.Empty;
			internal pSpec(double y, int s, int p, bool d)
			{
				this.yval = y;
				this.series = s;
				this.point = p;
				this.dupl = d;
			}
			internal pSpec(pSpec other)
			{
				this.yval = other.yval;
				this.series = other.series;
				this.point = other.point;
				this.crect = Rectangle.Empty;
			}
		}
		// per X data, including per x datalist
		internal class xSpec
		{
			internal double X;
			internal System.Collections.ArrayList paSpec;
			internal xSpec(double xx, int nSeries)
			{
				this.X = xx;
				this.paSpec = new System.Collections.ArrayList(nSeries);
			}
			internal pSpec[] _pSpec()
			{
				pSpec[] r = (pSpec[])Array.CreateInstance(typeof(pSpec), this.paSpec.Count);
				this.paSpec.CopyTo(r);
				return r;
			}
			// search for specific series y
			internal pSpec getSeriesPSpec(int series)
			{
				foreach (pSpec p in this.paSpec)
				{
					if (p.series == series)
						return p;
				}
				return null;
			}

			// stacked values
			internal void stackValues(bool is3d)
			{
				int count = this.paSpec.Count;
				if (count > 1)
				{
					pSpec previous = (pSpec)this.paSpec[0];
					for (int i = 1; i < count; i++)
					{
						pSpec show = (pSpec)this.paSpec[i];
						if (is3d)
						{
							if ((show.yval>=0 && previous.yval>=0)||
								(show.yval<=0 && previous.yval<=0))
								show.yval += previous.yval;
							else
								show.yval = previous.yval;
						}
						else
							show.yval += previous.yval;
						previous = show;
					}
				}
			}

		}
		#endregion
		#region construction
		private ChartData		m_data;
		private int				m_nSeries;
		private System.Collections.ArrayList m_x = new System.Collections.ArrayList();
		internal barPointList(ChartData data)
		{
			m_data = data;
			m_nSeries=0;
			foreach (ChartDataSeries ser in data.SeriesList)
			{
				if (ser.Display != SeriesDisplayEnum.Exclude)
					m_nSeries++;
			}
			int si=0;
			foreach (ChartDataSeries series in data.SeriesList)
			{
				if (series.Display != SeriesDisplayEnum.Exclude)
					addSeriesData(si, series);
				++si;
			}
		}
		private xSpec _x(int i)
		{
			return (xSpec)this.m_x[i];
		}
		internal xSpec _xSpec(int p) 
		{
			return _x(p);
		}
		#endregion construction

		internal int Count
		{
			get
			{
				return this.m_x.Count;
			}
		}

		internal int	getSeriesCount()
		{
			return m_nSeries;
		}
		// for sorted list
		internal	double	getMinDX()
		{
			double r = double.MaxValue;
			for (int i=1, cntr=this.m_x.Count; i<cntr; i++)
			{
				double z = _x(i).X - _x(i-1).X;
				if (z < r && z>0)
					r = z;
			}
			if (r == double.MaxValue)
				return 2; // safe arbitrary value
			return r;
		}
		// search for entry with specified value
		internal xSpec getSpecWithValue(double x)
		{
			// linear search, but we break if we're too far gone
			for (int i=0, cnt=m_x.Count; i<cnt; i++)
			{
				xSpec xs = _x(i);
				// 986: if we're too far gone, don't search more
				if (xs.X >= x)
				{
					if (xs.X != x)
						break;
					return xs;
				}
			}

			return null;
		}

		//
		// notes for hole exclusions, ExcludeHoles flag:
		// when a data point is a hole, it is not stored if 
		// the value chart uses ExcludeHoles, since in that
		// case a data point dx value is as set by others
		//
		private void addSeriesData(int s, ChartDataSeries ser)
		{
			PointD[] pda = ser.PointData.CopyDataOutPDXSorted();
			// rounding for data sets
			if (ser.X.DataType == typeof(float))
			{
				for (int i=0; i<pda.Length; i++)
					pda[i].X = Math.Round(pda[i].X, 6);
			}

			xSpec pts = null;
			int cda=0;
			if (pda != null)
				cda = pda.Length;
			int i0=0;
			int cptr=0;
			if (this.m_x != null)
				cptr = this.m_x.Count;

			bool first = true;
			double previous = 0;
			bool isDupl=false;
			for (int i=0; i<cda; i++)
			{
				if (first)
				{
					first = false;
					previous = pda[i].X;
				}
				else
				{
					if (i > 0 && previous == pda[i].X)
						isDupl = true;
					else
						isDupl=false;
					previous = pda[i].X;
				}
				if (ser.IsHole(pda[i].X))
					continue;
				if (ser.Display == SeriesDisplayEnum.ExcludeHoles && 
					ser.IsHole(pda[i].Y))
					continue;

				while (this.m_x!=null && i0<cptr && _x(i0).X < pda[i].X)
					i0++;

				if (this.m_x != null && i0<cptr)
				{
					if (_x(i0).X != pda[i].X)
					{
						pts = new xSpec(pda[i].X, m_nSeries);
						this.m_x.Insert(i0, pts);
						cptr = m_x.Count;
					}
					else
					{
						pts = _x(i0);
					}
				}
				else
				{
					pts = new xSpec(pda[i].X, m_nSeries);
					this.m_x.Add(pts);
					cptr = m_x.Count;
				}

				pts.paSpec.Add(new pSpec(pda[i].Y, s, i, isDupl));
			}
		}

		// stack values: this will add all previous values to our
		// _yval
		internal void stackValues(bool is3d)
		{
			foreach (xSpec xp in this.m_x)
				xp.stackValues(is3d);
		}
		internal void stackValues()
		{
			this.stackValues(false);
		}

		// debug code
		internal void dumpSeriesData()
		{
			foreach (xSpec xp in this.m_x)
			{
				foreach (pSpec ps in xp.paSpec)
				{
					pSpec xz = (pSpec)ps;
				}
			}
		}
	}

	#endregion barPointList
	// Asynchronous chart simple bar plot class
	internal class BarPlot:c1DataDraw
	{

		#region user-changeable properties
		// Overlapping for series bars in stacked and clustered bars.
		private float _clusterOverlap
		{
			get 
			{
				return m_group.Bar.ClusterOverlap/100f;
			}
		}
		// Width for each cluster in stacked and clustered bars.
		private float _clusterWidth 
		{
			get 
			{
				return m_group.Bar.ClusterWidth/100f;
			}
		}
		#endregion user-changeable properties

		/// <summary>
		/// BarPlot's constructor.
		/// </summary>
		/// <param name="plotarea">ChartPlot object</param>
		/// <param name="group">ChartGroup object</param>
		public BarPlot(ChartPlot plotarea, ChartGroup group):base(plotarea, group)
		{
		}

		/// <summary>
		/// Implementation of the c1Draw.DrawData method.
		/// It draws bar and stock charts with the specified flags according to the drawing rectangle.
		/// </summary>
		/// <param name="g">Graphics instance for bar and stock display.</param>
		/// <param name="r">Plot rectangle to fill with bar diagrams.</param>
		public override void DrawData(Graphics g, Rectangle r)
		{
			m_group._plotCache = null;

			bool stacked = m_group.Stacked;
			if (!m_plotarea.Visible)
				return;

			// save clipping region; inflate a bit since 
			//our bars are right on edge --> but then we switch
			// it back after axis out-of-bounds checks!
			Rectangle plotRect = m_plotarea._rect;
			plotRect.Inflate(1,1);
			Region oldClip = g.Clip;
			g.SetClip(plotRect);
			ChartData data = m_group.ChartData;

			ChartAxis xaxis = _chartarea.AxisX;
			ChartAxis yaxis;
			if (m_group.DrawingOrder == 0)
				yaxis  = _chartarea.AxisY;
			else
				yaxis = _chartarea.AxisY2;

			barCache bCache;
			bCache = new barCache(m_plotarea, m_group);
			m_group._plotCache = bCache;

			int nSeries = data.SeriesList.Count;
			if (nSeries <= 0)
			{
				g.Clip = oldClip;
				return;
			}
			double sx = xaxis.Scaling;
			double sy = yaxis.Scaling;
			double tx = xaxis.Translation;
			double ty = yaxis.Translation;
			// matrix
			MatrixD matrix = getNewMatrixD(sx, sy, tx, ty);
	
			// series pen for outline
			Pen pen = new Pen(_outlineColor);

			// brush
			SolidBrush wb = new SolidBrush(Color.Empty);

			// there is a "global" flag while each series could have Use3d set
			bool is3d = m_plotarea.m_view3d.Is3D && m_group.Use3D;

			// create cache with scaling
			bCache.setScaling(_inverted, sx, sy, tx, ty);
			
			// gather transient list of points
			barPointList bList = new barPointList(data);

			// Stack&Clustered charts use y values stacking: 
			// all previous values are added to next one.
			if (stacked)
				bList.stackValues(is3d);
			// put cache into place
			bCache.barList = bList;

			// now render all separate points.
			int itx = bList.Count;

			// calculate bar offset and size in chart space:
			// first, min X delta
			double xMinDiff = bList.getMinDX();
			// next, bar width using our width percentage
			double dx = xMinDiff * _clusterWidth;
			// simple bar has width as defined
			double width = dx;
			// next, subwidth, calculated according to overlap percentage
			int sers = bList.getSeriesCount();
			if (sers > 1 && !stacked)
				width /= ((float)sers * (1f - _clusterOverlap) + _clusterOverlap);
				
			bool revOrder = m_plotarea.m_view3d.IsReverseOrder;
			bool revStacked = m_plotarea.m_view3d.IsReverseOrderStacked(yaxis);;
			bool xlog = xaxis.IsLogarithmic;
			bool ylog = yaxis.IsLogarithmic;

			if (is3d)
			{
				if (bCache.polyList == null)
				{
					bCache.polyList = new IndexedPolyList();
				}
				else
				{
					bCache.polyList.Clear();
				}
			}
			for (int p=0; p<itx; p++)
			{
				int n;
				if (revOrder)
					n = itx - 1 - p;
				else
					n = p;

				barPointList.xSpec specs = bList._xSpec(n);
				// these are all y at specific X value, sequential series order
				barPointList.pSpec[] y = specs._pSpec();
				bool show=true;
				ChartDataSeries ser = null;
				int ys = y.Length;
				// to avoid displaying empty points, we need to count holes,
				// each time checking the display mode: 
				// first, for exclusions
				int nHoles=0;
				int j;
				for (j=0; j<ys; j++)
				{
					// get series and check display settings
					ser = data.SeriesList[y[j].series];
					show = !(ser.Display == SeriesDisplayEnum.Hide);
					if (show && data.IsHole(y[j].yval))
					{
						// secondly, we check if hole should be excluded
						// otherwise, add to hole count
						if (ser.Display == SeriesDisplayEnum.ExcludeHoles)
							ys--;
						else
							nHoles++;
					}

					if (!show)
						++nHoles;
				}
				// now subtract count against total number of data items,
				// this might be redundant 
				if (ys < 1 || ys == nHoles)
					continue;

				// determine width
				double x;
				if (stacked)
					x = width;
				else
					x = width * ((float)ys * (1f - _clusterOverlap) + _clusterOverlap);
				RectangleD rectd;
				// x position that we set is inverted if we
				// have a stacked bar
				if (revOrder && !stacked)
					rectd = new RectangleD(specs.X + x/2 - width, 0, width, y[y.Length-1].yval);
				else
					rectd = new RectangleD(specs.X - x/2, 0, width, y[0].yval);
									
				// now we can move on to rendering
				for (int it=0; it<y.Length; it++)
				{
					if (revOrder && !stacked)
						j = y.Length - 1 - it;
					else if (stacked && revStacked!=false)
						j = y.Length - 1 - it;
					else
						j = it;
				
					ser = data.SeriesList[y[j].series];

					show = !(ser.Display == SeriesDisplayEnum.Hide);
					if (show)
					{
						if (data.IsHole(y[j].yval) || (y[j].dupl && !stacked))
						{
							// exclude:
							if (ser.Display == SeriesDisplayEnum.ExcludeHoles)
								continue;
							show = false;
						}
					}
															

					if (stacked)
					{
						rectd.Height = y[j].yval;
						if (revStacked && j == 0)
							rectd.Y = 0;
						else if (j > 0)
						{
							rectd.Height -= y[j-1].yval;
							rectd.Y = y[j-1].yval;
						}
					}
					else
					{
						if (it > 0)
						{
							if (revOrder)
								rectd.X -= rectd.Width * (1 - this._clusterOverlap);
							else
								rectd.X += rectd.Width * (1 - this._clusterOverlap);
						}
						rectd.Height = y[j].yval;
					}

						
						
							
					// ignore invisible parts -
					// done in the prev. loop here
					// since we do not store
					// out-of-bounds values
					if (rectd.X > xaxis.Max || rectd.Right < xaxis.Min)
							show = false;

					if (rectd.Bottom <= yaxis.Min && rectd.Top <= yaxis.Min)
						show = false;
						
					if (rectd.Bottom >= yaxis.Max && rectd.Top >= yaxis.Max)
						show = false;

					if (show)
					{
						// selecting color according bar type
						wb.Color = ser.LineStyle.Color;
						if (!_outline)
							pen.Color = wb.Color;
						// values for _all_ axes - transform data orientation
						// from normalized coordinates to chart space
						PointD[] pts = new PointD[2];
						pts[0] = new PointD(rectd.X,rectd.Y);
						pts[1] = new PointD(rectd.X + rectd.Width, rectd.Y + rectd.Height);
						pts[0].X = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(pts[0].X, xaxis.Min, xaxis.Max);
						pts[0].Y = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(pts[0].Y, yaxis.Min, yaxis.Max);
						pts[1].X = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(pts[1].X, xaxis.Min, xaxis.Max);
						pts[1].Y = C1.Win.C1ChartBase.baseChartUtils.AdjustToLimits(pts[1].Y, yaxis.Min, yaxis.Max);
							
						if (xlog || ylog)
						{
							pts = LogTransform(pts, data.Hole, xlog, ylog);
						}
						// get position of output rectangle without translations
						// but with scales
						pts = matrix.TransformDPointsToDPoints(pts);

						double d;
						if (pts[0].X > pts[1].X)
						{
								d=pts[0].X;
								pts[0].X = pts[1].X;
								pts[1].X = d;
						}
						if (pts[0].Y > pts[1].Y)
						{
							d=pts[0].Y;
							pts[0].Y = pts[1].Y;
							pts[1].Y = d;
						}

						RectangleD rd = new RectangleD(pts[0].X, pts[0].Y, 
							pts[1].X - pts[0].X, pts[1].Y - pts[0].Y);

						Rectangle rr;
						rr = CFTools.Round(rd);
						// mouse listener
						y[j].crect = rr;
							
						if (rr.Width > 0 && rr.Height > 0)
						{
							if (is3d)
							{
									
								// add offset for 3D if more than 1 group
								// (otherwise, arrangement Clustered would not work)
								int pos = this.m_plotarea.Pos3D;
								int n3DGroups = this.m_plotarea.m_view3d.Num3DGroups;
								int rmv3DGroups = n3DGroups - pos - 1;
								rr.X += CFTools.Round(rmv3DGroups * this.m_plotarea.m_view3d.DeltaXG);
								rr.Y += CFTools.Round(rmv3DGroups * this.m_plotarea.m_view3d.DeltaYG);
							   
								IndexedPoly[] polys = m_plotarea.m_view3d.DrawBar3D(g, pen, wb, rr);
								polys[0]._series = y[j].series;
								polys[0]._point = y[j].point;
								if (polys.Length == 2)
								{
									polys[1]._series = y[j].series;
									polys[1]._point = y[j].point;
								}
								bCache.polyList.AddRange(polys);
								y[j].crect =Rectangle.Round(rr);
							}
							g.FillRectangle(wb, rr);
							g.DrawRectangle(pen, rr);
						}
						else
						{// straight line to draw
							if (!is3d)
							{
								if (y[j].yval != 0)
								{
									if (rr.Height > 0)
										g.DrawLine(pen, rr.X, rr.Top, rr.X, rr.Bottom);
									else if (rr.Width > 0)
										g.DrawLine(pen, rr.Left, rr.Y, rr.Right, rr.Y);
								}
							}
						}
					
					}
				}
			}
			if (is3d)
			{
				bCache.polyList.Reverse();
			}
			pen.Dispose();
			wb.Dispose();
			matrix.Dispose();
		
			g.Clip = oldClip;
		}
	}
}
