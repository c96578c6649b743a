/*
 * Maps chart data values to pixel coordinates and back for X-Y, high/low and bar chart groups, and
 * finds the data point nearest a pixel. Each axis uses screen = value * scale + translation, where
 * the value is the base-10 log on a logarithmic axis, and an inverted chart swaps the two screen
 * axes. setScaling must run before any conversion: it stores the transform and reloads the axis
 * ranges that every range test reads. xyCache handles plain, stacked (m_stacks), bubble and
 * 3D-offset points; hiLoCache treats each point as a span between two values; barCache reads
 * rectangles held in barList.
 */
using System;
using System.Drawing;



namespace C1.Win.C1Chart
{
	/*--------------------------------------------------------------------------------*/
	// XYCache - used for X-Y chart types for which the x-coordinate is divisible.
	//
	internal class xyCache : noCache
	{
		/// <summary>
		/// Polygons used by the 3D methods and by barCache's nearest-point search; when null, the
		/// 3D methods report no polygons.
		/// </summary>
		internal IndexedPolyList polyList;
		/// <summary>
		/// When true, setScaling swapped the scales, so m_xscale and m_xtrans act on the screen x
		/// axis, which then holds data y values.
		/// </summary>
		protected bool m_inverted;
		/// <summary>
		/// Copied from the axes in setPlotRanges; the log flags make conversions work in log10
		/// space.
		/// </summary>
		protected bool m_xlog, m_ylog, m_yrev;
		/// <summary>
		/// Screen-axis scales. For example, m_xscale 2 and m_xtrans 10 map data x 5 to pixel 20.
		/// </summary>
		protected double m_xscale = 1.0, m_yscale = 1.0;
		protected double m_xtrans, m_ytrans;
		/// <summary>
		/// Ranges start as NaN, and every comparison with NaN is false, so inPlotRange rejects all
		/// points until setPlotRanges has run.
		/// </summary>
		double m_xmin = Double.NaN, m_xmax = Double.NaN;
		double m_ymin = Double.NaN, m_ymax = Double.NaN;
		/// <summary>
		/// Bubble diameters in pixels, indexed by series and then by point; null keeps the base
		/// rectangle size.
		/// </summary>
		int[][] m_bubbleSizes = null;
		/*--------------------------------------------------------------------------------*/
		// Lifecycle

		internal xyCache(ChartPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
		}

		/// <summary>
		/// Parameters are given per data axis, but the fields are stored per screen axis. When
		/// inverted, the data-y scale drives screen x, because getCoordFromDataCoord swaps the
		/// values before scaling.
		/// </summary>
		internal void setScaling(bool inverted, double xscale, double yscale, 
														double xtrans, double ytrans)
		{
			m_inverted = inverted;
			if (inverted)
			{
				m_xscale = yscale;
				m_yscale = xscale;
				m_xtrans = ytrans;
				m_ytrans = xtrans;
			}
			else
			{
				m_xscale = xscale;
				m_yscale = yscale;
				m_xtrans = xtrans;
				m_ytrans = ytrans;
			}

			// Ranges are reloaded on every scaling change so hit tests use the current axis
			// limits.
			setPlotRanges();
		}

		internal void setBubbleSizes(int[][] bubSizes)
		{
			m_bubbleSizes = bubSizes;
		}
		/*--------------------------------------------------------------------------------*/

		/*--------------------------------------------------------------------------------*/
		// Auxiliary routines

		internal void setPlotRanges()
		{
			// Ranges are kept in raw data units, not log units; inPlotRangeLog converts log values
			// back before comparing.
			ChartArea ca = m_plotarea._chartarea;
			m_xmin = ca.AxisX.Min; m_xmax = ca.AxisX.Max;
			m_xlog = ca.AxisX.IsLogarithmic;
			// The group equal to ChartGroups.Group1 takes its y range, log flag and reversal from
			// AxisY2; every other group uses AxisY.
			if (_data._group.Equals(_data._chart.ChartGroups.Group1))
			{
				m_ymin = ca.AxisY2.Min; m_ymax = ca.AxisY2.Max;
				m_ylog = ca.AxisY2.IsLogarithmic; m_yrev = ca.AxisY2.Reversed;
			}
			else
			{
				m_ymin = ca.AxisY.Min; m_ymax = ca.AxisY.Max;
				m_ylog = ca.AxisY.IsLogarithmic; m_yrev = ca.AxisY.Reversed;
			}
		}

		internal bool inPlotRange(double x, double y)
		{
			// Bounds are inclusive, and a NaN in either a value or a bound makes the test fail.
			return x >= m_xmin && x <= m_xmax && y >= m_ymin && y <= m_ymax;
		}

		/// <summary>
		/// Stacked values are held in log10 space on log axes, so they are raised back to raw units
		/// first; for example, 2 on a log x axis becomes 100.
		/// </summary>
		bool inPlotRangeLog(double x, double y)
		{
			if (m_xlog) x = System.Math.Pow(10, x);
			if (m_ylog) y = System.Math.Pow(10, y);
			return inPlotRange(x, y);
		}
		/// <summary>
		/// Range test for a span from y to y1: x must be in range, and the span must reach into the
		/// y range. With min 0 and max 10, y 12 and y1 5 pass, y -3 and y1 4 pass, and y 12 and y1
		/// 15 fail.
		/// </summary>
		internal bool inPlotRange(double x, double y, double y1)
		{
			bool rc = false;
			if (x >= m_xmin && x <= m_xmax )
			{
				if (y >= m_ymin) rc = y <= m_ymax || y1 <= m_ymax;
				else rc = y1 >= m_ymin;
			}
			return rc;
		}

		/*--------------------------------------------------------------------------------*/

		/*--------------------------------------------------------------------------------*/
		// getCoordFromDataCoord

		public override Point getCoordFromDataCoord(double x, double y)
		{
			// A non-positive value on a log axis has no position, so Point.Empty is returned.
			if (m_xlog)
			{
				if (x > 0) x = Math.Log10(x);
				else return Point.Empty;
			}
			if (m_ylog)
			{
				if (y > 0) y = Math.Log10(y);
				else return Point.Empty;
			}
			double temp;
			// Swapping here puts data y on screen x, matching the screen-axis order of the stored
			// scales.
			if (m_inverted) { temp = x; x = y; y = temp; }
			x = x * m_xscale + m_xtrans;
			y = y * m_yscale + m_ytrans;
			PointD p = new PointD(x, y);
			return p.ToPoint();
		}
		/*--------------------------------------------------------------------------------*/

		/*--------------------------------------------------------------------------------*/
		// getDataCoordFromCoord

		public override PointD getDataCoordFromCoord(int x, int y)
		{
			// Inverts the linear mapping per screen axis. The log flags belong to data axes, so
			// when inverted the data-x log is undone on wy, which holds data x.
			double wx = (x - m_xtrans) / m_xscale;
			double wy = (y - m_ytrans) / m_yscale;
			if (m_xlog) { if (m_inverted) wy = Math.Pow(10, wy); else wx = Math.Pow(10, wx); }
			if (m_ylog) { if (m_inverted) wx = Math.Pow(10, wx); else wy = Math.Pow(10, wy); }
			PointD result;
			// Swaps back so the result is in data order (x, y).
			if (m_inverted) result = new PointD(wy, wx);
			else result = new PointD(wx, wy);
			return result;
		}
		/*--------------------------------------------------------------------------------*/

		/*--------------------------------------------------------------------------------*/
		// getChartDataPointPosition

		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			PointD p = getChartDataPoint(seriesIndex, pointIndex);
			// Non-stacked points outside the axis ranges get no position; stacked points skip this
			// test because their plotted height is the stack top, not the raw y.
			if (!isPoint(p)) return nopoint;
			if (!m_group.m_stacked && !inPlotRange(p.X, p.Y)) return nopoint;
			// Replaces y with the stack top for this series at this x. The match compares x
			// exactly, after taking log10 on a log x axis, because stack entries are stored in log
			// space.
			if (m_stacks != null)
			{
				double x = m_xlog ? Math.Log10(p.X) : p.X;
				int i, n = m_stacks.Count;
				for (i = 0; i < n; ++i)
				{
					stackedPoint sp = m_stacks[i];
					if (sp.s == seriesIndex && sp.X == x)
					{
						p.Y = m_ylog ? Math.Pow(10, sp.Y) : sp.Y;
						break;
					}
				}
				// Reaching i == n means the loop found no matching stack entry.
				if (i == n) return nopoint;
			}
			Point rc = getCoordFromDataCoord(p.X, p.Y);
			// In 3D, a 3D-plot group is pushed back by its depth n, counted from the last 3D
			// position; with 3 groups, position 0 gives n = 2. Other groups that are not first in
			// drawing order get a single DeltaX/DeltaY shift.
			if (m_plotarea.m_view3d.Is3D)
			{
				if (m_group.Is3DPlot)
				{
					int n = m_plotarea.m_view3d.Num3DGroups - 
						m_plotarea.Get3DPos(m_group) - 1;
					float offsetFactor = 0;
					// For XYPlot and Area, series are spread within one depth slot. With 4 visible
					// series and 1 visible series before this one, the factor is 0.25 when stacked
					// and 1 - 2/4 = 0.5 otherwise.
					if (m_group.ChartType == Chart2DTypeEnum.XYPlot
						|| m_group.ChartType == Chart2DTypeEnum.Area)
					{
						int numVisibleSeries = 0, thisVisibleSeries = 0;
						for (int i = 0; i < this._seriesList.Count; ++i)
						{
							// Only series not set to Exclude count toward the spacing.
							if (getChartSeries(i).Display != SeriesDisplayEnum.Exclude)
							{
								if (i < seriesIndex) ++thisVisibleSeries;
								++numVisibleSeries;
							}
						}
						if (numVisibleSeries != 0)
						{
							if (m_group.Stacked)
							{
								offsetFactor = ((float)thisVisibleSeries) / numVisibleSeries;
							}
							else offsetFactor = 1.0F - (((float)thisVisibleSeries + 1) / (float)numVisibleSeries);
						}
					}
					float dx = m_plotarea.m_view3d.DeltaXG * (n + offsetFactor);
					float dy = m_plotarea.m_view3d.DeltaYG * (n + offsetFactor);
					rc.X = (int)(rc.X + dx);
					rc.Y = (int)(rc.Y + dy);
				}
				else if (m_group._chart.ChartGroups.ChartGroupsCollection._getDrawingOrder(m_group) != 0)
				{
					rc.X = (int)(rc.X + m_plotarea.m_view3d.DeltaX);
					rc.Y = (int)(rc.Y + m_plotarea.m_view3d.DeltaY);
				}
			}
			return rc;
		}
		/*--------------------------------------------------------------------------------*/
		/*--------------------------------------------------------------------------------*/
		// getRectFromDataIndex

		public override Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			// Starts from the base rectangle and, for bubble plots, shrinks it to the bubble's
			// size around the same center. For example, a 20x20 rectangle at (100,100) with size
			// 10 becomes (105,105,10,10), then is clipped to the plot rectangle.
			Rectangle r = base.getRectFromDataIndex(seriesIndex, pointIndex);
			if (m_bubbleSizes != null && !r.IsEmpty)
			{
				// An index outside the size arrays throws before any field of r changes, and the
				// catch then returns the base rectangle.
				try
				{
					int[] szArr = m_bubbleSizes[seriesIndex];
					if (szArr != null)
					{
						int sz = 0;
						if (m_bubbleSizes[seriesIndex] != null)
							sz = szArr[pointIndex];
						// A size of zero or less keeps the base rectangle size.
						if (sz > 0)		// Adust for varying size bubble plot
						{
							r.X += (r.Width - sz) / 2;
							r.Y += (r.Height - sz) / 2;
							r.Width = sz;
							r.Height = sz;
							r.Intersect(m_plotarea._rect);
						}
					}
				}
				catch {}
			}
			return r;
		}
  /*--------------------------------------------------------------------------------*/
		
		/*--------------------------------------------------------------------------------*/
		// getUnitRadialOffsets

		public override PointD getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			ChartPlot plotarea = m_plotarea;
			// Passes the point's pixel position and the plot area's center to getUnitOffsets; a
			// point without a position gives nopointd.
			PointD p = getChartDataPointPositionD(seriesIndex, pointIndex);
			if (!isPoint(p)) return nopointd;
			PointD c = new PointD((plotarea._left + plotarea._right) / 2,
				(plotarea._top + plotarea._bottom) / 2);
			p = getUnitOffsets(p.X, p.Y, c.X, c.Y);
			return p;
		}
		/*--------------------------------------------------------------------------------*/

		/*--------------------------------------------------------------------------------*/
		// getUnitOrthogonalOffsets

		public override PointD getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			// Gives a unit vector perpendicular to the chord between the nearest valid neighbours
			// of the point, turned toward the side where the point lies relative to that chord.
			PointD p = getChartDataPointPositionD(seriesIndex, pointIndex);
			if (!isPoint(p)) return nopointd;
			PointD p0 = nopointd;
			// Walks backward from pointIndex-1 down to index 0 until a point with a position is
			// found.
			for (int j = pointIndex; j > 0 && !isPoint(p0); )
				p0 = getChartDataPointPositionD(seriesIndex, --j);
			PointD p2 = nopointd;
			// Walks forward up to the series' last index until a point with a position is found.
			for (int j = pointIndex, n = getChartSeries(seriesIndex).PointData.Length - 1;
				j < n && !isPoint(p2); )
				p2 = getChartDataPointPositionD(seriesIndex, ++j);
			// With neither neighbour found, both are nopointd and equal, so there is no direction;
			// a missing neighbour on one side is replaced by the point itself.
			if (p0.Equals(p2)) return nopointd;
			if (!isPoint(p0)) p0 = p;
			else if (!isPoint(p2)) p2 = p;
			// p2 becomes the chord vector from p0, and its angle a is compared with the angle from
			// p0 to p to choose a rotation of +90 or -90 degrees.
			p2.X -= p0.X; p2.Y -= p0.Y;
			double a = Math.Atan2(p2.Y, p2.X);
			double adelta = Math.Atan2(p.Y - p0.Y, p.X - p0.X);
			if (adelta >= a) a += 0.5 * Math.PI;
			else a -= 0.5 * Math.PI;
			p.X = Math.Cos(a);
			p.Y = Math.Sin(a);
			return p;
		}
		/*--------------------------------------------------------------------------------*/
		
		/*--------------------------------------------------------------------------------*/
		// getNearestStackedDataPoint

		public virtual bool getNearestStackedDataPoint(int x, int y,
			CoordinateFocusEnum focus,
			out int seriesIndex, out int pointIndex, out int distance)
		{
			// Searches the stack tops in m_stacks, so m_stacks must be non-null;
			// getNearestDataPoint calls it only in that case.
			bool rc = false;
			seriesIndex = pointIndex = distance = -1;
			// First, find the nearest series of stackedPoints
			PointD p = getDataCoordFromCoord(x, y);
			PointD dp = nopointd;
			double mindist = double.MaxValue;
			double tempdist = 0;
			int minIndex = -1;
			int nSP = m_stacks.Count;
			stackedPoint sp = null;
			for (int i = 0; i < nSP; ++i)
			{
				sp = m_stacks[i];
				// Stack entries outside the axis ranges are never candidates.
				if (inPlotRangeLog(sp.X, sp.Y))
				{
					switch (focus)
					{
						// For the X and Y focus, differences are multiplied by the screen scales
						// to give a squared pixel distance. When inverted, data y pairs with
						// m_xscale.
						case CoordinateFocusEnum.XandYCoord:
							// If inverted, x-values are y-coordinates and vice versa
							if (m_inverted)
							{
								if (m_xlog)
									dp.X = (sp.Y - Math.Log10(p.Y)) * m_xscale;
								else
									dp.X = (sp.Y - p.Y) * m_xscale;
								if (m_ylog)
									dp.Y = (sp.X - Math.Log10(p.X)) * m_yscale;
								else
									dp.Y = (sp.X - p.X) * m_yscale;
							}
							else
							{
								if (m_xlog)
									dp.X = (sp.X - Math.Log10(p.X)) * m_xscale;
								else
									dp.X = (sp.X - p.X) * m_xscale;
								if (m_ylog)
									dp.Y = (sp.Y - Math.Log10(p.Y)) * m_yscale;
								else
									dp.Y = (sp.Y - p.Y) * m_yscale;
							}
							tempdist = dp.X * dp.X + dp.Y * dp.Y;
							break;
						case CoordinateFocusEnum.XCoord:
							if (m_xlog)
								tempdist = Math.Abs(sp.X - Math.Log10(p.X));
							else
								tempdist = Math.Abs(sp.X - p.X);
							break;
						case CoordinateFocusEnum.YCoord:
							if (m_ylog)
								tempdist = Math.Abs(sp.Y - Math.Log10(p.Y));
							else
								tempdist = Math.Abs(sp.Y - p.Y);
							break;
					}
					// The strict comparison keeps the first entry when distances tie.
					if (tempdist < mindist)
					{
						minIndex = i; mindist = tempdist; rc = true;
					}
				}
			}
			if (rc)
			{
				switch (focus)
				{
					case CoordinateFocusEnum.XandYCoord:
						// The square root is taken once, on the best squared distance. The
						// single-axis distances are in data units and are scaled to pixels by the
						// scale of the screen axis that holds that data axis.
						mindist = Math.Sqrt(mindist);
						break;
					case CoordinateFocusEnum.XCoord:
						if (m_inverted) mindist = Math.Abs(m_yscale * mindist);
						else mindist = Math.Abs(m_xscale * mindist);
						break;
					case CoordinateFocusEnum.YCoord:
						if (m_inverted) mindist = Math.Abs(m_xscale * mindist);
						else mindist = Math.Abs(m_yscale * mindist);
						break;
				}
				distance = (int)Math.Round(mindist);
			}
			// Maps the winning stack entry back to a point index: the first point in its series
			// whose x (log10 on a log x axis) equals the entry's x. If no point matches,
			// pointIndex stays -1 while the method still returns true.
			if (minIndex >= 0 && minIndex < m_stacks.Count)
			{
				sp = m_stacks[minIndex];
				seriesIndex = sp.s;
				ChartDataSeries cds = _seriesList[seriesIndex];
				PointD[] pArr = cds.PointData.CopyDataOutPD();
				int nDP = pArr.Length;
				for (minIndex = 0; minIndex < nDP; ++minIndex)
				{
					// The points here are at the top of the stack.
					// The point values can be either the X or Y value of the PointD
					if ((m_xlog ? Math.Log10(pArr[minIndex].X) : pArr[minIndex].X) == sp.X && inPlotRangeLog(sp.X, sp.Y))
					{	// Data here are not transformed -- could be log()
						pointIndex = minIndex; break;
					}
				}
			}
			return rc;
		}
		/*--------------------------------------------------------------------------------*/
		
		/*--------------------------------------------------------------------------------*/
		// getNearestDataPoint

		public override bool getNearestDataPoint(int x, int y,
			CoordinateFocusEnum focus,
			out int seriesIndex, out int pointIndex, out int distance)
		{
			// Stacked groups are measured against stack tops rather than raw points.
			if (m_stacks != null)
				return getNearestStackedDataPoint(x, y, focus, out seriesIndex, out pointIndex, out distance);

			bool rc = false;
			seriesIndex = pointIndex = distance = -1;
			int nSeries = _seriesList.Count;
			PointD p = getDataCoordFromCoord(x, y);
			PointD dp = nopointd;
			double mindist = double.MaxValue;
			double tempdist = 0;
			for (int i = 0; i < nSeries; ++i)
			{
				ChartDataSeries cds = _seriesList[i];
				if (isDisplayedSeries(cds))
				{
					PointD[] pArr = cds.PointData.CopyDataOutPD();
					int nDP = pArr.Length;
					for (int j = 0; j < nDP; ++j)
					{
						PointD point = pArr[j];
						// Points with a hole in x or y are skipped.
						if (!cds.IsHole(point.X) && !cds.IsHole(point.Y))
						{
							if (inPlotRange(point.X, point.Y))
							{
								switch (focus)
								{
									// On log axes, log10(point / p) equals the difference in
									// decades, so 100 against 10 gives 1 times the scale. A
									// negative ratio gives NaN, which never passes the < test
									// below.
									case CoordinateFocusEnum.XandYCoord:
										// If inverted, x-values are y-coordinates and vice versa
										// For log axes, use proportion from data coord
										// For arith, use distance from data coord
										if (m_inverted)
										{
											if (m_xlog)
												dp.X = System.Math.Log10(point.Y / p.Y) * m_xscale;
											else
												dp.X = (point.Y - p.Y) * m_xscale;
											if (m_ylog)
												dp.Y = System.Math.Log10(point.X / p.X) * m_yscale;
											else
												dp.Y = (point.X - p.X) * m_yscale;
										}
										else
										{
											if (m_xlog)
												dp.X = System.Math.Log10(point.X / p.X) * m_xscale;
											else
												dp.X = (point.X - p.X) * m_xscale;
											if (m_ylog)
												dp.Y = System.Math.Log10(point.Y / p.Y) * m_yscale;
											else
												dp.Y = (point.Y - p.Y) * m_yscale;
										}
										tempdist = dp.X * dp.X + dp.Y * dp.Y;
										break;
									case CoordinateFocusEnum.XCoord:
										if (m_xlog)
											tempdist = System.Math.Abs(System.Math.Log10(point.X / p.X));
										else
											tempdist = System.Math.Abs(point.X - p.X);
										break;
									case CoordinateFocusEnum.YCoord:
										if (m_ylog)
											tempdist = System.Math.Abs(System.Math.Log10(point.Y / p.Y));
										else
											tempdist = System.Math.Abs(point.Y - p.Y);
										break;
								}
								if (tempdist < mindist)
								{
									seriesIndex = i; pointIndex = j;
									mindist = tempdist; rc = true;
								}
							}
						}
					}
				}
			}
			// Converts the best distance to pixels, the same way as in the stacked search.
			if (rc)
			{
				switch (focus)
				{
					case CoordinateFocusEnum.XandYCoord:
						mindist = Math.Sqrt(mindist);
						break;
					case CoordinateFocusEnum.XCoord:
						if (m_inverted) mindist = Math.Abs(m_yscale * mindist);
						else mindist = Math.Abs(m_xscale * mindist);
						break;
					case CoordinateFocusEnum.YCoord:
						if (m_inverted) mindist = Math.Abs(m_xscale * mindist);
						else mindist = Math.Abs(m_yscale * mindist);
						break;
				}
				distance = (int)Math.Round(mindist);
			}
			return rc;
		}
		/*--------------------------------------------------------------------------------*/

		protected PointD adjust3D(PointD p)
		{
			// Shifts a pixel position back by the group's 3D depth n, with y subtracted; groups
			// that are not 3D plots are returned unchanged.
			if (m_group.Is3DPlot)
			{
				int n = m_plotarea.m_view3d.Num3DGroups - 
					m_plotarea.Get3DPos(m_group) - 1;
				float dx = m_plotarea.m_view3d.DeltaXG * n;
				float dy = m_plotarea.m_view3d.DeltaYG * n;
				p.X += dx; p.Y -= dy;
			}
			return p;
		}
	
		/*--------------------------------------------------------------------------------*/
		// 3D Interface

		public override int get3DPolyCount()
		{
			if (polyList != null) return polyList.Count;
			else return 0;
		}
		
		public override Point get3DPolyDataIndex(int i)
		{
			// Does not check the range of i, so the caller must pass an index below
			// get3DPolyCount.
			if (polyList != null)
				return polyList[i].GetIndex();
			else return Point.Empty;
		}

		public override PointF[] get3DPoly(int i)
		{
			// An index out of range returns null instead of throwing.
			if (polyList != null && i >= 0 && i < polyList.Count)
				return polyList[i].GetPointsOfPoly();
			else return null;
		}
	}
	
	/*--------------------------------------------------------------------------------*/
	// HiLoCache - Used for high/low, high/low/open/close and high/low/close charts
	//
	internal class hiLoCache : xyCache
	{
		/*--------------------------------------------------------------------------------*/
		// Lifecycle

		internal hiLoCache(ChartPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
		}
		/*--------------------------------------------------------------------------------*/
		
		/*--------------------------------------------------------------------------------*/
		// HLOC getChartDataPoint

		public override PointD getChartDataPoint(int seriesIndex, int pointIndex)
		{
			PointD rc = nopointd;
			if (seriesIndex < 0 || seriesIndex >= _seriesList.Count) return rc;
			ChartDataSeries cds = getChartSeries(seriesIndex);
			if (isDisplayedSeries(cds))
			{
				// Reads the extended values with x first and the two span ends next; a hole in any
				// of the three gives nopointd.
				double[] pt = cds.getExtendedPointData(pointIndex);
				if (!cds.IsHole(pt[0]) && !cds.IsHole(pt[1]) && !cds.IsHole(pt[2]))
				{
					rc.X = pt[0];
					// The point's y is the middle of the span; a high of 10 and a low of 4 give 7.
					rc.Y = 0.5 * (pt[1] + pt[2]);
				}
			}
			return rc;
		}
		/*--------------------------------------------------------------------------------*/

		/*--------------------------------------------------------------------------------*/
		// HLOC getRectFromDataIndex

		public override Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			Rectangle rc = Rectangle.Empty;
			if (seriesIndex < 0 || seriesIndex >= _seriesList.Count) return rc;
			ChartDataSeries cds = getChartSeries(seriesIndex);
			if (isDisplayedSeries(cds))
			{
				double[] pt = cds.getExtendedPointData(pointIndex);
				if (!cds.IsHole(pt[0]) && !cds.IsHole(pt[1]) && !cds.IsHole(pt[2]))
				{
					// More than three values means open and close are present. HiLoOpenClose
					// widens the bar by a symbol size on each side; for example, thickness 1 and
					// symbol 5 give 11. Other types use the symbol size alone.
					int orderOfPoint = pt.Length;
					int barWidth = cds.LineStyle.m_thickness;
					if (orderOfPoint > 3)
					{
						if (this.m_group.ChartType.Equals(Chart2DTypeEnum.HiLoOpenClose))
						{
							barWidth += 2 * cds.SymbolStyle.Size;
						}
						else
						{
							barWidth = cds.SymbolStyle.Size;
						}
					}
					double cx, cy, h, w;

					// The span's length goes along the screen axis that holds data y, and barWidth
					// goes across it; the rectangle is centered at (cx, cy).
					if (m_inverted)
					{
						h = barWidth;
						w = Math.Round(Math.Abs((pt[1] - pt[2]) * m_xscale));
						cy = pt[0] * m_yscale + m_ytrans;
						cx = 0.5 * (pt[1] + pt[2]) * m_xscale + m_xtrans;
					}
					else
					{
						h = Math.Round(Math.Abs((pt[1] - pt[2]) * m_yscale));
						w = barWidth;
						cx = pt[0] * m_xscale + m_xtrans;
						cy = 0.5 * (pt[1] + pt[2]) * m_yscale + m_ytrans;
					}
					rc = new Rectangle(asInt(cx - w / 2), asInt(cy - h / 2), asInt(w), asInt(h));
				}
			}
			return rc;
		}
		/*--------------------------------------------------------------------------------*/

		
		/*--------------------------------------------------------------------------------*/
		// HLOC getNearestDataPoint

		public override bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus,
			out int seriesIndex, out int pointIndex, out int distance)
		{
			// Finds the span closest to the pixel. The X and Y focus uses the pixel distance from
			// the pixel to the span's segment; the single-axis foci use data-unit differences that
			// are scaled to pixels at the end.
			bool rc = false;
			seriesIndex = pointIndex = distance = -1;
			PointD p = getDataCoordFromCoord(x, y);
			double mindist = double.MaxValue;
			double tempdist = 0.0;
			double temp, ytemp;
			int nSeries = _seriesList.Count;
			for (int i = 0; i < nSeries; ++i)
			{
				ChartDataSeries cds = _seriesList[i];
				if (isDisplayedSeries(cds))
				{
					// Point count comes from m_cpdata rather than from PointData.
					int nDP = cds.m_cpdata.Count;
					for (int j = 0; j < nDP; ++j)
					{
						double[] hlpoint = cds.getExtendedPointData(j);
						if (!cds.IsHole(hlpoint[0]) && !cds.IsHole(hlpoint[1]) && !cds.IsHole(hlpoint[2]))
						{
							// Uses the span range test, so a span that reaches into the y range
							// counts even when one end lies outside it.
							if (inPlotRange(hlpoint[0], hlpoint[1], hlpoint[2]))
							{
								switch (focus)
								{
									case CoordinateFocusEnum.XandYCoord:
										// If inverted, x-values are y-coordinates and vice versa
										if (m_inverted)
										{
											// Converts the three values to pixels in place on this
											// array; when inverted, x goes to screen y and the
											// span lies along screen x.
											hlpoint[0] = hlpoint[0] * m_yscale + m_ytrans;
											hlpoint[1] = hlpoint[1] * m_xscale + m_xtrans;
											hlpoint[2] = hlpoint[2] * m_xscale + m_xtrans;
											tempdist = minDistanceToSegment(hlpoint[1], hlpoint[0],
												hlpoint[2], hlpoint[0], x, y);
										}
										else
										{
											hlpoint[0] = hlpoint[0] * m_xscale + m_xtrans;
											hlpoint[1] = hlpoint[1] * m_yscale + m_ytrans;
											hlpoint[2] = hlpoint[2] * m_yscale + m_ytrans;
											tempdist = minDistanceToSegment(hlpoint[0], hlpoint[1],
												hlpoint[0], hlpoint[2], x, y);
										}
										break;
									case CoordinateFocusEnum.XCoord:
										tempdist = Math.Abs(hlpoint[0] - p.X);
										break;
									case CoordinateFocusEnum.YCoord:
										// The distance is zero when p.Y lies between the two ends
										// in either order; otherwise it is the distance to the
										// nearer end.
										if ((hlpoint[2] <= p.Y && p.Y <= hlpoint[1]) || 
											(hlpoint[1] <= p.Y && p.Y <= hlpoint[2]))
										{
											tempdist = 0;
										}
										else
										{
											temp = Math.Abs(hlpoint[1] - p.Y);
											ytemp = Math.Abs(hlpoint[2] - p.Y);
											if (temp < ytemp)
												tempdist = temp;
											else
												tempdist = ytemp;
										}
										break;
								}
								if (tempdist < mindist)
								{
									seriesIndex = i;
									pointIndex = j;
									mindist = tempdist;
									rc = true;
								}
							}
						}
					}
				}
			}
			if (rc)
			{
				switch (focus)
				{
					case CoordinateFocusEnum.XCoord:
						if (m_inverted)
							mindist = Math.Abs(m_yscale * mindist);
						else
							mindist = Math.Abs(m_xscale * mindist);
						break;
					case CoordinateFocusEnum.YCoord:
						if (m_inverted)
							mindist = Math.Abs(m_xscale * mindist);
						else
							mindist = Math.Abs(m_yscale * mindist);
						break;
					// minDistanceToSegment already worked in pixels, so this result needs no
					// scaling.
					case CoordinateFocusEnum.XandYCoord:
						break;
				}
				distance = (int)Math.Round(mindist);
			}
			return rc;
		}
		/*--------------------------------------------------------------------------------*/
	}
	
	/*--------------------------------------------------------------------------------*/
	// barCache -- for bar, column and floating bar charts
	//
	internal class barCache : xyCache
	{
		/// <summary>
		/// Bar rectangles and stack values for each x and series; it must be non-null when
		/// rectangles are requested, because getSpecWithValue is called on it without a check.
		/// </summary>
		internal barPointList barList;

		/*--------------------------------------------------------------------------------*/
		// Lifecycle

		internal barCache(ChartPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
		}
		/*--------------------------------------------------------------------------------*/
		bool _yReversed { get { return m_yrev; } }
		
		// getChartDataPointPosition
		
		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			// Anchors the point on its bar. Upright bars use the top-center, or the bottom-center
			// when y is reversed; for example, rect (10,20,8,30) gives (14,20). Inverted bars use
			// the middle of the right edge, or of the left edge when reversed.
			Point pos = nopoint;
			Rectangle rect = getRectFromDataIndex(seriesIndex, pointIndex);
			if (!rect.IsEmpty)
			{
				pos = rect.Location;
				if (m_inverted)
				{
					pos.Y += (rect.Height + 1) / 2;
					if (!_yReversed) pos.X += rect.Width;
				}
				else
				{
					pos.X += (rect.Width + 1) / 2;
					if (_yReversed) pos.Y += rect.Height;
				}
				// For stacked bars, the range test uses the stacked value pspec.yval instead of
				// the raw y; an x with no spec gives no position.
				if (m_group.m_stacked)
				{
					PointD dp = base.getChartDataPoint(seriesIndex, pointIndex);
					if (!isPoint(dp)) return nopoint;
					barPointList.xSpec spec = barList.getSpecWithValue(dp.X);
					if (spec != null)
					{
						barPointList.pSpec pspec = spec.getSeriesPSpec(seriesIndex);
						if (pspec != null)
						{
							dp.Y = pspec.yval;
						}
						if (!inPlotRange(dp.X, dp.Y)) pos = nopoint;
					}
					else pos = nopoint;
				}
				else
				{
					PointD dp = getChartDataPoint(seriesIndex, pointIndex);
					if (!PointD.isPoint(dp) || !inPlotRange(dp.X, dp.Y))
						pos = nopoint;
				}
			}
			return pos;
		}
		
		// getRectFromDataIndex
		
		public override Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			Rectangle rc = Rectangle.Empty;
			PointD p = base.getChartDataPoint(seriesIndex, pointIndex);
			if (!isPoint(p)) return rc;
			// Stacked bars skip the raw range check, because the stack value decides visibility.
			if (!m_group.m_stacked && !inPlotRange(p.X, p.Y)) return rc;
			if (!isPoint(p)) return rc;
			// The rectangle is the one held for this x and series; Empty is returned when either
			// lookup fails.
			barPointList.xSpec spec = barList.getSpecWithValue(p.X);
			if (spec != null)
			{
				barPointList.pSpec pspec = spec.getSeriesPSpec(seriesIndex);
				if (pspec != null)
					rc = pspec.crect;
			}
			return rc;
		}
		
		// distanceToPoint - Compute minimum distance from a coordinate (x, y) to a point
		// located at pointIndex of the series located at seriesIndex
		
		double distanceToPoint(int x, int y, CoordinateFocusEnum focus,
			int seriesIndex, int pointIndex)
		{
			// A point without a rectangle gets double.MaxValue, so it can never be chosen as
			// nearest.
			double dd = double.MaxValue;
			Rectangle rect = getRectFromDataIndex(seriesIndex, pointIndex);
			if (rect.IsEmpty) return dd;
			double dx = 0, dy = 0;
			switch (focus)
			{
				case CoordinateFocusEnum.XandYCoord:
					// Determine shortest distance to rectangle; points inside the rectangle
					// are assigned a distance of 0, which has the side effect that all points
					// in the same rectangle will have identical distances
					if (x < rect.Left)
					{
						dx = rect.Left - x;
						if (y < rect.Top)
						{
							dy = rect.Top - y;
							dd = System.Math.Sqrt(dx * dx + dy * dy);
						}
						else if (y > rect.Bottom)
						{
							dy = y - rect.Bottom;
							dd = System.Math.Sqrt(dx * dx + dy * dy);
						}
						else dd = dx;
					}
					else if (x > rect.Right)
					{
						dx = x - rect.Right;
						if (y < rect.Top)
						{
							dy = rect.Top - y;
							dd = System.Math.Sqrt(dx * dx + dy * dy);
						}
						else if (y > rect.Bottom)
						{
							dy = y - rect.Bottom;
							dd = System.Math.Sqrt(dx * dx + dy * dy);
						}
						else dd = dx;
					}
					else if (y < rect.Top)
					{
						dd = rect.Top - y;
					}
					else if (y > rect.Bottom)
					{
						dd = y - rect.Bottom;
					}
					else dd = 0;
					break;
				// Measures along the screen axis that holds data x (screen y when inverted): zero
				// inside the bar, otherwise the distance to the nearer edge. Left 10, right 20 and
				// x 25 give 5.
				case CoordinateFocusEnum.XCoord:
					if (m_inverted)
					{
						if (y >= rect.Top && y <= rect.Bottom)
						{
							dx = 0; dy = 0;
						}
						else
						{
							dx = System.Math.Abs(y - rect.Top);
							dy = System.Math.Abs(y - rect.Bottom);
						}
					}
					else
					{
						if (x >= rect.Left && x <= rect.Right)
						{
							dx = 0; dy = 0;
						}
						else
						{
							dx = System.Math.Abs(x - rect.Left);
							dy = System.Math.Abs(x - rect.Right);
						}
					}
					if (dx < dy) dd = dx;
					else dd = dy;
					break;
				case CoordinateFocusEnum.YCoord:
					if (m_inverted)
					{
						if (x >= rect.Left && x <= rect.Right)
						{
							dx = 0; dy = 0;
						}
						else
						{
							dx = System.Math.Abs(x - rect.Left);
							dy = System.Math.Abs(x - rect.Right);
						}
					}
					else
					{
						if (y >= rect.Top && y <= rect.Bottom)
						{
							dx = 0; dy = 0;
						}
						else
						{
							dx = System.Math.Abs(y - rect.Top);
							dy = System.Math.Abs(y - rect.Bottom);
						}
					}
					if (dx < dy) dd = dx;
					else dd = dy;
					break;
			}
			return dd;
		}
		
		// getNearestDataPoint
		
		public override bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus,
			out int seriesIndex, out int pointIndex, out int distance)
		{
			// Distances come from distanceToPoint and are already in pixels, so no final scaling
			// is applied.
			bool rc = false;
			seriesIndex = pointIndex = distance = -1;
			double mindist = double.MaxValue;
			double tempdist = 0.0;
			int nSeries = _seriesList.Count;
			for (int i = 0; i < nSeries; ++i)
			{
				ChartDataSeries cds = _seriesList[i];
				PointD[] pArr = cds.PointData.CopyDataOutPD();
				int nDP = pArr.Length;
				for (int j = 0; j < nDP; ++j)
				{
					PointD point = pArr[j];
					if (!cds.IsHole(point.X) && !cds.IsHole(point.Y))
					{
						tempdist = distanceToPoint(x, y, focus, i, j);
						if (tempdist < mindist)
						{
							seriesIndex = i; pointIndex = j;
							mindist = tempdist; rc = true;
						}
					}
				}
			}
			if (rc)
			{
				distance = (int)System.Math.Round((double)mindist);
			}
			// Unless an exact hit (distance 0) was found, the 3D polygons are searched with the
			// current best distance, and a polygon hit replaces the bar result.
			if (polyList != null && distance != 0)
			{
				int s, p, d;
				if (polyList.GetNearestDataPoint(x, y, mindist, out s, out p, out d))
				{
					seriesIndex = s; pointIndex = p; distance = d; rc = true;
				}
			}
			return rc;
		}
	}
}
