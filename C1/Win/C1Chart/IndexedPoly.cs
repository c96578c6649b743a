/*
 * Gives pickable chart shapes an order by distance, and measures and draws the raised rim of a pie
 * slice. SortablePoly holds a distance used by CompareTo, a pen and brush, and a series and point
 * index. PieCylindricSide builds its outline from an elliptical arc and the same arc shifted down
 * by a vertical offset. It draws that outline and measures how far a point lies from it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	abstract internal class SortablePoly : IComparable
	{
		internal double dist;
		internal Pen pen;
		internal Brush brush;

		public int CompareTo( object obj )
		{
			SortablePoly p = (SortablePoly) obj;
			// Sorting a set of these puts them in ascending order of dist.
			if( this.dist > p.dist ) return 1;
			if( this.dist < p.dist ) return -1;
			return 0;
		}

		public virtual void Draw(Graphics g)
		{}

		public virtual double Distance(float x, float y)
		{
			// The base shape is never near any point.
			return Double.MaxValue;
		}

		public Point GetIndex()
		{
			// When both indexes are unset (-1), an empty Point is returned.
			if(_series == -1 && _point == -1)
				return Point.Empty;
			return new Point(_series, _point);
		}

		public virtual PointF[] GetPointsOfPoly()
		{
			return null;
		}

		internal int _series = -1;
		internal int _point = -1;
	}

	internal class PieCylindricSide : SortablePoly
	{	
		internal RectangleF rf;
		private float start, sweep, offsety;

		// constructor
		internal PieCylindricSide(int s, int p, RectangleF r, float sta, float swe, float y)
		{
			_series = s;
			_point = p;

			rf = r;
			start = sta;
			sweep = swe;
			offsety = y;
		}

		// overridden methods
		public override void Draw(Graphics g)
		{
			PointF[] points = GetPointsOfPoly();
			if(brush != null)
				CFGraphics.FillPolygon(g, brush, points);
			if(pen != null)
				CFGraphics.DrawPolygon(g, pen, points);
		}

		public override double Distance(float x, float y)
		{
			double dist = Double.MaxValue;
			PointF pstart, pend;
			float angle;

			pstart = IndexedPie.calcArcPoint(rf, start);
			angle = start + sweep;
			// The end angle wraps past 360. For example, start 300 and sweep 100 give 40.
			if(angle > 360) angle -= 360;
			pend = IndexedPie.calcArcPoint(rf, angle);

			// Points left of the end edge or right of the start edge are measured to that vertical
			// edge segment of length offsety.
			if(x < pend.X)
				dist = baseChartUtils.MinDistanceToSegment(pend.X, pend.Y, pend.X, 
					pend.Y + offsety, x, y);
			else if(x > pstart.X)
				dist = baseChartUtils.MinDistanceToSegment(pstart.X, pstart.Y, pstart.X, 
					pstart.Y + offsety, x, y);
			else
			{
				float r1 = rf.Width * 0.5f;
				float r2 = rf.Height * 0.5f;
				float cx = rf.X + r1;
				float cy = rf.Y + r2;
				float reldx = x - cx;
				float losty;

				// Gives the lower half of the ellipse at x. With rf (0, 0, 100, 50), x = 50 and
				// offsety 10, losty = 50; then y = 55 gives 0 and y = 70 gives 10.
				losty = (float)(cy + r2 * Math.Sqrt(1 - reldx * reldx / (r1 * r1)));
				if(y < losty)
					dist = losty - y;
				else if(y > losty + offsety)
					dist = y - losty - offsety;
				else
					dist = 0;
			}

			return dist;
		}

		public override PointF[] GetPointsOfPoly()
		{
			int cx = C1.Win.C1ChartBase.CFTools.Round(rf.X + rf.Width * 0.5f);
			int cy = C1.Win.C1ChartBase.CFTools.Round(rf.Y + rf.Height * 0.5f);
			int r1 = C1.Win.C1ChartBase.CFTools.Round(rf.Width * 0.5f);
			int r2 = C1.Win.C1ChartBase.CFTools.Round(rf.Height * 0.5f);
			float Start = start;
			float End = start + sweep;
			Point[] ap = baseChartUtils.PieToPolygon(new Point(cx, cy), Start, End, 
											r1, r2, 2);
			// The first point of ap is skipped. The upper arc fills the array from the front and
			// the lower arc fills it from the back in reverse, which closes the outline. With five
			// arc points, eight points result: ap[1] goes to slots 0 and 7, and ap[4] goes to
			// slots 3 and 4.
			PointF[] points = new PointF[ap.Length * 2 - 2];
			// copy upper arc
			for(int i = 1; i < ap.Length; i++)
			{
				points[i - 1].X = ap[i].X;
				points[i - 1].Y = ap[i].Y;
			}
			// copy lower arc
			for(int i = 1; i < ap.Length; i++)
			{
				points[points.Length - i].X = ap[i].X;
				points[points.Length - i].Y = C1.Win.C1ChartBase.CFTools.Round(ap[i].Y + offsety);
			}

			return points;
		}
	}
	
}
