/*
 * Models pie slices and the flat shapes used to draw and hit-test them. IndexedPie stores a
 * slice's angles, pen and brush, plus a dist value computed from sines of its angles.
 * createPolygons breaks a slice with depth into up to four shapes: two radial walls (IndexedPoly)
 * and rim pieces (PieCylindricSide), each tagged with its own dist. SortablePolyList and
 * IndexedPolyList return the series and point indexes of the shape nearest a given position.
 */
using System;
using System.Drawing;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	internal class IndexedPie
	{
		internal float start, sweep;
		internal Rectangle rect;
		internal RectangleF rectf;
		internal Pen pen;
		internal Brush brush;
		/// <summary>
		/// Set only when the brush is a SolidBrush, and it is the same object as brush.
		/// ChangeBrushColor therefore recolors that brush for every user of it until
		/// RestoreBrushColor puts back clr, the color captured here.
		/// </summary>
		SolidBrush sbr = null;
		internal int series = -1, point = -1;
		double dist = 0;
		double distSta, distEnd;
		internal Color clr = Color.Empty;
		

		internal void ChangeBrushColor(Color c)
		{
		if (sbr!=null)sbr.Color=c;
		}

		internal void RestoreBrushColor()
		{
		if (sbr!=null) sbr.Color=clr;
		}


		internal IndexedPie(int s, int pnt, Pen p, Brush br, Rectangle r, float st, float sw)
		{
		series=s;
		point=pnt;
		pen=p;
		brush=br;
		sbr=null;
		if (brush is SolidBrush)
			{
			sbr=(SolidBrush) brush;
			clr=sbr.Color;
			}
		start=st;
		sweep=sw;
		rect=r;
		dist=0;

		// A negative sweep is turned into the equal positive span, then start is wrapped to be
		// non-negative. For example, start -30 and sweep -60 become start -90 and sweep 60, then
		// start 270 and end 330.
		if (sweep<0)
			{
			start+=sweep;
			sweep=-sweep;		
			}
		while(start<0) start+=360;

		float end=start+sweep;

		// dist is -1 when the slice spans 270 (or 630, one turn on), and +1 when it spans 90 or
		// 450. The +1 tests run later, so they win if both hold. Otherwise dist is the sine of the
		// mid angle, e.g. start 0, sweep 60 gives sin 30 = 0.5.
		if (start<=270 && end>=270) dist=-1;
		if (start<=630 && end>=630) dist=-1;
		if (start<=90 && end>=90) dist=+1;
		if (start<=450 && end>=450) dist=+1;
		if (dist==0)
			{
			double ang= start+sweep/2;
			dist = (float)Math.Sin(ang*baseChartUtils.toRadian);

			}

		// Sines of the two edge angles; createPolygons assigns them as the dist of the start and
		// end walls.
		distSta=(float)Math.Sin(start*baseChartUtils.toRadian);
		distEnd=(float)Math.Sin(end*baseChartUtils.toRadian);
		}

		/// <summary>
		/// Maps a circle angle to the ellipse parameter so the point lies on the ray at that angle.
		/// Math.Atan loses the quadrant, so PI is added for angles in (90, 270] degrees. Example: a
		/// 200 by 100 rectangle at 45 degrees gives atan(2) = 63.4 degrees and the point centre +
		/// (44.7, 44.7).
		/// </summary>
		public static PointF calcArcPoint(RectangleF rf, float angle)
		{
			float h=rf.Width/2;
			float v=rf.Height/2;
			float ang=(float)(angle*baseChartUtils.toRadian)	;
			float rr=h/v;
			double atan=Math.Atan(rr*Math.Tan(ang));
			if (ang>Math.PI*0.5f && ang<=Math.PI*1.5f) atan+=Math.PI;

			PointF o=new PointF(rf.X+h, rf.Y+v); 
			PointF pp=new PointF(o.X+h*(float)Math.Cos(atan), o.Y+v*(float)Math.Sin(atan));
			return pp;
		}


		public SortablePoly[] createPolygons(RectangleF rf, float start, float sweep, float offy)
		{
		offy=baseChartUtils.AsInt(offy);
		// At most four slots are filled; the rest stay null. SortablePolyList.AddRange skips the
		// nulls.
		SortablePoly[] rr= new SortablePoly[5];

		int cnt=0;		

		if (sweep<0)
			{
			start+=sweep;
			sweep=-sweep;		
			}
		while(start<0) start+=360;
		
		float end=start+sweep;


		float hx=CFTools.Round(rf.Width*0.5);
		float vy=CFTools.Round(rf.Height*0.5);
		float ang1=(float)(start*baseChartUtils.toRadian)	;
		float ang2=(float)(end*baseChartUtils.toRadian)	;

		float rr12=hx/vy;
		double atan1=Math.Atan(rr12*Math.Tan(ang1));
		if (ang1>Math.PI*0.5f && ang1<=Math.PI*1.5f) atan1+=Math.PI;
		double atan2=Math.Atan(rr12*Math.Tan(ang2));
		if (ang2>Math.PI*0.5f && ang2<=Math.PI*1.5f) atan2+=Math.PI;
		
		// Same ellipse mapping as calcArcPoint, with rounded coordinates. Each wall runs from the
		// centre down by offy, across to the edge point and back to the centre, so its outline
		// closes.
		PointF o=new PointF(CFTools.Round(rf.X+hx), CFTools.Round(rf.Y+vy)); 
		PointF pt1=new PointF(CFTools.Round(o.X+hx*Math.Cos(atan1)),CFTools.Round(o.Y+vy*Math.Sin(atan1)));
		PointF pt2=new PointF(CFTools.Round(o.X*1.0f+hx*Math.Cos(atan2)),CFTools.Round(o.Y*1.0f+vy*Math.Sin(atan2)));

		PointF[] topPts= new PointF[5];
		topPts[0]=o;
		topPts[1]=new PointF(o.X, o.Y+offy);
		topPts[2]=new PointF(pt1.X, pt1.Y+offy);
		topPts[3]=pt1;
		topPts[4]=o;

		PointF[] botPts= new PointF[5];
		botPts[0]=o;
		botPts[1]=new PointF(o.X, o.Y+offy);
		botPts[2]=new PointF(pt2.X, pt2.Y+offy);
		botPts[3]=pt2;
		botPts[4]=o;

			// The start wall is added only for starts in (90, 270). The end wall is added only for
			// ends in (270, 450), below 90, or above 630.
			if (start>90 && start<270)
			{
			rr[cnt]=new IndexedPoly( series, point, topPts);
			rr[cnt].dist=distSta;
			rr[cnt].pen=pen;
			rr[cnt].brush=brush;
			cnt++;
			}

			if ((end>270 && end<450) || end<90 || end>630 )
			{
			rr[cnt]=new IndexedPoly( series, point, botPts);
			rr[cnt].dist=distEnd;			
			rr[cnt].pen=pen;
			rr[cnt].brush=brush;
			cnt++;
			}

		// Rim pieces cover only the 0 to 180 degree range. If the slice wraps past all of it, one
		// full 0 to 180 piece is used. Otherwise the slice is clipped, e.g. start 150, sweep 240
		// gives pieces 150 to 180 and 0 to 30.
		if (start+sweep<=180)
			{
			rr[cnt]=new PieCylindricSide( series, point, rf, start, sweep, offy );
			rr[cnt].dist=dist;
			rr[cnt].pen=pen;
			rr[cnt].brush=brush;
			cnt++;
			}
		else if (start>180 && (start+sweep)>540)
			{
			rr[cnt]=new PieCylindricSide( series, point, rf,0, 180.0f, offy );
			rr[cnt].dist=dist;
			rr[cnt].pen=pen;
			rr[cnt].brush=brush;
			cnt++;
			}
		else 
			{
			if (start<180 && (start+sweep>180))
				{
				rr[cnt]=new PieCylindricSide( series, point, rf, start, 180-start, offy);
				if (start>90) rr[cnt].dist=(float)Math.Sin((start+(180-start)*0.5f)*baseChartUtils.toRadian);
				else rr[cnt].dist=dist;
				rr[cnt].pen=pen;			
				rr[cnt].brush=brush;			
				cnt++;
				}

			if ((start+sweep)>360)
				{
				rr[cnt]=new PieCylindricSide( series, point, rf,0, start+sweep-360, offy);
				if (start+sweep<450) rr[cnt].dist=(float)Math.Sin((start+sweep-360)*0.5f*baseChartUtils.toRadian);
				else rr[cnt].dist=dist;
				rr[cnt].pen=pen;
				rr[cnt].brush=brush;			
				}
			}

		return rr;
		}

	}

	internal class SortablePolyList : System.Collections.ArrayList
	{
		new public SortablePoly this[int index]
		{
			get{ return (SortablePoly)(base[index]); }
		}

		public void AddRange(SortablePoly[] pls)
		{
		foreach (SortablePoly py in pls)
			if (py !=null) this.Add(py);
		
		}

		/// <summary>
		/// Scans every shape and keeps the closest one under minDist, returning early on a distance
		/// of 0 (point inside). If none is close enough, it returns false with all outputs set to
		/// -1.
		/// </summary>
		public bool GetNearestDataPoint(double x, double y, double minDist, out int seriesIndex, out int pointIndex, out double distance)
		{
		bool res=false;
		seriesIndex=-1;
		pointIndex=-1;
		distance=-1;
		double tmpd;
		foreach (SortablePoly pls in this)
			{
			tmpd=pls.Distance((float) x, (float) y);
			if ( tmpd<minDist )
				{
				res=true;
				minDist=tmpd;
				distance=baseChartUtils.AsInt(tmpd);
				seriesIndex=pls._series;
				pointIndex=pls._point;
				if (distance==0) return res;
				}

			}
		return res;
		}	
	}


	internal class IndexedPieList : System.Collections.ArrayList
	{
		new public IndexedPie this[int index]
		{
			get{ return (IndexedPie)(base[index]); }
		}
	}
    
	internal class IndexedPoly : SortablePoly
	{
		internal PointF[] pts;

		internal IndexedPoly(int s, int p, PointF[] ps)
		{
			this._series=s;
			this._point=p;
			this.pts=ps;
		}

		internal IndexedPoly(PointF[] ps)
		{
			this.pts=ps;
		}
		internal IndexedPoly(Point[] ps)
		{
			pts=new PointF[ps.Length];
			for (int i=0; i<ps.Length;i++)
				pts[i]=new PointF(ps[i].X, ps[i].Y);
			
		}

		internal bool Contains(float x, float y)
		{
		if (pts==null)return false;
		return (baseChartUtils.IsOnPolygon(pts.Length, pts, x,y));
		}

		public override double Distance(float x, float y)
		{
			// Only edges between consecutive points are measured, so the outline must repeat its
			// first point at the end, as createPolygons does.
			if (Contains(x,y)) return 0;
			double res=  double.MaxValue;			
			for (int cnt=0; cnt<pts.Length-1; cnt++)
			{
				double d=baseChartUtils.MinDistanceToSegment( pts[cnt].X, pts[cnt].Y, pts[cnt+1].X, pts[cnt+1].Y, x,y);
				if ( d<res) res=d;
			}
			return res;
		}

		public override void Draw(Graphics g)
		{
			if (this.brush!=null)CFGraphics.FillPolygon(g,this.brush,this.pts);
			if (this.pen!=null) CFGraphics.DrawPolygon(g,this.pen,this.pts);		
		}

		public override PointF[] GetPointsOfPoly()
		{
		return pts;
		}        
    }

	internal class IndexedPolyList : System.Collections.ArrayList
	{		
		public IndexedPolyList(): base()
		{			
		}

		public IndexedPolyList(int capacity): base(capacity)
		{			
		}

		new public IndexedPoly this[int index]
		{ 
			get{ return (IndexedPoly)(base[index]);}
		}

		public void AddRange(IndexedPoly[] pls)
		{
			base.AddRange(pls);
		}

		/// <summary>
		/// Same nearest search with integer coordinates, limited to IndexedPoly items.
		/// </summary>
		public bool GetNearestDataPoint(int x, int y, double minDist, out int seriesIndex, out int pointIndex, out int distance)
		{
			bool res=false;
			seriesIndex=-1;
			pointIndex=-1;
			distance=-1;
			double tmpd;
			foreach (IndexedPoly pls in this)
			{
				tmpd=pls.Distance(x,y);
				if ( tmpd<minDist )
				{
					res=true;
					minDist=tmpd;
					distance=baseChartUtils.AsInt(tmpd);
					seriesIndex=pls._series;
					pointIndex=pls._point;
					if (distance==0) return res;
				}
			}
			return res;
		}	
	}
}
