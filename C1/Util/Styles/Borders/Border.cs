/*
 * Defines borders that paint margins around a rectangle. A plain Border fills four side bands with
 * one brush, either as mitred trapezoids or as flat rectangles. BorderEmpty reserves the same
 * space but draws nothing. BorderCompound stacks an outer and an inner border and adds their
 * insets. BorderSys3D builds raised or inset edges from two one-pixel borders in system colors.
 * The inset margins decide the space each side takes, InnerRect and Render both read them through
 * GetInsets, and the Thickness setter rescales them in proportion.
 */
using System;
using System.Drawing;
using XPS = C1.Win.C1ChartBase;
using C1.Util.Styles; // this portion because we refer to C1.Util.Styles.StyleContext
// haven't ported StyleContext to C1Util yet

namespace C1.Util.Styles.Borders
{
	public class Border:IDisposable
	{
		//how much space we need at each size
		internal XPS.Margins m_Insets = new XPS.Margins(0, 0, 0, 0);
		/// <summary>
		/// With the default None, Render draws nothing until a constructor or subclass sets another
		/// style.
		/// </summary>
		internal BorderStyleEnum m_BorderStyle = BorderStyleEnum.None;

		//the size of the border
		//  the interior space has to be (Thickness - tanVal) around
		internal int m_Thickness = 1;
		/// <summary>
		/// One brush paints all four sides. Dispose and the Color setter both dispose it, so a
		/// brush passed to a constructor is disposed along with this border.
		/// </summary>
		internal System.Drawing.Brush m_Brush;

		/// <summary>
		/// When true, Render draws each side as a trapezoid whose corners meet on diagonals. When
		/// false, each side is a plain rectangle and the corners overlap.
		/// </summary>
		internal bool m_beveled = true;
		/// <summary>
		/// constructors
		/// </summary>
		public Border()
		{
		}

		/// <summary>
		/// A thickness of 2 gives insets 2,2,2,2.
		/// </summary>
		public Border(System.Drawing.Brush brush, int thickness)
		{
			_init(
				BorderStyleEnum.Solid,
				brush,
				thickness);
			// insets are same in all directions
			m_Insets = new XPS.Margins(thickness, thickness,
				thickness, thickness);
		}
		public Border(BorderStyleEnum bstyle, System.Drawing.Brush brush, int thickness) 
		{

			_init(bstyle, brush, thickness);
			m_Insets = new XPS.Margins(thickness, thickness,
				thickness, thickness);
		}
		/// <summary>
		/// The per-side form keeps m_Thickness at 1, so a later Thickness of 3 turns insets 1,0,1,0
		/// into 3,0,3,0.
		/// </summary>
		public Border(System.Drawing.Brush brush, int left,
			int right, int top, int bottom)
		{
			_init(
				BorderStyleEnum.Solid,
				brush,
				1);
			m_Insets = new XPS.Margins(
				left, right, top, bottom);
		}

		/// <summary>
		/// Builds its own SolidBrush from the color, which Dispose later releases.
		/// </summary>
		public Border(System.Drawing.Color color, int thickness)
		{
			_init(BorderStyleEnum.Solid,
				new System.Drawing.SolidBrush(color),
				thickness);
			// insets are same in all directions
			m_Insets = new XPS.Margins(thickness, thickness,
				thickness, thickness);
		}
		public Border(BorderStyleEnum bstyle, System.Drawing.Color color, int thickness) 
		{

			_init(
				bstyle,
				new System.Drawing.SolidBrush(color),
				thickness);
			// insets are same in all directions
			m_Insets = new XPS.Margins(thickness, thickness,
				thickness, thickness);
		}
		public Border(System.Drawing.Color color, int left,
			int right, int top, int bottom)
		{
			_init(
				BorderStyleEnum.Solid,
				new System.Drawing.SolidBrush(color),
				1);
			m_Insets = new XPS.Margins(
				left, right, top, bottom);
		}


		/// <summary>
		/// Sets only style, brush and thickness, so each constructor assigns m_Insets after calling
		/// it.
		/// </summary>
		private void _init(BorderStyleEnum bs, System.Drawing.Brush brush, int thickness)
		{
			m_BorderStyle = bs;

			m_Brush = brush;
			m_Thickness = thickness;
		}

		public BorderStyleEnum BorderStyle
		{
			get { return m_BorderStyle; }
		}
		//
		// 2.0
		// following two methods allow us to enforce color
		// equality between peer colors that are used
		// for 3d border computation
		//
        public virtual System.Drawing.Color Color
        {
            // Gradient, texture and missing brushes all report black, so the value is faithful
            // only for a SolidBrush.
            get
            {
                if (m_Brush is SolidBrush)
                    return ((SolidBrush)m_Brush).Color;
                else
                    return Color.Black;
            }
            // The old brush is disposed before it is replaced. A border without a brush gains one
            // here, which makes IsOpaque true.
            set
            {
                if (m_Brush != null)
                    m_Brush.Dispose();
                m_Brush = new SolidBrush(value);
            }
        }

        // must be public for VB ?
        public virtual int Thickness
        {
            get
            {
                return m_Thickness;
            }
            set
            {
                // Zero and negative values clamp to 1, which keeps m_Thickness positive as the
                // divisor below.
                if (value <= 0)
                    value = 1;
                if (value != m_Thickness)
                {
                    // Each inset scales by new/old thickness with truncating division: inset 3
                    // going from thickness 2 to 3 becomes 3*3/2 = 4. Shrinking can zero a small
                    // inset (1*1/3 = 0), and that zero stays zero if thickness grows again.
                    if (m_Thickness > 0)
                    {
                        m_Insets.Left = intDiv(m_Insets.Left * value, m_Thickness);
                        m_Insets.Right = intDiv(m_Insets.Right * value, m_Thickness);
                        m_Insets.Top = intDiv(m_Insets.Top * value, m_Thickness);
                        m_Insets.Bottom = intDiv(m_Insets.Bottom * value, m_Thickness);
                    }
                    m_Thickness = value;
                }
            }
        }

        /// <summary>
        /// For a compound border, GetInsets returns the summed insets of its parts, so the whole
        /// stack is removed from r.
        /// </summary>
        public Rectangle InnerRect (Rectangle r)
        {
            XPS.Margins m = GetInsets();
            return StyleContext.InnerRect(r, m);
        }

        public virtual bool IsOpaque ()
        {
            // A border counts as opaque exactly when it holds a brush. BorderEmpty never gets one.
            return m_Brush != null;
        }

        internal virtual XPS.Margins GetInsets ()
        {
            // Returns a clone so Render can clamp the margins without touching m_Insets.
            return (XPS.Margins)(m_Insets.Clone());
        }

        /// <summary>
        /// Draws nothing for the Empty and None styles, for a border without a brush, or for a
        /// rectangle with no width or height.
        /// </summary>
        public virtual void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r)
        {
            // ignore spacing for now

            if (m_BorderStyle != Borders.BorderStyleEnum.Empty && 
                m_BorderStyle != BorderStyleEnum.None)
            {
                // Calculate insets within bounds given by r.
                // Normal insets are 0/1/2 depending on border,
                // but this could go over the bounds.

                int w = r.Width;
                int h = r.Height;

                // sanity check
                if (m_Brush == null || w <= 0 || h <= 0)
                    return ;

                XPS.Margins m = GetInsets();

                // Each inset is capped at the rectangle's width or height, so a left inset of 5 on
                // a 3-pixel-wide rectangle paints only 3 pixels. Opposite sides can still overlap.
                if (m.Left > w)
                    m.Left = w;
                if (m.Right > w)
                    m.Right = w;
                if (m.Top > h)
                    m.Top = h;
                if (m.Bottom > h)
                    m.Bottom = h;

                // In flat mode each side is a full-length rectangle, so the corners are painted
                // twice.
                if (m_beveled == false)
                {
                    if(m.Left > 0)
                        g.FillRectangle(m_Brush, r.X, r.Y, m.Left, r.Height);
                    if(m.Top > 0)
                        g.FillRectangle(m_Brush, r.X, r.Y, r.Width, m.Top);
                    if(m.Right > 0)
                        g.FillRectangle(m_Brush, r.X + r.Width - m.Right, r.Y, m.Right, r.Height);
                    if (m.Bottom > 0)
                        g.FillRectangle(m_Brush, r.X, r.Y+r.Height - m.Bottom, r.Width, m.Bottom);
                }
                else
                {
                    // One four-point array is reused for every side. All four points are
                    // reassigned before each FillPolygon.
                    Point[] poly = new Point[4];
                    int off = 0;

                    // The left band runs full height at r.Left, and its inner edge at Left+m.Left
                    // is cut to the top and bottom insets. Where an adjacent inset is 0, the
                    // band's own width is used, giving a 45-degree cut. For r = (0,0,10,10) with
                    // left 2 and top and bottom 1, the points are (0,0),(2,1),(2,9),(0,10).
                    if (m.Left > 0 )
                    {
                        off = m.Left;
                        poly[0].X = r.Left;
                        poly[0].Y = r.Top;
                        poly[1].X = poly[0].X + off;
                        poly[1].Y = poly[0].Y;

                        if (m.Top > 0)
                            poly[1].Y += m.Top;
                        else poly[1].Y += off;

                        poly[2].X = poly[1].X;
                        poly[2].Y = r.Bottom;

                        if (m.Bottom > 0)
                            poly[2].Y -= m.Bottom;
                        else poly[2].Y -= off;

                        poly[3].X = poly[0].X;
                        poly[3].Y = r.Bottom;

                        g.FillPolygon(m_Brush, poly);
                    }

                    // Mirrors the left case: the outer edge spans the full width along r.Top, and
                    // the inner edge at Top+m.Top runs from Left+m.Left to Right-m.Right.
                    if (m.Top > 0)
                    {
                        off = m.Top;

                        poly[0].X = r.Left;
                        poly[0].Y = r.Top;
                        poly[1].X = poly[0].X;
                        if (m.Left > 0)
                            poly[1].X += m.Left;
                        else poly[1].X += off;
                        poly[1].Y = poly[0].Y + off;

                        poly[2].X = r.Right;
                        if (m.Right > 0)
                            poly[2].X -= m.Right;
                        else poly[2].X -= off;
                        poly[2].Y = poly[1].Y;

                        poly[3].X = r.Right;
                        poly[3].Y = poly[0].Y;

                        g.FillPolygon(m_Brush, poly);
                    }

                    // Same shape as the left band, measured inward from r.Right.
                    if (m.Right > 0)
                    {
                        off = m.Right;

                        poly[0].X = r.Right;
                        poly[0].Y = r.Top;

                        poly[1].X = poly[0].X - off;
                        poly[1].Y = poly[0].Y;

                        if (m.Top > 0)
                            poly[1].Y += m.Top;
                        else poly[1].Y += off;

                        poly[2].X = poly[1].X;
                        poly[2].Y = r.Bottom;

                        if (m.Bottom > 0)
                            poly[2].Y -= m.Bottom;
                        else poly[2].Y -= off;

                        poly[3].X = poly[0].X;
                        poly[3].Y = r.Bottom;

                        g.FillPolygon(m_Brush, poly);
                    }

                    // Same shape as the top band, with its inner edge at Bottom-m.Bottom.
                    if (m.Bottom > 0)
                    {
                        off = m.Bottom;

                        poly[0].X = r.Left;
                        poly[0].Y = r.Bottom;

                        poly[1].X = poly[0].X;
                        if (m.Left > 0)
                            poly[1].X += m.Left;
                        else poly[1].X += off;
                        poly[1].Y = poly[0].Y - off;

                        poly[2].X = r.Right;
                        if (m.Right > 0)
                            poly[2].X -= m.Right;
                        else poly[2].X -= off;
                        poly[2].Y = poly[1].Y;

                        poly[3].X = r.Right;
                        poly[3].Y = poly[0].Y;

                        g.FillPolygon(m_Brush, poly);
                    }
                }
            }
        }
        /// add this to C1Math
        /// <summary>
        /// This function is to replace code in existing struct borders
        /// that does something like, new Spacing(x/2, x/2), 
        /// which has to work regardless of the x, and is a problem in .NET
        /// 1.X (should be fixed in 2.0, which ALWAYS rounds down, don't rely
        /// on this). Tan relies on a flooring type behavior.
        /// </summary>
        /// <param name="num"></param>
        /// <param name="dvr"></param>
        /// <returns></returns>
        public int intDiv(int num, int dvr)
        {
            // C# integer division truncates toward zero, so -3/2 gives -1. A divisor of 0 throws
            // DivideByZeroException, which the Thickness setter avoids by checking m_Thickness >
            // 0.
            return (num / dvr);
        }
        /// add to C1Math
        public int asInt(float fval)
        {
            // The cast truncates toward zero: 2.7f gives 2 and -2.7f gives -2.
            return (int)fval;
        }
        /// add to C1Math ?
        public int asInt(double fval)
        {
            return (int)fval;
        }   
        #region IDisposable Members

        /// <summary>
        /// Nulling the brush makes a repeated call harmless and makes later Render calls return
        /// early.
        /// </summary>
        public virtual void Dispose()
        {
            if (m_Brush != null)
            {
                m_Brush.Dispose();
                m_Brush = null;
            }
        }

        #endregion
    }



    //completely empty border, used when one wants to 
    //  effectively ignore another border
    public class BorderEmpty : Border
    {
        /// <summary>
        /// An empty color keeps the default black. The Empty style stops Render from drawing, yet
        /// the insets still reserve space through GetInsets and InnerRect.
        /// </summary>
        void _init(Color color, int left, int right, int top, int bottom)
        {
            if (!color.IsEmpty)
                m_Color = color;
            m_Insets = new XPS.Margins(left, right, top, bottom);
            m_BorderStyle = BorderStyleEnum.Empty;
        }

        /// <summary>
        /// The color is stored as a plain value, not as a brush, so the base brush stays null.
        /// </summary>
        private Color m_Color = Color.Black;

        /// <summary>
        /// m_Thickness matches the insets here, so a later Thickness change scales them by new/old
        /// thickness.
        /// </summary>
        public BorderEmpty(int thickness)
        {
            _init(Color.Empty, thickness, thickness, thickness, thickness);
            m_Thickness = thickness;
        }
        /// <summary>
        /// m_Thickness stays at 1, so setting Thickness later multiplies every inset by the new
        /// value.
        /// </summary>
        public BorderEmpty(int left, int right, int top, int bottom)
        {
            _init(Color.Empty, left, right, top, bottom);
        }
        public BorderEmpty(System.Drawing.Color color, int thickness)
        {
            _init(color, thickness, thickness, thickness, thickness);
            m_Thickness = thickness; 
        }
        public override Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                m_Color = value;
            }
        }
    }

    //for 3D borders
    public class BorderCompound : Border
    {
        /// <summary>
        /// Both parts paint into the same rectangle, outer first. Their insets add up in GetInsets.
        /// </summary>
        protected internal Border m_Outer;
        protected internal Border m_Inner;

        protected internal Color m_Color = SystemColors.Control;

        protected BorderCompound()
        {
        }

        /// <summary>
        /// Clamps a channel to 0..255, so 200+96 = 296 becomes 255.
        /// </summary>
        int _adjustColorByte(int b)
        {
            if(b<0)
                return 0;
            if(b>255)
                return 255;
            return b;
        }

        /// <summary>
        /// Shifts R, G and B by the same amount. FromArgb with three arguments gives a fully opaque
        /// color.
        /// </summary>
        Color _adjustedColor(Color c, int adjustment)
        {
            Color cc = Color.FromArgb(
                _adjustColorByte(c.R + adjustment),
                _adjustColorByte(c.G + adjustment),
                _adjustColorByte(c.B + adjustment));
            return cc;
        }
        /// <summary>
        /// For (100,150,200) this gives light (196,246,255) and dark (4,54,104). An empty color
        /// falls back to the system control colors.
        /// </summary>
        public void getLightAndDark (Color c, out Color light, out Color dark)
        {
            if (c.IsEmpty)
                light = SystemColors.ControlLightLight;
            else
                light = _adjustedColor (c, 96);

            if (c.IsEmpty)
                dark = SystemColors.ControlDark;
            else
                dark = _adjustedColor (c, -96);
        }

        /// <summary>
        /// Both parts must be set, since neither is checked for null.
        /// </summary>
        public override void Dispose()
        {
            m_Outer.Dispose();
            m_Inner.Dispose();
        }

        public BorderCompound (Border outer, Border inner)
        {
            m_Outer = outer;
            m_Inner = inner;
        }

        /// <summary>
        /// Wraps the existing outer border so that b becomes the outermost layer.
        /// </summary>
        public virtual void AddOuter (Border b)
        {
            if (m_Outer == null)
                m_Outer = b;
            else
                m_Outer = new BorderCompound (b, m_Outer);
        }

        /// <summary>
        /// Wraps the existing inner border so that b becomes the innermost layer.
        /// </summary>
        public virtual void AddInner (Border b)
        {
            if (m_Inner == null)
                m_Inner = b;
            else
                m_Inner = new BorderCompound (m_Inner, b);
        }

        /// <summary>
        /// The stack is opaque only when both parts are.
        /// </summary>
        public override bool IsOpaque()
        {
            return m_Outer.IsOpaque() && m_Inner.IsOpaque();
        }

        /// <summary>
        /// Sums per side: outer 0,1,0,1 plus inner 1,0,1,0 gives 1,1,1,1.
        /// </summary>
        internal override XPS.Margins GetInsets()
        {
            XPS.Margins o = m_Outer.GetInsets();
            XPS.Margins i = m_Inner.GetInsets();
            return new XPS.Margins(
                o.Left + i.Left, o.Right + i.Right,
                o.Top + i.Top, o.Bottom + i.Bottom);
        }
        /// <summary>
        /// Only stores the value. Neither part's brush changes.
        /// </summary>
        public override Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                m_Color = value;
            }
        }

        /// <summary>
        /// The getter reads the outer part only. The setter pushes the value to both parts, and
        /// each rescales its own insets.
        /// </summary>
        public override int Thickness
        {
            get
            { return m_Outer.Thickness; }
            set
            {
                m_Outer.Thickness = value;
                m_Inner.Thickness = value;
            }
        }

        /// <summary>
        /// The inner part gets r, not the outer's inner rectangle, so both measure their insets
        /// from r's edges.
        /// </summary>
        public override void Render(Graphics g, Rectangle r)
        {

            m_Outer.Render(g, r);
            m_Inner.Render(g, r);

        }
    }

    /// <summary>
    /// system-colored 3D border, raised or inset
    /// </summary>
    public class BorderSys3D : BorderCompound
    {

        // hack for 2.0 - make sure the reference style is honored
        internal void _init(Color c, int thickness, bool isRaised)
        {
            // Raised puts the dark color on the right and bottom and the light color on the left
            // and top. Inset swaps the two colors.
            Color white = SystemColors.ControlLightLight;
            Color black = SystemColors.ControlDarkDark;
            m_Color = c;
            m_beveled = false;

            if (isRaised == true)
            {
                // Argument order is left, right, top, bottom, so the dark border takes right and
                // bottom and the light one takes left and top.
                m_Outer = new Borders.Border(black, 0, 1, 0, 1);
                m_Inner = new Borders.Border(white, 1, 0, 1, 0);
                m_BorderStyle = Borders.BorderStyleEnum.Raised;
            }
            else
            {
                m_Inner = new Borders.Border(black, 1, 0, 1, 0);
                m_Outer = new Borders.Border(white, 0, 1, 0, 1);
                m_BorderStyle = Borders.BorderStyleEnum.Inset;
            }

            // Flat mode makes each one-pixel edge a full-length rectangle.
            m_Outer.m_beveled = false;
            m_Inner.m_beveled = false;
            // Goes through BorderCompound to both parts. Their 1-pixel insets scale, so thickness
            // 2 gives 2 pixels on every side in total.
            base.Thickness = thickness;
            my_thickness = thickness;
        }

        public override System.Drawing.Color Color
        {
            get
            {
                return m_Color;
            }
            set
            {
                m_Color = value;
            }
        }

        /// <summary>
        /// Kept separately because the BorderCompound getter reads only the outer part.
        /// </summary>
        private int my_thickness = 1; // hack - member variable for BorderSys3D
        // override the base method
        public override int Thickness
        {
            // must be public for VB ?
            get
            {
                return my_thickness;
            }
            set
            {
                // Clamped to at least 1, as in Border.Thickness.
                if (value <= 0)
                    value = 1;
                my_thickness = value;
                base.Thickness = value; // calls into BorderCompound
            }
        }
        /// <summary>
        /// workhorse - DO NOT DELETE
        /// </summary>
        public BorderSys3D ()
        {
        }
    }
}
