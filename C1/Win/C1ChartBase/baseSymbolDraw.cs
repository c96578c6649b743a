using System;
using System.Drawing;
using C1.Win.C1Chart;

#if DESIGN
#elif WPF
using System.Windows.Media;
using PointF = System.Windows.Point;
using Pen = System.Windows.Media.Pen;
using Brush = System.Windows.Media.Brush;
#else
using PointF = C1.Win.C1Chart.PointF;
#endif

namespace C1.Win.C1ChartBase
{
#if GRAPH

    internal class baseSymbolDraw
    {
        const float Sqrt2 = 1.414213562373f;
        const float divSqrt2 = 1.0f / Sqrt2;
        const float Sqrt3 = 1.732050807568f;
        const float divSqrt3 = 1.0f / Sqrt3;
        const float div3 = 1.0f / 3.0f;
        Matrix m_transform;
        Color m_color;
        int m_size;
        SymbolShapeEnum m_SymbolShape;
        int m_actualSize;
        Brush m_brush;
        Pen m_pen;
        Point[] m_points;
        private void init(SymbolShapeEnum type, Color color, int size, Matrix transform)
        {
            m_SymbolShape = type;
            m_color = color;
            m_size = size;
            m_actualSize = size;
            if ((transform != null))
            {
#if DESIGN || WPF
				m_transform = transform;
#else
                m_transform = transform.Clone();
#endif
            }
            else
            {
                m_transform = null;
            }
        }
        public void Dispose()
        {
            if (m_transform != null)
            {
                m_transform.Dispose();
                m_transform = null;
            }
            if (m_brush != null)
            {
                m_brush.Dispose();
                m_brush = null;
            }
            if (m_pen != null)
            {
                m_pen.Dispose();
                m_pen = null;
            }
        }
        public baseSymbolDraw()
        {
            init(SymbolShapeEnum.None, Color.Black, 0, null);
        }
        public baseSymbolDraw(SymbolShapeEnum type, Color color, int size)
        {
            init(type, color, size, null);
        }
        public baseSymbolDraw(SymbolShapeEnum type, Color color, int size, Matrix transform)
        {
            init(type, color, size, transform);
        }
        internal int asInt(float fval)
        {
            return baseChartUtils.AsInt(fval);
        }
        internal int asInt(double fval)
        {
            return baseChartUtils.AsInt(fval);
        }
        public Color Color
        {
            get { return m_color; }
            set
            {
                if (!m_color.Equals(value))
                {
                    if (m_brush != null) { m_brush.Dispose(); m_brush = null; }
                    if (m_pen != null) { m_pen.Dispose(); m_pen = null; }
                }
                m_color = value;
            }
        }
        public int Size
        {
            get { return m_size; }
            set
            {
                if (m_size != value)
                {
                    m_points = null;
                    if (m_pen != null) { m_pen.Dispose(); m_pen = null; }
                }
                m_size = value;
                m_actualSize = m_size;
            }
        }
        public SymbolShapeEnum Type
        {
            get { return m_SymbolShape; }
            set
            {
                if (m_SymbolShape != value)
                {
                    m_points = null;
                }
                m_SymbolShape = value;
            }
        }
        public Matrix Transform
        {
            get { return m_transform; }
            set
            {
                Matrix old = m_transform;
                if (value == null)
                {
                    m_transform = null;
                }
                else
                {
#if DESIGN || WPF
					m_transform = value;
#else
                    m_transform = value.Clone();
#endif
                }
#if !(DESIGN || WPF)
                if (old != null)
                    old.Dispose();
#endif
                m_points = null;
            }
        }
        private bool drawPrep(ref PointF pf)
        {
            if (m_SymbolShape == SymbolShapeEnum.None)
            {
                return false;
            }
            if (m_pen == null)
            {
                m_pen = new Pen(m_color);
            }
            if (m_brush == null)
            {
                m_brush = new SolidBrush(m_color);
            }
            if (m_transform != null)
            {
#if DESIGN || WPF
				pf = m_transform.Transform(pf);
#else
                PointF[] tmpf = { pf };
                m_transform.TransformPoints(tmpf);
                pf = tmpf[0];
#endif
            }
            return true;
        }
        Point[] getAdjustedPoints(PointF p)
        {
            Point[] res = (Point[])m_points.Clone();
            for (int i = 0; i < res.Length; i++)
            {
                res[i].X += (int)Math.Round(p.X, 0);
                res[i].Y += (int)Math.Round(p.Y, 0);
            }
            return res;
        }
        internal void drawCircle(Graphics g, PointF p, bool fill)
        {
            if (!drawPrep(ref p))
                return;
            if (m_points == null)
            {
                int halfSize = ((m_size + 1) >> 1);
                m_points = new Point[] { new Point(-halfSize, -halfSize), new Point(halfSize + halfSize, halfSize + halfSize) };
                m_actualSize = 2 * halfSize + 1;
            }
            //draw symbol
            int dx = (int)Math.Round(p.X, 0);
            int dy = (int)Math.Round(p.Y, 0);
            g.DrawEllipse(m_pen, m_points[0].X + dx, m_points[0].Y + dy, m_points[1].X + 0, m_points[1].Y + 0);
            if (fill)
                g.FillEllipse(m_brush, m_points[0].X + dx, m_points[0].Y + dy, m_points[1].X + 0, m_points[1].Y + 0);
        }
        internal void drawSquare(Graphics g, PointF p, bool fill)
        {
            if (!drawPrep(ref p))
                return;
            if (m_points == null)
            {
                int halfSize = ((m_size + 1) >> 1);
                m_points = new Point[] { new Point(-halfSize, -halfSize), new Point(halfSize + halfSize, halfSize + halfSize) };
                m_actualSize = 2 * halfSize + 1;
            }
            //draw symbol
            int dx = (int)Math.Round(p.X, 0);
            int dy = (int)Math.Round(p.Y, 0);
            g.DrawRectangle(m_pen, m_points[0].X + dx, m_points[0].Y + dy, m_points[1].X, m_points[1].Y);
            if (fill)
                g.FillRectangle(m_brush, m_points[0].X + dx, m_points[0].Y + dy, m_points[1].X, m_points[1].Y);
        }
        internal void drawDiamond(Graphics g, PointF p, bool fill)
        {
            if (!drawPrep(ref p))
                return;
            if (m_points == null)
            {
                int halfSize = ((m_size + 1) >> 1);
                m_points = new Point[] { new Point(0, -halfSize), new Point(halfSize, 0), new Point(0, halfSize), new Point(-halfSize, 0) };
                m_actualSize = 2 * halfSize + 1;
            }
            //draw symbol
            Point[] adjPoints = getAdjustedPoints(p);
            g.DrawPolygon(m_pen, adjPoints);
            if (fill)
                g.FillPolygon(m_brush, adjPoints);
        }
        internal void drawVerticalLine(Graphics g, PointF p)
        {
            if (!drawPrep(ref p))
                return;
            if (m_points == null)
            {
                int halfSize = ((m_size + 1) >> 1);
                m_points = new Point[] { new Point(0, -halfSize), new Point(0, halfSize) };
                m_actualSize = 2 * halfSize + 1;
            }
            //draw symbol
            Point[] adjPoints = getAdjustedPoints(p);
            CFGraphics.DrawLines(g, m_pen, adjPoints);
        }
        internal void drawHorizontalLine(Graphics g, PointF p)
        {
            if (!drawPrep(ref p))
                return;
            if (m_points == null)
            {
                int halfSize = ((m_size + 1) >> 1);
                m_points = new Point[] { new Point(-halfSize, 0), new Point(halfSize, 0) };
                m_actualSize = 2 * halfSize + 1;
            }
            //draw symbol
            Point[] adjPoints = getAdjustedPoints(p);
            CFGraphics.DrawLines(g, m_pen, adjPoints);
        }
        internal void drawCross(Graphics g, PointF p)
        {
            if (!drawPrep(ref p))
                return;
            if (m_points == null)
            {
                int halfSize = ((m_size + 1) >> 1);
                m_points = new Point[] { new Point(-halfSize, 0), new Point(halfSize, 0), new Point(0, -halfSize), new Point(0, halfSize) };
                m_actualSize = 2 * halfSize + 1;
            }
            //draw symbol
            Point[] adjPoints = getAdjustedPoints(p);
            CFGraphics.DrawLine(g, m_pen, adjPoints[0], adjPoints[1]);
            CFGraphics.DrawLine(g, m_pen, adjPoints[2], adjPoints[3]);
        }
        internal void drawDiagCross(Graphics g, PointF p)
        {
            if (!drawPrep(ref p))
                return;
            if (m_points == null)
            {
                int halfSize = ((m_size + 1) >> 1);
                int size = (int)(halfSize * divSqrt2);
                m_points = new Point[] { new Point(-size, -size), new Point(size, size), new Point(-size, size), new Point(size, -size) };
                m_actualSize = 2 * size + 1;
            }
            //draw symbol
            Point[] adjPoints = getAdjustedPoints(p);
            CFGraphics.DrawLine(g, m_pen, adjPoints[0], adjPoints[1]);
            CFGraphics.DrawLine(g, m_pen, adjPoints[2], adjPoints[3]);
        }
        internal void drawStar(Graphics g, PointF p)
        {
            if (!drawPrep(ref p))
                return;
            if (m_points == null)
            {
                int halfSize = ((m_size + 1) >> 1);
                int size = asInt((float)(halfSize * divSqrt2));
                m_points = new Point[] { new Point(-halfSize, 0), new Point(halfSize, 0), new Point(0, -halfSize), new Point(0, halfSize), new Point(-size, -size), new Point(size, size), new Point(-size, size), new Point(size, -size) };
                m_actualSize = 2 * halfSize + 1;
            }
            //draw symbol
            Point[] adjPoints = getAdjustedPoints(p);
            CFGraphics.DrawLine(g, m_pen, adjPoints[0], adjPoints[1]);
            CFGraphics.DrawLine(g, m_pen, adjPoints[2], adjPoints[3]);
            CFGraphics.DrawLine(g, m_pen, adjPoints[4], adjPoints[5]);
            CFGraphics.DrawLine(g, m_pen, adjPoints[6], adjPoints[7]);
        }
        internal void drawTriangle(Graphics g, PointF p, bool fill, bool inverted)
        {
            if (!drawPrep(ref p))
                return;
            if (m_points == null)
            {
                int lineHeight = asInt(m_size * div3 + 0.5);
                int halfWidth = asInt(m_size * divSqrt3 + 0.5);
                //TriangleHeight
                if (inverted)
                    lineHeight = -lineHeight;
                m_points = new Point[] { new Point(0, -(lineHeight + lineHeight)), new Point(halfWidth, lineHeight), new Point(-halfWidth, lineHeight) };
                m_actualSize = 3 * Math.Abs(lineHeight) + 1;
            }
            Point[] adjPoints = getAdjustedPoints(p);
            g.DrawPolygon(m_pen, adjPoints);
            if (fill)
                g.FillPolygon(m_brush, adjPoints);
        }
        internal int actualSize
        {
            get
            {
                return m_actualSize;
            }
        }
        public void Draw(Graphics g, PointF pf)
        {
            switch (m_SymbolShape)
            {
                case SymbolShapeEnum.Box:
                    drawSquare(g, pf, true);
                    break;
                case SymbolShapeEnum.Circle:
                    drawCircle(g, pf, false);
                    break;
                case SymbolShapeEnum.Cross:
                    drawCross(g, pf);
                    break;
                case SymbolShapeEnum.DiagCross:
                    drawDiagCross(g, pf);
                    break;
                case SymbolShapeEnum.Diamond:
                    drawDiamond(g, pf, true);
                    break;
                case SymbolShapeEnum.Dot:
                    drawCircle(g, pf, true);
                    break;
                case SymbolShapeEnum.HorizontalLine:
                    drawHorizontalLine(g, pf);
                    break;
                case SymbolShapeEnum.InvertedTri:
                    drawTriangle(g, pf, true, true);
                    break;
                case SymbolShapeEnum.OpenDiamond:
                    drawDiamond(g, pf, false);
                    break;
                case SymbolShapeEnum.OpenInvertedTri:
                    drawTriangle(g, pf, false, true);
                    break;
                case SymbolShapeEnum.OpenTri:
                    drawTriangle(g, pf, false, false);
                    break;
                case SymbolShapeEnum.Square:
                    drawSquare(g, pf, false);
                    break;
                case SymbolShapeEnum.Star:
                    drawStar(g, pf);
                    break;
                case SymbolShapeEnum.Tri:
                    drawTriangle(g, pf, true, false);
                    break;
                case SymbolShapeEnum.VerticalLine:
                    drawVerticalLine(g, pf);
                    break;
            }
        }

        public void Draw(Graphics g, Point p)
        {
            PointF pf = new PointF(p.X, p.Y);
            Draw(g, pf);
        }
    }

#endif //GRAPH
}//namespace
