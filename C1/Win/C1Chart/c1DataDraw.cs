using System;
using System.Drawing;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Base of the drawers of the chart types: draws the data of one chart group into the plot
	/// area and leaves the group's plot cache. Holds the helpers the drawers share (pixel
	/// transform, log scaling, 3D extrusion of lines).
	/// </summary>
	internal abstract class c1DataDraw
	{
		internal ChartPlot m_plotarea;
		internal ChartGroup m_group;

		// pixel limits of the plot, and the 3D state of the drawers (set by calculatePixelLimits)
		internal float pxmin, pxmax, pymin, pymax;
		internal bool xrev, yrev;
		internal bool middlebaseline;
		internal PointF[] lpoly;

		internal c1DataDraw(ChartPlot plotarea, ChartGroup group)
		{
			m_plotarea = plotarea;
			m_group = group;
		}

		internal ChartArea _chartarea {get{return m_plotarea._chartarea;}}
		internal bool _inverted {get{return _chartarea.Inverted;}}
		internal bool _outline {get{return m_group.ShowOutline;}}
		internal Color _outlineColor
		{
			get{return m_plotarea.Style != null ? m_plotarea.Style.ForeColor : Color.Black;}
		}

		/// <summary>Draws the group's data into the plot rectangle r.</summary>
		public virtual void DrawData(Graphics g, Rectangle r)
		{
		}

		/// <summary>Fills the visible alarm zones (data extents) of the plot area.</summary>
		public virtual void DrawAlarmZones(Graphics g, Rectangle r)
		{
			ChartAxis axx = _chartarea.AxisX, axy = _chartarea.AxisY;
			MatrixD mat = getNewMatrixD(axx.Scaling, axy.Scaling, axx.Translation, axy.Translation);
			Region oldClip = g.Clip;
			g.SetClip(r);
			foreach (AlarmZone az in m_plotarea.AlarmZones)
			{
				Brush br = az._getBrush();
				if (br == null)
					continue;
				RectangleD rd = mat.TransformRectangleD(az._extents);
				RectangleF rf = rd.ToRectangleF();
				if (rf.Width < 0) {rf.X += rf.Width; rf.Width = -rf.Width;}
				if (rf.Height < 0) {rf.Y += rf.Height; rf.Height = -rf.Height;}
				g.FillRectangle(br, rf);
				br.Dispose();
			}
			g.Clip = oldClip;
		}

		/// <summary>
		/// The transform from data to pixels (x and y swapped on an inverted chart).
		/// </summary>
		internal MatrixD getNewMatrixD(double sx, double sy, double tx, double ty)
		{
			if (_inverted)
				return new MatrixD(0, sx, sy, 0, ty, tx);
			return new MatrixD(sx, 0, 0, sy, tx, ty);
		}

		/// <summary>
		/// log10 of the coordinates of logarithmic axes; a value that has none becomes the hole.
		/// </summary>
		internal PointD[] LogTransform(PointD[] pts, double hole, bool xlog, bool ylog)
		{
			if (pts == null)
				return null;
			PointD[] res = new PointD[pts.Length];
			for (int i = 0; i < pts.Length; i++)
			{
				PointD p = pts[i];
				if (xlog && p.X != hole) p.X = p.X > 0 ? Math.Log10(p.X) : hole;
				if (ylog && p.Y != hole) p.Y = p.Y > 0 ? Math.Log10(p.Y) : hole;
				res[i] = p;
			}
			return res;
		}

		/// <summary>
		/// Before stacking: values a logarithmic axis cannot show become holes; the log is taken
		/// after the stacking.
		/// </summary>
		internal PointD[] LogPrepare(PointD[] pts, double hole, bool xlog, bool ylog)
		{
			if (pts == null)
				return null;
			PointD[] res = new PointD[pts.Length];
			for (int i = 0; i < pts.Length; i++)
			{
				PointD p = pts[i];
				if (xlog && !(p.X > 0)) p.X = hole;
				if (ylog && !(p.Y > 0)) p.Y = hole;
				res[i] = p;
			}
			return res;
		}

		internal int intDiv(int num, int dvr) {return baseChartUtils.IntDiv(num, dvr);}
		internal int half(int num) {return baseChartUtils.Half(num);}
		internal int asInt(double d) {return baseChartUtils.AsInt(d);}
		internal int asInt(float f) {return baseChartUtils.AsInt(f);}
		internal System.Drawing.RectangleF asRectF(Rectangle r)
		{
			return new System.Drawing.RectangleF(r.X, r.Y, r.Width, r.Height);
		}

		#region 3D helpers
		/// <summary>Pixel limits of the data range (x1,y1)-(x2,y2) and the axis directions.</summary>
		internal void calculatePixelLimits(double x1, double y1, double x2, double y2, MatrixD mat)
		{
			PointF a = mat.TransformDPointToFPoint(new PointD(x1, y1));
			PointF b = mat.TransformDPointToFPoint(new PointD(x2, y2));
			pxmin = Math.Min(a.X, b.X); pxmax = Math.Max(a.X, b.X);
			pymin = Math.Min(a.Y, b.Y); pymax = Math.Max(a.Y, b.Y);
			xrev = _chartarea.AxisX.Reversed;
			yrev = (m_group.DrawingOrder == 0 ? _chartarea.AxisY : _chartarea.AxisY2).Reversed;
		}

		/// <summary>Whether the series must be drawn from the last point for a 3D offset (dx, dy).</summary>
		internal bool isReverseDrawing(float dx, float dy)
		{
			return m_plotarea.m_view3d.IsReverseOrder;
		}

		/// <summary>
		/// Extrudes the line fpts (shifted by xms, yms) by (dx, dy): fills and outlines one plane
		/// per segment and adds it to the poly list; the last plane is kept in lpoly.
		/// </summary>
		internal void drawLines3D(Graphics g, SolidBrush brush, Pen pen, PointF[] fpts, float xms, float yms,
			float dx, float dy, bool reverse, int series, int[] pointIndices, IndexedPolyList polys, bool shade)
		{
			lpoly = null;
			if (fpts == null || fpts.Length < 2)
				return;
			Color color = brush.Color;
			int n = fpts.Length;
			for (int k = 0; k < n - 1; k++)
			{
				int i = reverse ? n - 2 - k : k;
				PointF[] q = new PointF[4];
				q[0] = new PointF(fpts[i].X + xms, fpts[i].Y + yms);
				q[1] = new PointF(fpts[i + 1].X + xms, fpts[i + 1].Y + yms);
				q[2] = new PointF(q[1].X + dx, q[1].Y + dy);
				q[3] = new PointF(q[0].X + dx, q[0].Y + dy);
				if (shade)
				{
					bool flat = Math.Abs(q[1].Y - q[0].Y) < Math.Abs(q[1].X - q[0].X);
					brush.Color = m_plotarea.m_view3d.ShadeColor(color, flat ? PlaneEnum.Horizontal : PlaneEnum.Vertical);
				}
				CFGraphics.FillPolygon(g, brush, q);
				if (pen != null)
					CFGraphics.DrawPolygon(g, pen, q);
				if (polys != null)
					polys.Add(new IndexedPoly(series, pointIndices != null ? pointIndices[i] : -1, q));
				lpoly = q;
			}
			brush.Color = color;
		}
		#endregion
	}
}
