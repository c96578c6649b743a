/*
 * Draws chart lines, polygons, pies, ellipses and arcs on GDI+ with integer pixels, rounding float
 * chart points first. CFPen carries its own width, dash style, target bitmap and clip rectangle
 * beside a wrapped GDI+ pen, and the line helpers pick a path from those. Lines wider than one
 * pixel become filled quadrilaterals. Thin dashed lines with a bitmap are rasterised pixel by
 * pixel into that bitmap, with a ref dash position carried between segments so the pattern runs on
 * across corners. Other lines go straight to Graphics.
 */
#region Using directives

using System;
using System.Drawing;
using C1.Win.C1Chart;

#endregion

namespace C1.Win.C1ChartBase
{

	/// <summary>
	/// Width lives only in m_w and is never passed to the wrapped Pen, so it takes effect only
	/// through the CFGraphics helpers that read Width.
	/// </summary>
	internal class CFPen : IDisposable
	{ 
		private DashStyle m_ds;
		private System.Drawing.Pen m_pen;
		private float m_w = 1; 
		/// <summary>
		/// Target for the pixel-level dashed path; when null, dashed lines fall back to the wrapped
		/// Pen on Graphics.
		/// </summary>
		private Bitmap m_bm;
		/// <summary>
		/// An empty rectangle means pixels are clipped only to the bitmap bounds.
		/// </summary>
		private System.Drawing.Rectangle m_clipRect = System.Drawing.Rectangle.Empty;

		public CFPen(Color clr)
		{
			m_pen = new Pen(clr);
		}

		public CFPen(Color clr, float w) 
		{
			m_pen = new Pen(clr);
			m_w = w;
		}

		public DashStyle DashStyle
		{
			get{
				return m_ds;
			}
			set {
				m_ds = value;
			}
		}

		public float Width
		{
			get {
				return m_w;
			}                     
			set {
				m_w = value;
			}
		}     

		internal Bitmap Bitmap
		{
			get {
				return m_bm;
			}
			set {
				m_bm = value;
			}
		}

		public Color Color
		{
			get {
				return m_pen.Color;
			}
			set {
				m_pen.Color = value;
			}
		}

		public System.Drawing.Rectangle ClipRect 
		{
			get {
				return m_clipRect;
			}
			set {
				m_clipRect = value;
			}
		}

		internal Pen Pen
		{
			get {
				return m_pen;
			}
		}

		/// <summary>
		/// Pen and the implicit conversion return null after this call.
		/// </summary>
		public void Dispose()
		{
			if (m_pen != null)  
			{
				m_pen.Dispose();
				m_pen = null;
			}
		}

		public static implicit operator Pen(CFPen pen) 
		{
			return pen.Pen;
		}
	}

	internal class CFGraphics
	{ 
		/// <summary>
		/// A dashed line written into pen.Bitmap ignores g and starts its dash pattern at position
		/// 0.
		/// </summary>
		public static void DrawLine(Graphics g, CFPen pen, int x1, int y1, int x2, int y2)
		{
			if (pen == null) {
				return;
			}
			if (pen.Width > 1) {
				DrawFatSolidLine(g, pen, null, x1, y1, x2, y2);
			}
			else {
				if (pen.DashStyle == DashStyle.Solid || pen.Bitmap == null) {
					g.DrawLine(pen.Pen, x1, y1, x2, y2);
				}
				else {
					int cur_pos = 0;                
					DrawLine(pen, x1, y1, x2, y2, ref cur_pos);
				}
			}
		} 

		public static void DrawLine(Graphics g, CFPen pen, Point pt1, Point pt2)
		{
			DrawLine(g, pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
		} 

		/// <summary>
		/// Draws each consecutive pair as its own segment, so fewer than two points draws nothing.
		/// </summary>
		public static void DrawLines(Graphics g, Pen pen, Point[] pts)
		{		
			for (int i = 0; i < pts.Length - 1; i++)  {
				g.DrawLine(pen, pts[i].X, pts[i].Y, pts[i + 1].X, pts[i + 1].Y);
			}
		}

		public static void DrawLines(Graphics g, CFPen pen, Point[] pts) 
		{			
			if (pen == null) {
				return;
			}
			// One brush serves every segment, and a disc of diameter 2r at each segment end covers
			// the notches between quadrilaterals; width 5 gives r = 2 and a 4-pixel disc. The
			// first point gets no disc.
			if (pen.Width > 1)  {
				SolidBrush sb = new SolidBrush(pen.Color);
				int x1, y1, x2, y2;
				int r = (int)Math.Floor(pen.Width / 2);
				for (int i=0; i<pts.Length-1; i++)  {
					x1 = pts[i].X; 
					y1 = pts[i].Y; 
					x2 = pts[i + 1].X; 
					y2 = pts[i + 1].Y;   	
					DrawFatSolidLine(g, pen, sb, x1, y1, x2, y2);
					g.FillEllipse(sb, pts[i+1].X-r, pts[i+1].Y-r, 2*r, 2*r);  
				}
				sb.Dispose();
			}
			else {
				if (pen.DashStyle == DashStyle.Solid || pen.Bitmap == null) {
					DrawLines(g, pen.Pen, pts);
					return;
				}
				// Sharing cur_pos across segments keeps the dash phase continuous through each
				// vertex.
				int cur_pos = 0;
				for (int i=0; i<pts.Length-1; i++)  {
					DrawLine(pen, pts[i].X, pts[i].Y, pts[i + 1].X, pts[i + 1].Y, ref cur_pos); 
				}
			}
		} 

		public static void DrawLines(Graphics g, Pen pen, C1.Win.C1Chart.PointF[] ptfs)
		{	
			DrawLines(g, pen, RoundPoints(ptfs));
		} 

		public static void DrawLines(Graphics g, CFPen pen, C1.Win.C1Chart.PointF[] ptfs)
		{	
			DrawLines(g, pen, RoundPoints(ptfs));
		} 

		public static void DrawLine(Graphics g, Pen pen, Point pt1, Point pt2)
		{
			g.DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
		} 

		public static void DrawLine(Graphics g, Pen pen, C1.Win.C1Chart.PointF pt1, C1.Win.C1Chart.PointF pt2)
		{
			g.DrawLine(pen, CFTools.Round(pt1.X), CFTools.Round(pt1.Y), CFTools.Round(pt2.X), CFTools.Round(pt2.Y));
		}

		public static void DrawLine(Graphics g, Pen pen, float x1, float y1, float x2, float y2)
		{
			g.DrawLine(pen, CFTools.Round(x1), CFTools.Round(y1), CFTools.Round(x2), CFTools.Round(y2));
		}

		public static void DrawLine(Graphics g, CFPen pen, C1.Win.C1Chart.PointF pt1, C1.Win.C1Chart.PointF pt2)
		{
			DrawLine(g, pen, CFTools.Round(pt1.X), CFTools.Round(pt1.Y), CFTools.Round(pt2.X), CFTools.Round(pt2.Y));
		} 

		public static void DrawLinesClippedByCircle(Graphics g, CFPen pen, C1.Win.C1Chart.PointF[] ptfs, Point cp, float rad)
		{
			DrawLinesClippedByCircle(g, pen, ptfs, cp, rad, false);
		}

		/// <summary>
		/// Vertices are rounded and tested against the circle; a segment with both ends inside is
		/// drawn whole, one with a single end inside is drawn from that end to the crossing point,
		/// and one with both ends outside is skipped. connect repeats the test for the closing edge
		/// from the last point back to the first.
		/// </summary>
		public static void DrawLinesClippedByCircle(Graphics g, CFPen pen, C1.Win.C1Chart.PointF[] ptfs, Point cp, float rad, bool connect) 
		{
			if (ptfs.Length > 0) {
				// Squared distances are compared so no square root is needed per vertex.
				float s = rad * rad;
				C1.Win.C1Chart.PointF pt;
				float dx = CFTools.Round(ptfs[0].X) - cp.X;
				float dy = CFTools.Round(ptfs[0].Y) - cp.Y;
				bool prev = (dx * dx + dy * dy <= s);	
				for (int i = 1; i < ptfs.Length; i++) {
					dx = CFTools.Round(ptfs[i].X) - cp.X;
					dy = CFTools.Round(ptfs[i].Y) - cp.Y;
					bool cur = (dx * dx + dy * dy <= s);	
					if (prev && cur) {
						DrawLine(g, pen, ptfs[i - 1], ptfs[i]);
					}
					else if ((prev && !cur) || (!prev && cur)) {
						pt = FindCrossLineCircle(ptfs[i - 1].X, ptfs[i - 1].Y, ptfs[i].X, ptfs[i].Y, cp.X, cp.Y, rad);
						if (prev) {
							DrawLine(g, pen, ptfs[i - 1], pt);
						}
						else {
							DrawLine(g, pen, pt, ptfs[i]);
						}
					}
					prev = cur;
				}
				if (connect) {
					int i = ptfs.Length;
					dx = CFTools.Round(ptfs[0].X) - cp.X;
					dy = CFTools.Round(ptfs[0].Y) - cp.Y;
					bool cur = (dx * dx + dy * dy <= s);	
					if (prev && cur) {
						DrawLine(g, pen, ptfs[i - 1], ptfs[0]);
					}
					else if ((prev && !cur) || (!prev && cur)) {
						pt = FindCrossLineCircle(ptfs[i - 1].X, ptfs[i - 1].Y, ptfs[0].X, ptfs[0].Y, cp.X, cp.Y, rad);
						if (prev) {
							DrawLine(g, pen, ptfs[i - 1], pt);
						}
						else {
							DrawLine(g, pen, pt, ptfs[0]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns Empty when the line misses the circle. A vertical line is solved directly: x =
		/// 3, centre (0,0), r = 5 gives d = 16, y = 4, kept if it lies between y1 and y2. Otherwise
		/// y = Ax + B is substituted into the circle equation, and the root outside the segment's
		/// x-range is swapped for the other root.
		/// </summary>
		private static C1.Win.C1Chart.PointF FindCrossLineCircle(float x1, float y1, float x2, float y2, float xc, float yc, float r) 
		{
			float r2 = r * r;
			float d, k, c, y;
			if (x1 == x2) {
				d = x1 - xc;
				d = r2 - d * d;
				if (d < 0) {
					return C1.Win.C1Chart.PointF.Empty;
				}
				d = (float)Math.Sqrt(d);
				y = yc + d;
				if ((y > y1 && y > y2) || (y < y1 && y < y2)) {
					y = yc - d;
				}
				return new C1.Win.C1Chart.PointF(x1, y);
			}
			float A = (y2 - y1) / (x2 - x1);
			float B = y1 - A * x1;
			float A2 = A * A;
			d = (-2 * A * B * xc + 2 * xc * A * yc - yc * yc + r2 + 2 * B * yc - B * B + A2 * r2 - A2 * xc * xc);
			if (d < 0) {
				return C1.Win.C1Chart.PointF.Empty;
			}
			d = (float)Math.Sqrt(d);
			k = -(A * B - xc - A * yc - d) / (1 + A2);
			if ((k > x1 && k > x2) || (k < x1 && k < x2)) {
				k = -(A * B - xc - A * yc + d) / (1 + A2);
			}
			y = A * k + B;
			return new C1.Win.C1Chart.PointF(k, y);
		}
		
		public static void DrawImage(Graphics g, Image img, System.Drawing.Rectangle r)
		{
			g.DrawImage(img, r, new System.Drawing.Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
		}

		private static Point[] RoundPoints(C1.Win.C1Chart.PointF[] ptfs)
		{
			int n = ptfs.Length;
			Point[] pts = (Point[])System.Array.CreateInstance(typeof(Point), n);
			for (int i = 0; i < n; ++i) {
				pts[i].X = CFTools.Round(ptfs[i].X);
				pts[i].Y = CFTools.Round(ptfs[i].Y);
			}
			return pts;
		}

		public static void DrawPolygon(Graphics g, Pen pen, C1.Win.C1Chart.PointF[] ptfs)
		{
			g.DrawPolygon(pen, RoundPoints(ptfs));
		}

		/// <summary>
		/// Closes the outline by drawing the last point back to the first; that closing edge starts
		/// its dash pattern afresh, and an empty array fails on the index.
		/// </summary>
		public static void DrawPolygon(Graphics g, CFPen pen, C1.Win.C1Chart.PointF[] ptfs)
		{
			Point[] pts = RoundPoints(ptfs);
			DrawLines(g, pen, pts);
			DrawLine(g, pen, pts[pts.Length - 1], pts[0]);
		}

		public static void FillPolygon(Graphics g, Brush brush, C1.Win.C1Chart.PointF[] ptfs)
		{
			int n = ptfs.Length;
			Point[] pts = (Point[])System.Array.CreateInstance(typeof(Point), n);
			for (int i=0; i<n; i++) 
			{
				pts[i].X = CFTools.Round(ptfs[i].X);
				pts[i].Y = CFTools.Round(ptfs[i].Y);
			}
			g.FillPolygon(brush, pts);
		}
		
		/// <summary>
		/// x2 and y2 are width and height; the size is taken from the rounded far edge minus the
		/// rounded near edge, so each edge is placed by rounding its own coordinate.
		/// </summary>
		public static void DrawRectangle(Graphics g, Pen pen, double x1, double y1, double x2, double y2)
		{
			int X1 = CFTools.Round(x1);
			int Y1 = CFTools.Round(y1);
			int X2 = CFTools.Round(x1 + x2) - X1;
			int Y2 = CFTools.Round(y1 + y2) - Y1;
			g.DrawRectangle(pen, X1, Y1, X2, Y2);
		}

		/// <summary>
		/// Pen width is imitated by drawing nested outlines, each shrunk by one pixel on every
		/// side; width 3 draws the rectangle and two smaller ones inside it. Widths that round to
		/// zero or below still draw once.
		/// </summary>
		public static void DrawRectangle(Graphics g, CFPen pen, int x, int y, int w, int h)
		{
			int pw = CFTools.Round(pen.Width);
			if (pw <= 0) 
				pw = 1;
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(x, y, w, h);
			for (int i = 0; i < pw; ++i) 
			{
				g.DrawRectangle(pen.Pen, rect);
				rect.Inflate(-1, -1);
			}
		}

		public static void FillRectangle(Graphics g, Brush brush, double x1, double y1, double x2, double y2)
		{
			int X1 = CFTools.Round(x1);
			int Y1 = CFTools.Round(y1);
			int X2 = CFTools.Round(x1 + x2) - X1;
			int Y2 = CFTools.Round(y1 + y2) - Y1;
			g.FillRectangle(brush, X1, Y1, X2, Y2);	
		}

		public static void FillPie(Graphics g, Brush brush, System.Drawing.Rectangle r, float an, float sw) 
		{
			FillPie(g, brush, r.Left, r.Top, r.Width, r.Height, an, sw);
		}
		
		public static void FillPie(Graphics g, Brush brush, RectangleF rf, float an, float sw) 
		{
			FillPie(g, brush, rf.Left, rf.Top, rf.Width, rf.Height, an, sw);
		}

		/// <summary>
		/// A negative sweep is turned into a positive one ending where it started: an = 30, sw =
		/// -50 becomes an = -20, sw = 50, then an = 340 after adding 360. When the float sum an +
		/// sw equals an despite a positive sweep, the tiny increment keeps the end angle distinct
		/// from the start.
		/// </summary>
		public static void FillPie(Graphics g, Brush brush, float x, float y, float w, float h, float an, float sw) 
		{
			if (sw < 0) 
			{
				an += sw;
				sw = -sw;
			}
			while (an < 0) 
				an += 360;
			
			int rx = CFTools.Round(w / 2);
			int ry = CFTools.Round(h / 2);
			Point ptCenter = new Point(CFTools.Round(x + rx), CFTools.Round(y + ry));
			double af = an;
			double bf = an + sw;
			if (sw > 0 && af == bf) 
				bf += 0.0000001; // to be sure..
			Point [] pts = baseChartUtils.PieToPolygon(ptCenter, af, bf, rx, ry, 2);
			g.FillPolygon(brush, pts); 
		}
		
		public static void DrawPie(Graphics g, Pen pen, System.Drawing.Rectangle r, float an, float sw) 
		{
			DrawPie(g, pen, r.Left, r.Top, r.Width, r.Height, an, sw);
		}
		
		public static void DrawPie(Graphics g, Pen pen, RectangleF rf, float an, float sw) 
		{
			DrawPie(g, pen, rf.Left, rf.Top, rf.Width, rf.Height, an, sw);
		}

		/// <summary>
		/// Normalises angles the same way as FillPie, then outlines the polygon instead of filling
		/// it.
		/// </summary>
		public static void DrawPie(Graphics g, Pen pen, float x, float y, float w, float h, float an, float sw) 
		{
			if (sw < 0) 
			{
				an += sw;
				sw = -sw;
			}
			while (an < 0) 
				an += 360;
			
			int rx = CFTools.Round(w / 2);
			int ry = CFTools.Round(h / 2);
			Point ptCenter = new Point(CFTools.Round(x + rx), CFTools.Round(y + ry));
			double af = an;
			double bf = an + sw;
			if (sw > 0 && af == bf) 
				bf += 0.0000001; // to be sure..
			Point [] pts = baseChartUtils.PieToPolygon(ptCenter, af, bf, rx, ry, 2);
			g.DrawPolygon(pen, pts); 
		}

		public static Region CreateEllipseRegion(System.Drawing.Rectangle rect)
		{
			Region region = new Region(rect);
			return region;
		}

		/// <summary>
		/// Width is imitated by concentric one-pixel ellipses: width 4 starts the rectangle
		/// inflated by -2 and draws at -2, -1, 0 and +1.
		/// </summary>
		public static void DrawEllipse(Graphics g, Pen pen, System.Drawing.Rectangle rect, int width)
		{
			if (width > 1)
			{
				System.Drawing.Rectangle tmpRect = new System.Drawing.Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
				tmpRect.Inflate(-width/2, -width/2);
				for (int i = 0; i < width; i++)
				{
					if (i > 0)
						tmpRect.Inflate(1, 1);
					g.DrawEllipse(pen, tmpRect);
				}
			}
			else
				g.DrawEllipse(pen, rect);
		}

		public static Point[] ArcToPointsF(Point pc, float r, float start, float sweep)
		{ 
			return ArcToPointsF(pc, r, start, sweep, 1f);
		}

		/// <summary>
		/// Angles are in degrees and sweep is clamped to ±360. The point count is |sweep /
		/// minangle|, at least 2; sweep 90 with minangle 1 gives 90 points spaced 90/89 degrees
		/// apart. Consecutive points that round to the same pixel are dropped, so the result can be
		/// shorter.
		/// </summary>
		public static Point[] ArcToPointsF(Point pc, float rad, float start, float sweep, float minangle) 
		{ 
			float a = rad + 0.5f;
			float b = a;
			float xc = pc.X + 0.5f;
			float yc = pc.Y + 0.5f;
			if (sweep < -360) 
				sweep = -360;
			if (sweep > 360) 
				sweep = 360;
			int l = (int)Math.Abs(sweep / minangle);
			if (l <= 1) 
				l = 2;
			Point[] pp = (Point[])System.Array.CreateInstance(typeof(Point), l);
			float da = sweep / (l - 1);
			int p = 0;
			for (int i = 0; i < l; ++i) 
			{
				double alpha = (start + i * da) / 180 * Math.PI;
				pp[p] = new Point();
				pp[p].X = CFTools.Round(xc + (float)(a * Math.Cos(alpha)));
				pp[p].Y = CFTools.Round(yc + (float)(b * Math.Sin(alpha)));
				if (i == 0 || pp[p - 1].X != pp[p].X || pp[p - 1].Y != pp[p].Y) 
					p++;
			}
			Point[] res = (Point[])System.Array.CreateInstance(typeof(Point), p);
			System.Array.Copy(pp, res, p);
			return res;
		}

		/// <summary>
		/// Length of the dash period in pixels; cur_pos wraps to zero when it reaches this value.
		/// </summary>
		private static int GetNMask(DashStyle ds)
		{
			switch (ds)
			{
				case DashStyle.DashDot:
					return 10;
				case DashStyle.DashDotDot:
					return 15;
				default:
					return 8;
			}
		}

		/// <summary>
		/// Bit cur_pos of the mask decides whether the pixel at that place in the period is set.
		/// The default mask of zero is not reached by solid lines, which take the Graphics path.
		/// </summary>
		private static int GetMask(DashStyle ds)
		{
			switch (ds)
			{							   
				case DashStyle.Dash:   // - - - - - -
					return 0x000f;
				case DashStyle.Dot:    // . . . . . 
					return 0x0033;
				case DashStyle.DashDot:  // _ . _ . _ . _ . 
					return 0x00cf;
				case DashStyle.DashDotDot:  // _ . . _ . . _ . . _ . . _ . . _ . . _ 
					return 0x199f;
				default:
					return 0x0000;
			}
		}

		/// <summary>
		/// Each end is offset by half the width along the perpendicular to form a quadrilateral:
		/// (0,0) to (10,0) at width 4 gives z = 0.2, my = 2 and corners (0,-2), (10,-2), (10,2),
		/// (0,2). A brush passed in is reused; otherwise a temporary one is created and disposed
		/// here.
		/// </summary>
		public static void DrawFatSolidLine(Graphics g, CFPen pen, SolidBrush sb, float x1, float y1, float x2, float y2)
		{		
			double w = pen.Width / 2;
			double dx = x2 - x1;
			double dy = y2 - y1;
			double z = w / Math.Sqrt(dx * dx + dy * dy);
			double mx = dy * z;
			double my = dx * z;			
			Point[] pts = (Point[])System.Array.CreateInstance(typeof(Point), 4);
			pts[0] = new Point(CFTools.Round(x1 + mx), CFTools.Round(y1 - my));
			pts[1] = new Point(CFTools.Round(x2 + mx), CFTools.Round(y2 - my));
			pts[2] = new Point(CFTools.Round(x2 - mx), CFTools.Round(y2 + my));
			pts[3] = new Point(CFTools.Round(x1 - mx), CFTools.Round(y1 + my));
			bool f = false;
			if (sb == null) {
				sb = new SolidBrush(pen.Color);
				f = true;
			}
			g.FillPolygon(sb, pts);
			if (f) {
				sb.Dispose();
			}
		}

		/// <summary>
		/// Bresenham rasteriser: for a steep line the axes are swapped so the loop always steps
		/// along the longer one, and d decides when to step the shorter one. cur_pos advances once
		/// per pixel, drawn or not, and is handed back to the caller. Pen width is not used here.
		/// </summary>
		public static void DrawLine(CFPen pen, int x1, int y1, int x2, int y2, ref int cur_pos)
		{	
			int x = x1, y = y1;
			int dx = x2 - x1, dy = y2 - y1, xi = 1, yi = 1, d, incrE, incrNE;
			int l; 
			bool steep = false;
			int mask = GetMask(pen.DashStyle); 
			int n = GetNMask(pen.DashStyle);
			if (dx < 0) {
				xi = -1;
				dx = -dx;
			}
			if (dy < 0) {
				yi = -1;
				dy = -dy;
			}
			if (dy > dx) {				
				steep = true;		
				l = dx;
				dx = dy;
				dy = l;
			} 
			incrNE = dx << 1;
			incrE = dy << 1;
			d = -dx;
			Bitmap bm = pen.Bitmap; 
			System.Drawing.Rectangle rect;
			// Runs dx + 1 times, so both end pixels are visited.
			while (dx-- >= 0) {
				rect = new System.Drawing.Rectangle(0, 0, bm.Width, bm.Height);
				if (!pen.ClipRect.IsEmpty) {
					rect.Intersect(pen.ClipRect);
				}
				int mk = 1 << cur_pos;
				mk &= mask;
				// A pixel is set only when it lies inside the bitmap and clip rectangle and its
				// mask bit is on.
				if (x >= rect.Left && y >= rect.Top && x < rect.Right && y < rect.Bottom && mk != 0) {
					bm.SetPixel(x, y, pen.Color);
				}
				if ((d += incrE) > 0) {
					if (steep) {
						x += xi;
					}
					else {
						y += yi;
					}	
					d -= incrNE;
				}
				if (steep) {
					y += yi;
				}
				else {
					x += xi;
				}
				if (++cur_pos >= n) {
					cur_pos = 0;
				}
			}
		}

		public static SizeF MeasureString(Graphics g, string s, System.Drawing.Font f)
		{
			return MeasureString(g, s, f, false);
		}

		/// <summary>
		/// Padding scales with font size: a 10-point font gains 4 in width and 2 in height with
		/// margins, and italic adds 3 more in width.
		/// </summary>
		public static SizeF MeasureString(Graphics g, string s, System.Drawing.Font f, bool usemargin)
		{
			SizeF size = g.MeasureString(s, f);
			if (usemargin) {
				size.Width += f.Size * .4f;
				size.Height += f.Size * .2f;
			}
			if ((f.Style & System.Drawing.FontStyle.Italic) != 0) {
				size.Width += f.Size * .3f;
			}
			return size;
		}
	}
}
