/*
 * Lays out and draws one chart area made of a plot area and X, Y and Y2 axes, each with its own
 * style built from the area's style. Draw first shrinks the area's inner rectangle for borders,
 * title text and margins. When any chart group uses axes, it runs two passes of at most five
 * iterations each. These place Y, then Y2 in what Y leaves, then X, cap oversized axes at 95% of
 * the space, and cut their room out of the plot rectangle. Afterwards it positions the plot,
 * applies 3D offsets and draws each axis under or over the plot contents according to OnTop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using C1.Util.Licensing;
using C1.Win.C1ChartBase;
using System.Drawing.Design;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Min and max ranges for the X, Y and Y2 axes; each min starts at double.MaxValue and each max
	/// at double.MinValue, so the first value folded in by a min/max comparison replaces both.
	/// </summary>
	internal class axisCache
    {
		internal double m_xMin, m_xMax;
		internal double m_yMin, m_yMax;
		internal double m_y2Min, m_y2Max;
		
		public axisCache()
		{
			m_xMin = double.MaxValue;
			m_xMax = double.MinValue;
			m_yMin = double.MaxValue;
			m_yMax = double.MinValue;
			m_y2Min = double.MaxValue;
			m_y2Max = double.MinValue;
		}
    }


	/// <summary>
	/// ChartArea holds the PlotArea and the X, Y and Y2 axes, and lays them out
	/// within its rectangle.
	/// </summary>
	internal class ChartArea : baseChartArea
	{
		internal axisCache m_axisCache;

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/ctor/*' />
		internal ChartArea(baseChartStyle c1Style, C1Chart ctrl) : base(c1Style, ctrl)
		{
			// The plot's style and plot object are built before the axes, and the axes collection
			// is created only after all three axes are assigned; each style is registered by name
			// through AddStyle.
			m_chartPlotStyle = new baseChartStyle(AddStyle("PlotArea"));  
			m_chartPlot = new ChartPlot(m_chartPlotStyle, this, ctrl);

			m_chartAxisStyleX = new baseChartStyle(AddStyle("AxisX"));  
			// Axis styles get a transparent background so the area drawn beneath shows through
			// behind the axes.
			m_chartAxisStyleX.BackColor = Color.Transparent;  

			m_chartAxisStyleY = new baseChartStyle(AddStyle("AxisY"));  
			m_chartAxisStyleY.BackColor = Color.Transparent; 
  
			m_chartAxisStyleY2 = new baseChartStyle(AddStyle("AxisY2"));  
			m_chartAxisStyleY2.BackColor = Color.Transparent;  
 
			m_chartAxisX = new ChartAxis(m_chartAxisStyleX, this, AxisIdEnum.X);
			m_chartAxisY = new ChartAxis(m_chartAxisStyleY, this, AxisIdEnum.Y);
			m_chartAxisY2 = new ChartAxis(m_chartAxisStyleY2, this, AxisIdEnum.Y2);
			
			m_chartAxes = new AxesCollection(this);
		}

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/setStyle/*' />
		internal override void setStyle(baseChartStyle c1Style)
		{
			// After the base call, each of the four child styles is re-based on the new style so
			// they keep inheriting from the area style.
			base.setStyle (c1Style);
			m_chartPlotStyle.replaceStyle(c1Style.utilStyle());
			m_chartAxisStyleX.replaceStyle(c1Style.utilStyle());
			m_chartAxisStyleY.replaceStyle(c1Style.utilStyle());
			m_chartAxisStyleY2.replaceStyle(c1Style.utilStyle());
		}

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/replaceContext/*' />
		internal override void replaceContext(baseChartStyle c1Style)
		{
			base.replaceContext(c1Style);
			m_chartPlot.replaceContext(c1Style);
			m_chartAxisX.replaceContext(c1Style);
			m_chartAxisY.replaceContext(c1Style);
			m_chartAxisY2.replaceContext(c1Style);
		}

		internal C1Chart _chart
		{ 
			get {return (C1Chart)m_owner;}
		}

		internal ChartPlot _plotarea
		{
			get{return m_chartPlot;}
		}

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/getScalingAndTranslation/*' />
		internal virtual RectangleD getScalingAndTranslation()
		{
			// Packs X scaling, Y scaling, X translation and Y translation, in that order, into the
			// RectangleD constructor; Y2 plays no part.
			return new RectangleD(m_chartAxisX.Scaling, m_chartAxisY.Scaling, m_chartAxisX.Translation, m_chartAxisY.Translation);
		}

		private ChartPlot m_chartPlot;
		
		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/PlotArea/*' />
		public virtual ChartPlot PlotArea
		{
			get {return m_chartPlot;}
			// Replacing the plot or an axis only swaps the reference and raises a change
			// notification.
			set {m_chartPlot = value; NotifyChanges();}
		}

		private baseChartStyle m_chartPlotStyle;
		private baseChartStyle m_chartAxisStyleX;
		private ChartAxis m_chartAxisX;
		
		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/AxisX/*' />
		public virtual ChartAxis AxisX
		{
			get {return m_chartAxisX;}
			set {m_chartAxisX = value; NotifyChanges();}
		}

		private baseChartStyle m_chartAxisStyleY;
		private ChartAxis m_chartAxisY;
		private baseChartStyle m_chartAxisStyleY2;
		private ChartAxis m_chartAxisY2;

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/AxisY/*' />
		public virtual ChartAxis AxisY
		{
			get {return m_chartAxisY;}
			set {m_chartAxisY = value; NotifyChanges();}
		}

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/AxisY2/*' />
		public virtual ChartAxis AxisY2
		{
			get {return m_chartAxisY2;}
			set {m_chartAxisY2 = value; NotifyChanges();}
		}

		private AxesCollection m_chartAxes;

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/Axes/*' />
		public virtual AxesCollection Axes
		{
			get {return m_chartAxes;}
		}

		private bool m_inverted;
		
		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/Inverted/*' />
		[
			DefaultValue(false)
		]
		public bool Inverted
		{
			get {return m_inverted;}
			set
			{
				// Acts only on a real change; when the area has a chart owner, the three axis
				// inversions are wrapped in one batch update.
				if (m_inverted != value)
				{
					m_inverted = value;
					if (_chart != null)
						_chart.StartBatchUpdate();
					m_chartAxisX.invert(m_inverted);
					m_chartAxisY.invert(m_inverted);
					m_chartAxisY2.invert(m_inverted);

					if (_chart != null)
						_chart.EndBatchUpdate();
				}
			}
		}

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/hasEastAxis/*' />
		internal bool hasEastAxis
		{
			get
			{
				// True when any of the three axes sits on that side; the West, North and South
				// properties below follow the same pattern.
				return
					(m_chartAxisX.Compass == CompassEnum.East) ||
					(m_chartAxisY.Compass == CompassEnum.East) ||
					(m_chartAxisY2.Compass == CompassEnum.East);
			}
		}

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/hasWestAxis/*' />
		internal bool hasWestAxis
		{
			get
			{
				return
					(m_chartAxisX.Compass == CompassEnum.West) || 
					(m_chartAxisY.Compass == CompassEnum.West) || 
					(m_chartAxisY2.Compass == CompassEnum.West);
			}
		}
		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/hasNorthAxis/*' />
		internal bool hasNorthAxis
		{
			get
			{
				return
					(m_chartAxisX.Compass == CompassEnum.North) ||
					(m_chartAxisY.Compass == CompassEnum.North) ||
					(m_chartAxisY2.Compass == CompassEnum.North);
			}
		}

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/hasSouthAxis/*' />
		internal bool hasSouthAxis
		{
			get
			{
				return
					(m_chartAxisX.Compass == CompassEnum.South) ||
					(m_chartAxisY.Compass == CompassEnum.South) ||
					(m_chartAxisY2.Compass == CompassEnum.South);
			}
		}

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/hasAxes/*' />
		internal bool hasAxes
		{
			get 
			{
				// True when any chart group is an axis type, but forced false when group 0 is Pie
				// and group 1 is Polar or Radar; groups 0 and 1 are indexed directly, so
				// ChartGroups must hold at least two entries.
				bool hasA = false;
				for (int i=0; i < _chart.ChartGroups.Count; i++)
				{
					if (_chart.ChartGroups[i].isAxisType)
					{
						hasA = true;
						break;
					}
				}

				if (_chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
				{
					if (_chart.ChartGroups[1].ChartType == Chart2DTypeEnum.Polar || _chart.ChartGroups[1].ChartType == Chart2DTypeEnum.Radar)
						hasA = false;
				}
				return hasA;
			}
		}
		private Rectangle adjustedRect(int x, int y, int w, int h)
		{
			// Always shifts X left by 1, then grows width by 2 (or height by 2 when inverted, with
			// Y unchanged): (10,20,100,50) gives (9,20,102,50), or (9,20,100,52) inverted.
			Rectangle r = new Rectangle(x-1, y, w, h); 
			if (m_inverted)
				r.Height += 2;
			else
				r.Width += 2;

			return r;
		}

		internal Rectangle adjustedRect(Rectangle rs)
		{
			return adjustedRect(rs.X, rs.Y, rs.Width, rs.Height);
		}
		private Rectangle inflatedXRect(Rectangle cr)
		{
			// Inflate adds 1 on both sides along the axis's direction, so (10,20,100,50) becomes
			// (9,20,102,50) when not inverted; an empty size is returned unchanged.
			if (!cr.Size.IsEmpty)
			{
				if (m_inverted)
					cr.Inflate(0,1);
				else
					cr.Inflate(1,0);
			}
			return cr;
		}

		private Rectangle inflatedYRect(Rectangle cr)
		{
			if (!cr.Size.IsEmpty)
			{
				if (m_inverted)
					cr.Inflate(1,0);
				else
					cr.Inflate(0,1);
			}
			return cr;
		}

		private void setAxisSizeDefault(ChartAxis axis, int test)
		{
			// Values below -1 become -1, which marks an axis thickness as not fixed. Only the
			// thickness is written: for a vertical axis with test 40 and m_size (30,200),
			// m_sizeDefault becomes (40,-1) and m_size (40,200).
			int tw = -1;
			int th = -1;
			int w = 0;
			int h = 0;
			if (test < -1)
				test = -1;
			if (axis.isVertical)
			{
				tw = test;
				w = test;
				h = axis.m_size.Height;
			}
			else
			{
				th = test;
				h = test;
				w = axis.m_size.Width;
			}
			axis.m_sizeDefault = new Size(tw, th);
			axis.m_size = new Size(w, h);
		}
		private int getAxisLimit(bool vertical, Rectangle r)
		{
			// Integer arithmetic truncates: a width of 317 gives 317*95/100 = 301.
			if (vertical)
				return r.Width * 95 / 100;
			else
				return r.Height * 95 / 100;
		}
		
		internal Rectangle m_extraMargins = Rectangle.Empty;
		private bool yAxesLimitCheck(Graphics g, Rectangle r)
		{
			// When both Y axes show, each is positioned in r and their widths summed; if the sum
			// exceeds the limit, both are scaled down in proportion and fixed as defaults. With
			// limit 95 and widths 80 and 40, the scale is 95/120, giving 63 and 31. The limit uses
			// the Y axis's orientation for both.
			bool resetNeeded = false;
			if (m_chartAxisY._isShowing && m_chartAxisY2._isShowing)
			{
				m_chartAxisY.AutoPosition(g, r);
				int awY1 = m_chartAxisY._awidth;
				m_chartAxisY2.AutoPosition(g, r);
				int awY2 = m_chartAxisY2._awidth;

				int limit = getAxisLimit(m_chartAxisY.isVertical, r);

				float awSum = awY1 + awY2;
				if (awSum > limit)
				{
					float awScale = limit / awSum;
					awY1 = (int)(awScale * awY1);
					awY2 = (int)(awScale * awY2);
					setAxisSizeDefault(m_chartAxisY, awY1);
					setAxisSizeDefault(m_chartAxisY2, awY2);
					resetNeeded = true;
				}
			}
			return resetNeeded;
		}
		private void xAxisLimitCheck(Graphics g, ref int aheight, Rectangle r, ref Rectangle rx)
		{
			// Writes the X axis thickness into the caller's aheight, so the caller's oldX holds
			// it. If it exceeds 95% of r, the thickness is capped and fixed as the default, and X
			// is positioned again in the adjusted r.
			if (m_chartAxisX.isVertical)
				aheight = m_chartAxisX._width;
			else
				aheight = m_chartAxisX._height;

			int limit = getAxisLimit(m_chartAxisX.isVertical, r);
			if (aheight > limit)
			{
				aheight = limit;
				setAxisSizeDefault(m_chartAxisX, aheight);
				rx = adjustedRect(r.X, r.Y, r.Width, r.Height);
				m_chartAxisX.AutoPosition(g, rx);
			}
		}
		private bool yAxisLimitCheck(ChartAxis axis, Rectangle r)
		{
			// For a lone Y axis: returns true after fixing its width at the 95% limit, telling the
			// caller to run the layout again.
			bool resetNeeded = false;
			int aheight = axis._awidth;

			int limit = getAxisLimit(axis.isVertical, r);
			if (aheight > limit)
			{
				setAxisSizeDefault(axis, limit);
				resetNeeded = true;
			}
			return resetNeeded;
		}

		#region Draw

		/// <include file='CodeComments/ChartAreaDD.xml' path='ChartAreaDD/Draw/*' />
		public override void Draw(Graphics g, Rectangle r)
		{
			if (!Visible)
				return;
			
			base.Draw (g, r);

			// The starting rectangle is the area's own box reduced by its style's innermost
			// rectangle.
			Rectangle plotrect = new Rectangle(m_location.X, m_location.Y, m_size.Width, m_size.Height);
			plotrect = m_ChartStyle.GetInnermostRect(plotrect);

			// move the left edge inward if it is too close
			if (plotrect.X <= _x + 1) 
			{
				// Keeps a 2-pixel gap: with _x 10 and plotrect.X 11, diff is 1, so X becomes 12
				// and width drops by 1.
				int diff = 2 + _x - plotrect.X;
				plotrect.X += diff;
				plotrect.Width -= diff;
			}
			// move the top edge inward if it is too close
			if (plotrect.Y <= _y + 1) 
			{
				int diff = 2 + _y - plotrect.Y;
				plotrect.Y += diff;
				plotrect.Height -= diff;
			}
			// narrow the rect if the right edge is too close
			if (plotrect.Right >= _right - 1) 
			{
				// With _right 100 and Right 99, diff is 1, so Right ends at 98.
				int diff = 2 + plotrect.Right - _right;
				plotrect.Width -= diff;
			}
			// shorten the rect if the bottom edge is too close
			if (plotrect.Bottom >= _bottom - 1) 
			{
				int diff = 2 + plotrect.Bottom - _bottom;
				plotrect.Height -= diff;
			}

			// Room for the title text is reserved only when it is not centred both ways. For that,
			// the compass, border sizing and margin are temporarily overridden while the text
			// rectangle is measured, and then restored.
			if (m_text.Length > 0)
			{
				if (m_ChartStyle.HorizontalAlignment != C1.Util.Styles.AlignHorzEnum.Center || 
					m_ChartStyle.VerticalAlignment != C1.Util.Styles.AlignVertEnum.Center)
				{
					C1.Win.C1ChartBase.CompassEnum tcomp = m_compass;
					m_compass = GetTextCompass();

					// bias rect for text to be drawn within rect
					bool tswb = m_sizeWithBorders;
					m_sizeWithBorders = false;
					int tmargin = this.m_rectMargin;
					m_rectMargin = 0;
					Rectangle trect = GetContentPosition(g, plotrect);

					AdjustContainingRect(ref plotrect, trect.Location, trect.Size);
					m_rectMargin = tmargin;
					m_sizeWithBorders = tswb;
					m_compass = tcomp;
				}
			}

			ApplyMargins(ref plotrect);

			if (hasAxes)
			{	// do axes
				// Each layout pass runs at most rcount iterations.
				int rcount = 5;
				Rectangle rorig = plotrect;
				Rectangle rorigx = plotrect;
				Rectangle rorigy = plotrect;
				Rectangle rx = Rectangle.Empty;
				int oldY = int.MinValue;
				int oldY2 = int.MinValue;
				int oldX = int.MinValue;

				_plotarea.m_view3d.ClearDeltas();

				// Clears caps fixed during an earlier Draw so each layout starts from
				// unconstrained axis sizes.
				setAxisSizeDefault(m_chartAxisX, -1);
				setAxisSizeDefault(m_chartAxisY, -1);
				setAxisSizeDefault(m_chartAxisY2, -1);

				// First pass: each iteration restarts from plotrect, places Y, then Y2 within what
				// Y leaves, then X in the adjusted remainder. A `continue` after capping a lone Y
				// axis still decrements rcount and is checked by the while condition.
				do{
					m_extraMargins = Rectangle.Empty;
					rorigx = plotrect;
					rorigy = plotrect;
					oldY = int.MinValue;
					oldY2 = int.MinValue;
					oldX = int.MinValue;

					// first get Y axes to be bigger than both widths
					if (yAxesLimitCheck(g, plotrect))
					{
						oldY = m_chartAxisY._awidth;
						oldY2 = m_chartAxisY2._awidth;
					}

					// Now align axes in proper order
					m_chartAxisY.AutoPosition(g, plotrect);
					if (m_chartAxisY._isShowing)
					{
						m_chartAxisY.AdjustContainingRect(ref rorigy);
						if (!m_chartAxisY2._isShowing)
						{
							if (yAxisLimitCheck(m_chartAxisY, plotrect))
							{
								rcount--;
								rorigy = plotrect;
								continue;
							}
						}
						oldY = m_chartAxisY._awidth;
					}
					
					m_chartAxisY2.AutoPosition(g, rorigy);
					if (m_chartAxisY2._isShowing)
					{
						m_chartAxisY2.AdjustContainingRect(ref rorigy);

						if (!m_chartAxisY._isShowing)
						{
							if (yAxisLimitCheck(m_chartAxisY2, plotrect))
							{
								rcount--;
								rorigy = plotrect;
								continue;
							}
						}
						oldY2 = m_chartAxisY2._awidth;
					}

					rx = adjustedRect(rorigy.X, rorigy.Y, rorigy.Width, rorigy.Height);

					m_chartAxisX.AutoPosition(g, rx);
					if (m_chartAxisX._isShowing)
					{
						xAxisLimitCheck(g, ref oldX, rorigy, ref rx);
						rx =  adjustedRect(m_chartAxisX._x, m_chartAxisX._y, m_chartAxisX._width, m_chartAxisX._height);
						m_chartAxisX.AdjustContainingRect(ref rorigx, rx .Location, rx .Size);
					}

					// m_extraMargins is compared on X/Y as positions and on Width/Height against
					// Right/Bottom, so Width and Height serve as right and bottom edge
					// coordinates. It is first corrected by the X axis thickness on the side the
					// axis occupies.
					if (!m_extraMargins.IsEmpty)
					{
						if (m_chartAxisX.isVertical)
						{
							if (m_chartAxisX.Compass.Equals(CompassEnum.West))
								m_extraMargins.X += m_chartAxisX.Size.Width;
							else 
								m_extraMargins.Height -= m_chartAxisX.Size.Width;
						}
						else if (m_chartAxisX.Compass.Equals(CompassEnum.South))
							m_extraMargins.Height -= m_chartAxisX.Size.Height;
						else 
							m_extraMargins.Y += m_chartAxisX.Size.Height;
			
						int diff;
						diff = 0;

						// Example: extra-margin X 5 and rorig.Left 20 move plotrect right by 15
						// and narrow it by 15.
						if (rorig.Left > m_extraMargins.X) 
						{
							diff = rorig.Left - m_extraMargins.X;
							plotrect.X += diff;
							plotrect.Width -= diff;
						}
						if (rorig.Right < m_extraMargins.Width) 
						{
							plotrect.Width -= m_extraMargins.Width - rorig.Right;
							diff = 1;
						}

						if (rorig.Top > m_extraMargins.Y) 
						{
							diff = rorig.Top - m_extraMargins.Y;
							plotrect.Y += diff;
							plotrect.Height -= diff;
						}
						if (rorig.Bottom < m_extraMargins.Height) 
						{
							plotrect.Height -= m_extraMargins.Height - rorig.Bottom;
							diff = 1;
						}
				
						// Keeps the rectangle from going negative after the shrinking above.
						if (plotrect.X < 0)
							plotrect.X = 0;
						if (plotrect.Y < 0)
							plotrect.Y = 0;
						if (plotrect.Width < 0)
							plotrect.Width = 0;
						if (plotrect.Height < 0)
							plotrect.Height = 0;

						// The loop stops once no edge needed adjusting; any adjustment costs one
						// of the remaining iterations.
						if (diff == 0)
							rcount = 0;
						else
							rcount--;
					}
					else
						rcount = 0;
				}while (rcount > 0);

				// recalculate size with outside peg
				rorig = plotrect;
				// Second pass starts from rorigx, the plot rectangle left after the first pass cut
				// out the X axis.
				plotrect = rorigx;

				rcount = 5;
				bool changed;
				Rectangle rtmpy;
				Rectangle rtmp2;
				Rectangle rorigyy;
				int cury;
				int curY2;
				bool doIt;
				do {
					changed = false;
					plotrect = rorigx;
					rorigyy = plotrect;
					rtmpy = inflatedYRect(rorigyy);
					// first get Y axes to be bigger than both widths
					if (yAxesLimitCheck(g, rtmpy))
					{
						oldY = m_chartAxisY._awidth;
						oldY2 = m_chartAxisY2._awidth;
					}
					m_chartAxisY.AutoPosition(g, rtmpy);
					if (m_chartAxisY._isShowing)
					{
						cury = m_chartAxisY._awidth;
						// A Y axis never shrinks below the width recorded earlier: a smaller width
						// is re-laid out using oldY, while a different larger width is recorded
						// and marks the pass as changed.
						if (oldY > cury) 
							m_chartAxisY.ReAutoPositionUsingAWidth(oldY);
						else if (oldY != cury && oldY != int.MinValue)
						{
						
							if (!m_chartAxisY2._isShowing)
							{
								if (yAxisLimitCheck(m_chartAxisY, rtmpy))
									cury = m_chartAxisY._awidth;
							}
							oldY = cury;					
							m_chartAxisY.AdjustContainingRect(ref rorigy);
							changed = true;
						}
						rtmpy = inflatedYRect(m_chartAxisY._rect);
						m_chartAxisY.AdjustContainingRect(ref plotrect, rtmpy.Location, rtmpy.Size);
					}
					
					rtmp2 = plotrect;
					rorigyy = rtmp2;
					rtmpy = inflatedYRect(rorigyy);
					m_chartAxisY2.AutoPosition(g, rtmpy);
					if (m_chartAxisY2._isShowing)
					{
						curY2 = m_chartAxisY2._awidth;
						// Same rule for Y2, laid out inside what Y leaves of plotrect.
						if (oldY2 > curY2 ) 
							m_chartAxisY2.ReAutoPositionUsingAWidth(oldY2);
						else if (oldY2 != curY2 && oldY2 != int.MinValue)
						{
							if (!m_chartAxisY._isShowing)
							{
								if (yAxisLimitCheck(m_chartAxisY2, rtmpy))
									curY2 = m_chartAxisY2._awidth;
							}
							oldY2 = curY2;					
							m_chartAxisY2.AdjustContainingRect(ref rorigy);
							changed = true;
						}
						rtmpy = inflatedYRect(m_chartAxisY2._rect);
						m_chartAxisY2.AdjustContainingRect(ref plotrect, rtmpy.Location, rtmpy.Size);
					}

					rx = adjustedRect(rorigy.X, rorigy.Y, rorigy.Width, rorigy.Height);
					m_chartAxisX.AutoPosition(g, rx);
					if (m_chartAxisX._isShowing)
					{
						doIt = true;
						if (m_chartAxisX.isVertical)
						{
							// oldX holds the X thickness from the last xAxisLimitCheck; an
							// unchanged thickness skips carving X out again.
							if (oldX ==m_chartAxisX._width)
								doIt = false;
							else
								xAxisLimitCheck(g, ref oldX, rorigy, ref rx);
						}
						else
						{
							if (oldX == m_chartAxisX._height)
								doIt = false;
							else
								xAxisLimitCheck(g, ref oldX, rorigy, ref rx);
						}
						if (doIt)
						{
							rx =  adjustedRect(m_chartAxisX._x, m_chartAxisX._y, m_chartAxisX._width, m_chartAxisX._height);
							m_chartAxisX.AdjustContainingRect(ref plotrect, rx.Location, rx.Size);
							m_chartAxisX.AdjustContainingRect(ref rorigx, rx.Location, rx.Size);
							changed = true;
						}
					}
		
					// Ends when an iteration changes nothing or after five iterations.
					if (changed)
						rcount--;
					else
						rcount = 0;
				}while (rcount > 0);

				// The 3D deltas must be computed after the plot is positioned and before the axes
				// adjust to them.
				m_chartPlot.AutoPosition(g, plotrect);
				_plotarea.m_view3d.CalculateDeltas();
				m_chartAxisX.Adjust3DPosition();
				m_chartAxisY.Adjust3DPosition();
				m_chartAxisY2.Adjust3DPosition();

				// Drawing order: plot background, then axes not on top together with their axis
				// lines, then plot contents, then on-top axes. Y2 is drawn only when the plot
				// reports valid Y2 data. Axis lines are redrawn after all three axes so they lie
				// over the other axes' drawing.
				bool hasY2 = m_chartPlot.IsY2Valid();
				if (m_chartPlot.Visible)
					m_chartPlot.BaseDraw(g, plotrect);

				rtmpy = new Rectangle(m_location.X, m_location.Y, m_size.Width, m_size.Height);
				if (!m_chartAxisX.OnTop)
					m_chartAxisX.Draw(g, rtmpy);
				if (!m_chartAxisY.OnTop)
					m_chartAxisY.Draw(g, rtmpy);
				if (!m_chartAxisY2.OnTop)
				{
					if (hasY2)
						m_chartAxisY2.Draw(g, rtmpy);
				}

				if (!m_chartAxisX.OnTop)
					m_chartAxisX.RedrawAxisLine(g);
				if (!m_chartAxisY.OnTop)
					m_chartAxisY.RedrawAxisLine(g);
				if (!m_chartAxisY2.OnTop)
				{
					if (hasY2)
						m_chartAxisY2.RedrawAxisLine(g);
				}

				m_chartPlot.Draw(g, plotrect);

				if (m_chartAxisX.OnTop) 
					m_chartAxisX.Draw(g, rtmpy);
				if (m_chartAxisY.OnTop)
					m_chartAxisY.Draw(g, rtmpy);
				if (m_chartAxisY2.OnTop)
				{
					if (hasY2)
						m_chartAxisY2.Draw(g, rtmpy);
				}
				
				if (m_chartAxisX.OnTop)
					m_chartAxisX.RedrawAxisLine(g);
				if (m_chartAxisY.OnTop)
					m_chartAxisY.RedrawAxisLine(g);
				if (m_chartAxisY2.OnTop)
				{
					if (hasY2)
						m_chartAxisY2.RedrawAxisLine(g);
				}
			}
			else
			{	// no axes
				// Without axes, the plot is positioned and its background drawn only when visible,
				// but Draw is still called.
				if (m_chartPlot.Visible)
				{
					m_chartPlot.AutoPosition(g, plotrect);
					m_chartPlot.BaseDraw(g, plotrect);
				}
				m_chartPlot.Draw(g, plotrect);
			}
		}
		#endregion Draw

		internal override int getRegionCode(int XCoord, int YCoord)
		{
			// The first nonzero code wins, checked in the order plot, Y2, Y, X, then the area
			// itself; 0 means no hit.
			int code = m_chartPlot.getRegionCode(XCoord, YCoord);
			if (code == 0)
			{
				code = m_chartAxisY2.getRegionCode(XCoord, YCoord);
				if (code == 0)
				{
					code = m_chartAxisY.getRegionCode(XCoord, YCoord);
					if (code == 0)
					{
						code = m_chartAxisX.getRegionCode(XCoord, YCoord);
						if (code == 0)
							code = base.getRegionCode(XCoord, YCoord);
					}
				}
			}
			return code;
		}

		#region MStuff
		internal AreaSerializer areaSerialization
		{
			get{return new AreaSerializer(this);}
			set
			{
				// The getter builds a new AreaSerializer on each read. The setter writes fields
				// directly, so setting m_inverted does not invert the axes or start a batch update
				// the way the Inverted setter does.
				m_locationDefault = value.LocationDefault;
				m_sizeDefault = value.SizeDefault;
				m_visible = value.Visible;
				this.PlotArea.setVisibility(value.PlotVisible);
				m_inverted = value.Inverted;
				this.PlotArea.m_view3d.SetValues(value.Depth, value.Elevation, value.Rotation, value.Shading);
				this.m_margin.fromOther(value.Margin);
			}
		}
		#endregion
	}
}
