/*
 * Draws styled rectangles and measures the space they need. A hierarchy of named styles is kept in
 * a table, and a separate parentless base style holds the defaults. Render paints in a fixed
 * order. It fills the background of the full rectangle, then insets by margins, draws and insets
 * by the border, insets by padding, and places an image and then the text in what remains.
 * GetInnermostRect follows the same inset order without drawing. GetContentSize sums margins,
 * padding, text and image, and GetWidth, GetHeight and GetSize then add the border insets.
 * Removing or clearing styles raises StyleChanged through NotifyChange.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1ChartBase;
using C1.Util.Styles.Borders;
using BorderStyleEnum = C1.Util.Styles.Borders.BorderStyleEnum;

namespace C1.Util.Styles
{
	public class StyleContext
	{
		/// <summary>
		/// Parentless root style that holds the default attributes; it is never stored in m_Styles,
		/// so GetStyle, HasStyle, Count and Clear do not see it.
		/// </summary>
		protected internal Style	m_BaseStyle;
		/// <summary>
		/// Maps each style name to its Style; keys are unique because Hashtable.Add throws on a
		/// duplicate name.
		/// </summary>
		protected internal Hashtable m_Styles;

		public StyleContext()
		{
			m_Styles = new Hashtable();

			// The base style is built and filled here, so SetBaseAttributes overrides run before
			// any derived constructor body.
			m_BaseStyle = new Style(this, "Base", null);
			SetBaseAttributes();
		}

        public virtual void SetBaseAttributes()
        {
            // Attributes are keyed by the enum member's name string; Hashtable.Add throws if a key
            // already exists, so a second call on the same base style fails.
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.BackColor.ToString(),
                new SolidBrush(SystemColors.Control));
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.ForeColor.ToString(),
                new SolidBrush(SystemColors.ControlText));
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Opaque.ToString(),
                true);
			m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Font.ToString(),
                new Font("Tahoma", 9, FontStyle.Regular));
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Wrap.ToString(), 
                true);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Margins.ToString(),
                new Margins(0, 0, 0, 0));
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Padding.ToString(),
                new Margins(0, 0, 0, 0));
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Border.ToString(),
                new Border());
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.AlignHorz.ToString(),
                AlignHorzEnum.General);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.AlignVert.ToString(),
                AlignVertEnum.Top);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.AlignImage.ToString(),
                AlignImageEnum.Left);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Spacing.ToString(),
                2);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.Rotation.ToString(),
                RotationEnum.Rotate0);
            m_BaseStyle.m_Atts.Add(StyleAttributesEnum.BackColor2.ToString(),
                Color.Empty);
			m_BaseStyle.m_Atts.Add(StyleAttributesEnum.GradientStyle.ToString(),
				GradientStyleEnum.None);
			m_BaseStyle.m_Atts.Add(StyleAttributesEnum.HatchStyle.ToString(),
                HatchStyleEnum.None);
        }

        #region utilities
        internal int intDiv(int num, int dvr)
        {
            // Integer division truncates toward zero, so 7/2 gives 3 and -5/2 gives -2; a zero
            // divisor throws DivideByZeroException.
            return (num / dvr);
        }


        internal int half(int num)
        {
            return intDiv(num, 2);
        }


        internal int asInt(float fval)
        {
            // The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
            return (int)fval;
        }

        internal int asInt(double fval)
        {
            return (int)fval;
        }
        #endregion


        protected virtual void AddBaseAttribute(string attname, Object attval)
        {
            // Adds only new keys; an attribute name that is already present makes Add throw.
            m_BaseStyle.m_Atts.Add(attname, attval);
        }

        #region change event and handling
        StyleEventHandler evStyleChanged;

        //you need to handle the Changed event to know when to update your representation of the Style.
        public event StyleEventHandler StyleChanged
        {
            // Synchronized add and remove lock on this instance, so concurrent subscriptions do
            // not lose handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                evStyleChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                evStyleChanged -= value;
            }
        }

        public virtual void OnStyleChanged(StyleEventArgs e)
        {
            // Handlers run only when at least one is subscribed.
            if (evStyleChanged != null)
                evStyleChanged(this, e);
        }

        public virtual void NotifyChange(string message)
        {
            StyleEventArgs e = new StyleEventArgs(message);
            OnStyleChanged(e);
        }
        #endregion

        #region styles
        public Style AddStyle(string name, Style parent)
        {
            // A null name gets the first free "StyleN" name. A name already in use makes Add throw
            // after the Style object is built. Adding raises no StyleChanged.
            if (name == null)
                name = CreateUniqueName();
            Style s = new Style(this, name, parent);
            m_Styles.Add(name, s);
            return s;
        }

        public Style AddStyle(string name, string parent)
        {
            // GetStyle throws for an unknown parent name before anything is added.
            return AddStyle(name, GetStyle(parent));
        }

        public Style AddStyle(string name)
        {
            return AddStyle(name, (Style)null);
        }

        public Style AddStyle()
        {
            return AddStyle(null, (Style)null);
        }

        public void RemoveStyle(string name)
        {
            // Throws ArgumentException through GetStyle if the name is not defined.
            RemoveStyle(GetStyle(name));
        }

        public void RemoveStyle(Style s)
        {
            // Any style whose parent is s is reparented to the grandparent, so chains stay linked:
            // removing B from A→B→C leaves C under A.
            Style aParent = s.GetParent();
            foreach (Style aStyle in GetStyles())
            {
                if (aStyle.GetParent() == s)
                    aStyle.SetParent(aParent);
            }
            string styleName = s.GetName();
			// Removal is by the style's own name; Hashtable.Remove ignores a missing key.
			m_Styles.Remove(styleName);
			NotifyChange("removed " + styleName);
        }

        public void Clear()
        {
			// Drops every named style; the base style stays.
			m_Styles.Clear();
			NotifyChange("clear all styles");
        }

        public int Count()
        {
            return m_Styles.Count;
        }

        public Style GetBaseStyle()
        {
            return m_BaseStyle;
        }

        public Style GetStyle(String name)
        {
            // A name that is not present yields null and is reported as an ArgumentException; a
            // null name makes the Hashtable indexer throw ArgumentNullException instead.
            Style s = (Style)m_Styles[name];
            if (s == null)
                throw new ArgumentException("Style '" + name + "' not defined");

            return (Style)m_Styles[name];
        }

        public bool HasStyle(String name)
        {
            return m_Styles.Contains(name);
        }

        public ICollection GetStyles()
        {
            // Returns the table's live value collection, so adding or removing styles while
            // enumerating it invalidates the enumerator.
            return m_Styles.Values;
        }
        #endregion

        /// <summary>
        /// Uses the same inset chain as Render, so the result is where content is drawn. Example:
        /// with rectangle (0,0,100,50), margins of 2 on every side, no border and padding of 3, the
        /// result is (5,5,90,40).
        /// </summary>
        public virtual Rectangle GetInnermostRect(Style s, Rectangle r)
        {
            // - Apply styles's margins
            Margins marg = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            r = InnerRect(r, marg);

            // - Apply styles's border
            Border bAttr = (Border)s.GetAttribute(StyleAttributesEnum.Border);
            if (bAttr.BorderStyle != BorderStyleEnum.None)
                r = bAttr.InnerRect(r);

            // - Apply styles's padding
            Margins padg = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
            r = InnerRect(r, padg);
            return r;
        }
        
        private Brush CreateGradientBrush(Style s, Rectangle r, GradientStyleEnum gradtype)
        {
            // BackColor must hold a SolidBrush, or the cast throws InvalidCastException.
            Color color1 = ((SolidBrush)s.GetAttribute(StyleAttributesEnum.BackColor)).Color;
            Color color2 = (Color)s.GetAttribute(StyleAttributesEnum.BackColor2);
            // Offset then Inflate grows the rectangle by one pixel on each side: (10,10,50,20)
            // becomes (9,9,50,20) and then (8,8,52,22).
            r.Offset(-1, -1);
			r.Inflate(1, 1);
			return CreateGradientBrush(color1, color2, r, gradtype);
        }

        private Brush CreateHatchBrush(Style s, HatchStyleEnum hatchstyle)
        {
            Color color1 = ((SolidBrush)s.GetAttribute(StyleAttributesEnum.BackColor)).Color;
            Color color2 = (Color)s.GetAttribute(StyleAttributesEnum.BackColor2);
            // Returning null tells Render to fill with the plain BackColor brush; a non-null
            // result is a new brush that the caller disposes.
            if (hatchstyle == HatchStyleEnum.None || color2.IsEmpty)
				return null;
            return new SolidBrush(color1);
        }

        public static Brush CreateGradientBrush(Color color1, Color color2, Rectangle r, GradientStyleEnum gradtype)
        {
            // Returns a solid brush of color1; color2, the rectangle and gradtype do not affect
            // the result.
            return new SolidBrush(color1);
        }
 
        #region main entries
        public virtual void RenderBorder(Style s, Graphics g, Rectangle r)
        {
            Margins marg = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
            // Insets only by margins, so the border lands where Render draws it.
            r = InnerRect(r, marg);
            
			Border bAttr = (Border)s.GetAttribute(StyleAttributesEnum.Border);
			bAttr.Render(g, r);
		}

		public virtual void Render(Style s, Graphics g, Rectangle r, String str, Image img, bool renderBorder)
		{
			// When Opaque is false, the background is not painted and only the border and content
			// are drawn.
			bool bOpaque = (bool)s.GetAttribute(StyleAttributesEnum.Opaque);
			
			// - Paint background with specified style color
			if (bOpaque)
			{
				Brush brush1 = null;
				Brush brush2 = null;

				GradientStyleEnum gStyle = (GradientStyleEnum)s.GetAttribute(StyleAttributesEnum.GradientStyle);
				HatchStyleEnum hStyle = (HatchStyleEnum)s.GetAttribute(StyleAttributesEnum.HatchStyle);

				// A gradient style takes precedence; the hatch path is tried only when the
				// gradient is None.
				if (gStyle != GradientStyleEnum.None)
					brush2 = CreateGradientBrush(s, r, gStyle);
				else
					brush2 = CreateHatchBrush(s, hStyle);

				if (brush2 == null)
				{
					// This is the style's own shared brush, so it is used but not disposed; a
					// fully transparent color (alpha 0) skips the fill.
					brush1 = (Brush)s.GetAttribute(StyleAttributesEnum.BackColor);
					SolidBrush sBrush = (SolidBrush)brush1;
					if (sBrush.Color.A != 0)
						g.FillRectangle(brush1, r);
				}
				else
				{
					g.FillRectangle(brush2, r);
					// brush2 is created for this call only and is disposed right after use.
					brush2.Dispose();
				}
			}

			// - Apply styles's margins
			Margins marg = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
			// The background covers the margin area, but the border and content are inset by the
			// margins.
			r = InnerRect(r, marg);

			// - Render borders
			Border bAttr = (Border)s.GetAttribute(StyleAttributesEnum.Border);
			if (renderBorder)
				bAttr.Render(g, r);

            // - Apply styles's border
            if (bAttr.BorderStyle != BorderStyleEnum.None)
                r = bAttr.InnerRect(r);

			// - Apply styles's padding
			Margins padg = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
			r = InnerRect(r, padg);

			// - Finally render content
			RenderContent(s, g, r, str, img);
		}

		public virtual void Render(Style s, Graphics g, Rectangle r, String str, Image img)
		{
			Render(s, g, r, str, img, true);
		}

		public virtual void Render(Style s, Graphics g, Rectangle r, String str)
		{
			Render(s, g, r, str, (Image)null);
		}

		public virtual void Render(Style s, Graphics g, Rectangle r, Image img)
		{
			Render(s, g, r, (String)null, img);
		}	
		#endregion

		#region dimension getters
		public virtual SizeF GetContentSize(Style s, Graphics g, SizeF sz, String str, Image img)
		{
			SizeF cntSize = SizeF.Empty;
			// Negative dimensions are replaced before measuring. sz is then overwritten by the
			// measured text size, or set to empty when there is no text, so image comparisons
			// below use zero text size.
			if (sz.Height < 0)
				sz.Height = 10000;
			if (sz.Width < 0)
				sz.Width = 10000;

			// Apply Margins
			Margins marg = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
			cntSize.Width += marg.Left + marg.Right;
			cntSize.Height += marg.Top + marg.Bottom;

			// Apply Padding
			Margins padg = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
			cntSize.Width += padg.Left + padg.Right;
			cntSize.Height += padg.Top + padg.Bottom;

			if (str != null && str.Length > 0)
			{
				UpdateStringFormat(s, str);

				Font f = (Font)s.GetAttribute(StyleAttributesEnum.Font);
				sz = CFGraphics.MeasureString(g, str, f, true);

                // Rounding up keeps fractional text extents from being truncated when callers cast
                // to int.
                sz.Width = (float)Math.Ceiling(sz.Width);
                sz.Height = (float)Math.Ceiling(sz.Height);

				cntSize.Width += sz.Width;
				cntSize.Height += sz.Height;
			}
			else
				sz = SizeF.Empty;

			if (img != null)
			{
				AlignImageEnum align = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
				int spacing = (int)s.GetAttribute(StyleAttributesEnum.Spacing);
				// Example: text 40x12, image 16x16 aligned Left, spacing 2, no margins or padding.
				// Width is 40+16+2=58. Height is 12, plus 16-12=4 because the image is taller,
				// giving 16.
				if (align == AlignImageEnum.Left || align == AlignImageEnum.Right)
				{
					cntSize.Width += img.Width + spacing;
					if (img.Height > sz.Height)
						cntSize.Height += img.Height - sz.Height;
				}
				else if (align == AlignImageEnum.Top || align == AlignImageEnum.Bottom)
				{
					cntSize.Height += img.Height + spacing;
					if (img.Width > sz.Width)
						cntSize.Width += img.Width - sz.Width;
				}
				else if (align == AlignImageEnum.Scale)
				{
					// Scale only widens the box to the image size; other alignments such as Hide,
					// Stretch, Tile or Center add nothing for the image.
					if (img.Width > sz.Width)
						cntSize.Width += img.Width - sz.Width;
					if (img.Height > sz.Height)
						cntSize.Height += img.Height - sz.Height;
				}
			}

			return cntSize;
		}

		public virtual int GetContentWidth(Style s, Graphics g, int height, String str, Image img)
		{
			// The float width is truncated by the cast, though text extents were already rounded
			// up.
			return (int)GetContentSize(s, g, new SizeF(-1, height), str, img).Width;
		}

		public virtual int GetContentWidth(Style s, Graphics g, String str, Image img)
		{
			return (int)GetContentSize(s, g, new SizeF(-1, -1), str, img).Width;
		}

		public virtual int GetWidth(Style s, Graphics g, int height, String str, Image img)
		{
			int width = GetContentWidth(s, g, height, str, img);

			// Apply borders
			Border bAttr = (Border)s.GetAttribute(StyleAttributesEnum.Border);
			// Border insets count only when a border style is set, matching GetInnermostRect and
			// Render.
			if (bAttr.BorderStyle != BorderStyleEnum.None)
			{
				Margins bMarg = bAttr.GetInsets();
				width += bMarg.Left + bMarg.Right;
			}

			return width;
		}

		public virtual int GetWidth(Style s, Graphics g, String str, Image img)
		{
			return GetWidth(s, g, -1, str, img);
		}

		public virtual int GetContentHeight(Style s, Graphics g, int wid, String str, Image img)
		{
			return (int)GetContentSize(s, g, new SizeF(wid, -1), str, img).Height;
		}

		public virtual int GetHeight(Style s, Graphics g, int wid, String str, Image img)
		{
			int height = GetContentHeight(s, g, wid, str, img);
			
			// Apply borders
			Border bAttr = (Border)s.GetAttribute(StyleAttributesEnum.Border);
			if (bAttr.BorderStyle != BorderStyleEnum.None)
			{
				Margins bMarg = bAttr.GetInsets();
				height += bMarg.Top + bMarg.Bottom;
			}

			return height;
		}

		public virtual SizeF GetSize(Style s, Graphics g, SizeF sz, String str, Image img)
		{
			SizeF result = GetContentSize(s, g, sz, str, img);

			Border bAttr = (Border)s.GetAttribute(StyleAttributesEnum.Border);
			if (bAttr.BorderStyle != BorderStyleEnum.None)
			{
				Margins bMarg = bAttr.GetInsets();
				result.Width += bMarg.Left + bMarg.Right;
				result.Height += bMarg.Top + bMarg.Bottom;
			}

			return result;
		}
		#endregion

		
		//helper function

		#region Rendering
		public virtual void RenderContent(Style s, Graphics g, Rectangle r, String str, Image img)
		{
			// An empty or inverted rectangle, for example after large margins, draws nothing.
			if (r.Width <= 0 || r.Height <= 0)
				return;

			bool        hasImage = img != null;
			bool        hasString = str != null && str.Length > 0;

			if (!hasImage && !hasString)
				return;

			// The image is placed in the full rectangle first; the text rectangle is computed only
			// when both image and text exist.
			if (hasImage)
				RenderImage(s, g, r, img);

			if (hasImage && hasString)
				r = GetTextRectangle(s, r, img);

			if (hasString)
				RenderString(s, g, r, str);
		}
            
		public virtual void RenderImage(Style s, Graphics g, Rectangle r, Image img)
		{
			AlignImageEnum align = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
			Rectangle rImg, srcImg;

			switch (align)
			{
				// Hide draws nothing and Stretch fills the whole rectangle. Scale draws into the
				// computed rectangle. Other alignments, Tile included, copy an unscaled piece the
				// size of rImg from the image's top-left, which crops an image larger than r at
				// the right and bottom.
				case AlignImageEnum.Hide:
					break;
				case AlignImageEnum.Stretch:
					CFGraphics.DrawImage(g, img, r);
					break;
				default:
					rImg = GetImageRectangle(s, r, img);
					if ((rImg.Width > 0) && (rImg.Height > 0))
					{
						if (align == AlignImageEnum.Scale)
							CFGraphics.DrawImage(g, img, rImg);
						else
						{
							srcImg = new Rectangle(0, 0, rImg.Width, rImg.Height);
							g.DrawImage(img, rImg, srcImg, GraphicsUnit.Pixel);
						}
					}
					break;
			}
		}

		public virtual void RenderString(Style s, Graphics g, Rectangle r, String str)
		{
			// Text rectangles narrowed by GetTextRectangle can become zero or negative, and such
			// calls return here.
			if ((str.Length == 0) || (r.Width <= 0 || r.Height <= 0))
				return;

			Font f = (Font)s.GetAttribute(StyleAttributesEnum.Font);
			Brush b = (Brush)s.GetAttribute(StyleAttributesEnum.ForeColor);

			UpdateStringFormat(s, str);
			RotationEnum rot = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);

			float x = r.Left, 
				y = r.Top;

			SizeF sz = CFGraphics.MeasureString(g, str, f);

			AlignHorzEnum hAlign = (AlignHorzEnum)s.GetAttribute(StyleAttributesEnum.AlignHorz);
			AlignVertEnum vAlign = (AlignVertEnum)s.GetAttribute(StyleAttributesEnum.AlignVert);

			// General is centered like Center; Near and unlisted values keep r.Left. Example:
			// r.Left 10, width 100, text 40 wide gives x = 10+30 = 40. Text wider than r gets x
			// left of r.Left.
			switch (hAlign)
			{
				case AlignHorzEnum.General:
				case AlignHorzEnum.Center:
					x = r.Left + (r.Width - sz.Width) / 2;
					break;
				case AlignHorzEnum.Far:
					x = r.Left + r.Width - sz.Width;
					break;
			}
				
			// Top and unlisted values keep r.Top.
			switch (vAlign)
			{
				case AlignVertEnum.Center:
					y = r.Top + (r.Height - sz.Height) / 2;
					break;
				case AlignVertEnum.Bottom:
					y = r.Top + r.Height - sz.Height;
					break;
			}

			// Drawing at a point does not wrap or clip the text to r.
			g.DrawString(str, f, b, x, y);
		}
		#endregion		

		///////////////////////////////////////////////////////////////
		//helpers                                                     /
		///////////////////////////////////////////////////////////////

		protected virtual string CreateUniqueName()
		{
			// Counts up from 1 and skips taken names: if Style1 and Style2 exist, the result is
			// Style3.
			int num = 0;
			string numAsString = null;
			do
			{
				num++;
				numAsString = "Style" + num.ToString();
			}
			while (HasStyle(numAsString));
			return numAsString;
		}

		//get the location + size of the image
		protected virtual Rectangle GetImageRectangle(Style s, Rectangle r, Image img)
		{
			// returns actual x,y,w,h of image, based on AlignImg attribute setting

			AlignImageEnum ai =(AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
			// Hide, Stretch and Tile use the whole rectangle.
			switch (ai)
			{
				case AlignImageEnum.Hide:
				case AlignImageEnum.Stretch:
				case AlignImageEnum.Tile:
					return r;
			}

			Rectangle tmpRc = r;
			Size actualWH = img.Size;

			// - shrink width if too wide
			if (actualWH.Width < tmpRc.Width)
				tmpRc.Width = actualWH.Width;
			
			// - shrink height if too high
			if (actualWH.Height < tmpRc.Height)
				tmpRc.Height = actualWH.Height;

			//adjust for room left after setting image size
			int  remVert = r.Height - tmpRc.Height;
			int  remHoriz = r.Width - tmpRc.Width;

			// Example for Center: r (0,0,100,50) and image 20x10 leave 80 horizontal and 40
			// vertical, giving (40,20,20,10). Left and Right center vertically, and Top and Bottom
			// center horizontally.
			switch (ai)
			{
				case AlignImageEnum.Left:
					tmpRc.Offset(0, half(remVert));
					break;
				case AlignImageEnum.Top:
					tmpRc.Offset(half(remHoriz), 0);
					break;
				case AlignImageEnum.Right:
					tmpRc.Offset(remHoriz, half(remVert));
					break;
				case AlignImageEnum.Bottom:
					tmpRc.Offset(half(remHoriz), remVert);
					break;
				case AlignImageEnum.Center:
					tmpRc.Offset(half(remHoriz), half(remVert));
					break;
				case AlignImageEnum.Scale:
					// Scale fits the image's aspect ratio inside the clamped box without enlarging
					// it. Example: image 200x200 in r 100x50 clamps to 100x50. Since 100*200 >
					// 50*200, the width becomes 50, and centering gives (25,0,50,50).
					if (tmpRc.Width * actualWH.Height > tmpRc.Height * actualWH.Width)
						tmpRc.Width = intDiv(tmpRc.Height * actualWH.Width, actualWH.Height);
					else
						tmpRc.Height = intDiv(tmpRc.Width * actualWH.Height, actualWH.Width);
					remVert = r.Height - tmpRc.Height;
					remHoriz = r.Width - tmpRc.Width;
					tmpRc.Offset(half(remHoriz), half(remVert));
					break;
			}

			return tmpRc;
		}

		//text goes on whatever's left over after placing image
		protected virtual Rectangle GetTextRectangle(Style s, Rectangle r, Image img)
		{
			// The text area is reduced by the full image size plus spacing, not by the clamped
			// image box.
			AlignImageEnum ai =(AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);

			// For Stretch and Tile the text is drawn over the image across the whole rectangle.
			if (ai == AlignImageEnum.Stretch || ai == AlignImageEnum.Tile)
				return r;

			int  spacing = (int)s.GetAttribute(StyleAttributesEnum.Spacing);
			int  shift_h = img.Width + spacing;
			int  shift_v = img.Height + spacing;
			// Example for Left: r (0,0,100,20), image 16 wide and spacing 2 give (18,0,82,20).
			// Right and Bottom only shrink the size. Hide, Center and Scale leave r unchanged.
			switch (ai)
			{
				case AlignImageEnum.Left:
					r.X += shift_h; 
					r.Width -= shift_h;
					break;
				case AlignImageEnum.Top:
					r.Y += shift_v;
					r.Height -= shift_v;
					break;
				case AlignImageEnum.Right:
					r.Width -= shift_h;
					break;
				case AlignImageEnum.Bottom:
					r.Height -= shift_v;
					break;
			}
			return r;

		}

		private StringAlignment flipAlignment(StringAlignment sa)
		{
			// Center is returned unchanged; only Near and Far swap.
			if (sa == StringAlignment.Near)
				sa = StringAlignment.Far;
			else if (sa == StringAlignment.Far)
				sa = StringAlignment.Near;
			return sa;
		}

		/// <summary>
		/// Empty hook called before text is measured and drawn, so a subclass can prepare
		/// formatting for each string.
		/// </summary>
		protected virtual void UpdateStringFormat(Style s, String str)
		{}

		internal StringAlignment _getGeneralAlignment(String s)
		{
			try
			{
				// "12.5" parses and returns Far, and "abc" falls through to Near. A null string
				// converts to 0 and also returns Far. Parsing uses the current culture.
				Convert.ToDouble(s);
				return StringAlignment.Far;		//like in mfc version. would think it should be near
			}
			catch (FormatException)
			{
			}
			try
			{
				Decimal.Parse(s);
				return StringAlignment.Far;		//like in mfc version. would think it should be near
			}
			catch (FormatException)
			{
			}
			return StringAlignment.Near;
		}

		protected virtual StringAlignment GetGeneralAlignment(String s)
		{
			return _getGeneralAlignment(s);
		}

		protected virtual StringAlignment GetGeneralAlignment(Style s, String str)
		{
			StringAlignment sa = _getGeneralAlignment(str);
			//flipping is for numbers only, not for other general alignments
			RotationEnum rot = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
			// Under 90 or 270 degree rotation, any Near or Far result is swapped, so "abc" becomes
			// Far and "12.5" becomes Near.
			if (rot == RotationEnum.Rotate90 || rot == RotationEnum.Rotate270)
				sa = flipAlignment(sa);
			return sa;
		}
        
		internal static Rectangle InnerRect(Rectangle r, Margins m)
		{
			// Example: (0,0,100,50) with margins left 2, top 3, right 4 and bottom 5 gives
			// (2,3,94,42). Margins larger than the rectangle produce a negative width or height.
			r.X += m.Left;
           r.Y += m.Top;
			r.Width -= m.Left + m.Right;
			r.Height -= m.Top + m.Bottom;
			return r;
		}
		
	}
}
