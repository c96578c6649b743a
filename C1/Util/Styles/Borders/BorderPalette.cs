using System;
using System.Drawing;
using C1.Win.C1Chart;

namespace C1.Util.Styles.Borders {
    #region BorderRaised & BorderInset

    // style can be created with any color and will use it to create a raised border
    public class BorderRaised : BorderSys3D {
        public BorderRaised() {
            _init(Color.Empty, 1, true);
        }
        public BorderRaised(Color color, int thickness) {
            _init(color, thickness, true);
        }
    }

    // style can be created with any color and will use it to create an inset border
    public class BorderInset : BorderSys3D {
        public BorderInset() {
            _init(Color.Empty, 1, false);
        }
        public BorderInset(Color color, int thickness) {
            _init(color, thickness, false);
        }
    }
    #endregion

    #region BorderBevel
    // RaisedBevel - dark outer edge (right and bottom) with a light inner edge (left and top)
    public class BorderRaisedBevel : BorderCompound {
        private void _init(Color c, int thickness) {
            Color light, dark;
            getLightAndDark(c, out light, out dark);
            m_Color = c;
            m_beveled = true;
            m_Outer = new Border(dark, 0, 1, 0, 1);
            m_Inner = new Border(light, 1, 0, 1, 0);
            Thickness = thickness;
            m_BorderStyle = BorderStyleEnum.RaisedBevel;
        }

        public BorderRaisedBevel() {
            _init(Color.Empty, 1);
        }
        public BorderRaisedBevel(int thickness) {
            _init(Color.Empty, thickness);
        }
        public BorderRaisedBevel(Color color, int thickness) {
            _init(color, thickness);
        }

        public override Color Color {
            get { return m_Color; }
            set {
                Color light, dark;
                getLightAndDark(value, out light, out dark);
                m_Outer.Color = dark;
                m_Inner.Color = light;
                m_Color = value;
            }
        }
    }

    // InsetBevel - light outer edge (right and bottom) with a dark inner edge (left and top)
    public class BorderInsetBevel : BorderCompound {

        private void _init(Color c, int thickness) {
            Color light, dark;
            getLightAndDark(c, out light, out dark);
            m_Color = c;
            m_beveled = true;
            m_Outer = new Border(light, 0, 1, 0, 1);
            m_Inner = new Border(dark, 1, 0, 1, 0);
            Thickness = thickness;
            m_BorderStyle = BorderStyleEnum.InsetBevel;
        }

        public BorderInsetBevel() {
            _init(Color.Empty, 1);
        }
        public BorderInsetBevel(int thickness) {
            _init(Color.Empty, thickness);
        }
        public BorderInsetBevel(Color color, int thickness) {
            _init(color, thickness);
        }

        public override Color Color {
            get { return m_Color; }
            set {
                Color light, dark;
                getLightAndDark(value, out light, out dark);
                m_Outer.Color = light;
                m_Inner.Color = dark;
                m_Color = value;
            }
        }
    }
    #endregion

    #region BorderMulti
    // open-ended border class - can add on as many Outer and Inner borders as needed
    // and it will nest them all together
    public class BorderMulti : BorderCompound {
        protected BorderMulti() { }

        // Build a border of several levels
        // color - color used for every level
        // levels - the number of borders, minimum of two
        // thickness - thickness to use for borders
        // spacing - space between each border
        public BorderMulti(Color color, int levels, int thickness) {
            BuildMultiBorder(color, levels, thickness, thickness);
        }

        public BorderMulti(Color color, int levels, int thickness, int spacing) {
            BuildMultiBorder(color, levels, thickness, spacing);
        }

        // create an open ended border with alternating borders and gaps
        public BorderMulti(Color color, int[] thickness) {
            // array is an alternating list of border thickness and spaces.
            //..minimum would be border, space, border (three values) 
            // or border, border with zero size gap between them.
            if (thickness.Length < 3) {
                throw new ArgumentException("BorderMulti needs an array with at least three values."); 
            }
            m_Outer = new Border(color, thickness[0]);

            for (int i = 1; i < (thickness.Length - 1); i += 2) {
              AddInner(new BorderEmpty(thickness[i]));
              AddInner(new Border(color, thickness[i+1]));
            }
        }
        
        // builds 'levels' borders of the given color separated by 'spacing'.
        protected void BuildMultiBorder(Color color, int levels, int thickness, int spacing) {
            // require a minimum of two levels
            if (levels < 2) {
                throw new ArgumentException("BorderMulti needs at least two levels");
            }

            m_Outer = new Border(color, thickness);

            for (; levels > 1; levels-- ) {
                AddInner(new BorderEmpty(spacing));
                AddInner(new Border(color, thickness));
            }
        }

        // or if you have fine-control needs, provide a nested pair of borders. 'outer'
        // is the outer border and 'inner' is what's nested inside of that.
        public BorderMulti(Border outer, Border inner) {
            m_Outer = outer;
            m_Inner = inner;
        }

        public override void AddOuter(Border b) {
            if (m_Outer == null) {
                m_Outer = b;
            } else {
                m_Outer = new BorderMulti(b, m_Outer);
            }
        }

        public override void AddInner(Border b) {
            if (m_Inner == null) {
                m_Inner = b;
            } else {
                m_Inner = new BorderMulti(m_Inner, b);
            }
        }

        public override Color Color {
            get { return m_Outer.Color;}
            set {
                m_Color = value;
                m_Outer.Color = value;
                m_Inner.Color = value;
            }
        }

        public override void Render(Graphics g, Rectangle r) {
            m_Outer.Render(g, r);
            r = m_Outer.InnerRect(r);
            m_Inner.Render(g, r);
        }

    }

    // Groove - rendered inset outer, raised inner edges, 
    public class BorderGroove : BorderMulti {

        public BorderGroove() {
            m_Outer = new BorderInsetBevel();
            m_Inner = new BorderRaisedBevel();
            m_BorderStyle = BorderStyleEnum.Groove;
        }

        public BorderGroove(Color color, int thickness) {
            m_Outer = new BorderInsetBevel(color, thickness);
            m_Inner = new BorderRaisedBevel(color, thickness);
            m_BorderStyle = BorderStyleEnum.Groove;
        }
    }

    // Fillet - rendered with raised outer, inset inner edges
    public class BorderFillet : BorderMulti {

        public BorderFillet() {
            m_Outer = new BorderRaisedBevel();
            m_Inner = new BorderInsetBevel();
            m_BorderStyle = BorderStyleEnum.Fillet;
        }
        
        public BorderFillet(Color color, int thickness) {
            m_Color = color;
            m_Outer = new BorderRaisedBevel(color, thickness);
            m_Inner = new BorderInsetBevel(color, thickness);
            m_BorderStyle = BorderStyleEnum.Fillet;
        }
    }

    // double with a gap equal to the thickness, equivalent to spacing=thickness
    public class BorderDouble : BorderMulti {
        public BorderDouble(Color color, int thickness) {
            BuildMultiBorder(color, 2, thickness, thickness);
            m_BorderStyle = BorderStyleEnum.Double;
        }

        // double with gap defined
        public BorderDouble(Color color, int thickness, int spacing) {
            BuildMultiBorder(color, 2, thickness, spacing);
            m_BorderStyle = BorderStyleEnum.Double;
        }
    }
    #endregion

    #region BorderPen
    // Pen Based Borders

    // base class for borders drawn with a pen
    public class BorderPen : Border {
        protected internal Pen m_Pen = null;

        protected BorderPen() { }

        // border draws with the given pen and takes ownership of it
        public BorderPen(Pen pen) {
            SetPen(pen);
        }
        
        public new void Dispose() {
            base.Dispose();
            if (m_Pen != null) {
                m_Pen.Dispose();
                m_Pen = null;
            }
        }
        
        protected void SetPen(Pen pen) {
            if (m_Pen != null) m_Pen.Dispose();
            m_Pen = pen;
            int one = 1;
            m_Insets = new C1.Win.C1ChartBase.Margins(one, one, one, one);  // thickness of a pen is 1.0
        }

        public override bool IsOpaque() {
            return false;
        }

        public override int Thickness {
            get { return 1; }
            set { m_Insets = new C1.Win.C1ChartBase.Margins(1,1,1,1); }
        }
        
        public override Color Color {
            get { return m_Pen.Color; }
            set { m_Pen.Color = value; }
        }

        public override void Render(Graphics g, Rectangle r) {
            bool odd = ((m_Insets.Left % 2) != 0);
            int halfsize = intDiv(m_Insets.Left, 2);
            r.Inflate(-halfsize, -halfsize);
            if (odd) {
                r.Height -= 1;
                r.Width -= 1;
            }

            // infinitesimal or zero dimension rects do not make sense in palette borders.
            // return silently and do nothing if this occurs
            if (r.Width <= 0 || r.Height <= 0) return;

            g.DrawRectangle(m_Pen, r);
        }
    }

    // Dashed border drawn with a one pixel pen
    public class BorderDashed : BorderPen {
        // just make a solid line
        public BorderDashed(Color color, int thickness) {
            Pen pen = new Pen(color);
            SetPen(pen);
            m_BorderStyle = BorderStyleEnum.Dashed;
        }

        public BorderDashed(Color color, int thickness, C1.Win.C1ChartBase.DashStyle style) {
            Pen pen = new Pen(color);
            pen.DashStyle = (System.Drawing.Drawing2D.DashStyle)style;
            SetPen(pen);
            m_BorderStyle = BorderStyleEnum.Dashed;
        }
    }
    #endregion
}
