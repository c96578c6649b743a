namespace C1.Win.C1ChartBase
{
	using System;
	using System.Drawing;
	using C1.Util.Styles;
	using Borders = C1.Util.Styles.Borders;
	using System.Runtime.InteropServices;
	
	public class baseChartBorder
	{
		private baseChartStyle m_ChartStyle; // owner
		private bool m_inherits;
		private Color m_Color = Color.Transparent;

		/// <summary>
		/// This constructor will not be used
		/// </summary>
		private baseChartBorder()
		{
		}

		//
		// DON'T DELETE THESE NEXT INTERNAL METHODS
		// These are meant to be used by each code module
		// when they create the chart's default style. The
		// C1Chart's constructor itself need not implement
		// anything special.
		//

		/// <summary>
		/// Internal constructor - THIS WILL BE USED.
		/// DO NOT DELETE THIS
		/// </summary>
		/// <param name="ownerStyle"></param>
		internal baseChartBorder(baseChartStyle ownerStyle)
		{
			m_ChartStyle = ownerStyle;
			border = new Borders.Border();
		}

		internal baseChartBorder(baseChartStyle ownerStyle, bool inherits)
		{
			m_ChartStyle = ownerStyle;
			m_inherits = inherits;
			if (!inherits)
				border = new Borders.Border();
		}

		private void SpecializeBorder()
		{
			if (m_ChartStyle._BorderSpecialized())
				return;
			Borders.Border oldStyle = border;
			// now replace the oldStyle
			Borders.Border nStyle = Borders.AnyBorder.Create(
				oldStyle.BorderStyle,
				oldStyle.Color,
				oldStyle.Thickness
				);
			border = nStyle;
		}


		internal bool inherits
		{
			// too bad we can't make these methods "friend"
			// in the sense of the C++ concept
			get
			{
				return m_inherits;
			}
		}

		/// <summary>
		/// Internal method to refresh class variables
		/// from the underlying style. The context could have
		/// changed, and the color could be different then.
		/// </summary>
		internal void refreshBorderInternals()
		{
			m_Color = border.Color;
		}

		// first handle border
		private Style c1Style
		{
			get
			{
				return m_ChartStyle.utilStyle();
			}
		}
		private Borders.Border border
		{
			set
			{
				c1Style.SetAttribute(
					StyleAttributesEnum.Border,
					value);
			}
			get
			{
				return ((Borders.Border)c1Style.GetAttribute(
					StyleAttributesEnum.Border));
			}
		}

		private void NotifyChange(string msg, object oldValue, object newValue)
		{
			c1Style.NotifyChange(msg, oldValue, newValue);
		}

		private void _borderFromBorderStyle(BorderStyleEnum bs)
		{
			border = Borders.AnyBorder.NewStyleFromOldStyle(
				(Borders.BorderStyleEnum)bs, border);
		}

		public BorderStyleEnum BorderStyle
		{
			get
			{
				return (BorderStyleEnum)border.BorderStyle;
			}
			set
			{
				if (value == BorderStyleEnum.None)
				{
					Reset();
					// reset border in the default style
					if (m_ChartStyle != null && !m_ChartStyle.getStyleName().StartsWith("Control"))
						m_ChartStyle.ResetDefaultBorder();

                    return;
				}

				object oldValue = border.BorderStyle;
				_borderFromBorderStyle(value);
				c1Style.NotifyChange("BorderStyleEnum",
					oldValue, value);
			}
		}

		private Color _resolveColor(string cname)
		{
			Style s = m_ChartStyle.utilStyle();
			Color c = Color.Transparent;
			do	// handle the case of multiple inheritance levels with nothing specified
			{
				try
				{
					c = ((SolidBrush)s.GetAttribute(cname)).Color;
				}
				catch (Exception)
				{ break; }
				if (!c.Equals(Color.Transparent))
					break;
				s = s.GetParent();
			}
			while (s != null);
			return c;
		}


		internal void Reset()
		{
			c1Style.RemoveAttribute("Border");
		}

		/// <internal>
		/// It is exceptionally important to set the color QUIETLY.
		/// DO NOT CHANGE THIS
		/// </internal>
		internal void SetColorSilent(Color clr)
		{
			border.Color = clr;
		}

		/// <internal>
		/// This is to cover any borderstyle + color that may need
		/// to be set SILENTLY.
		/// Why this is needed? When the border style is being changed
		/// for the control style, the style needs to be set up without
		/// notification to the actual widget
		/// </internal>
		internal void SetPropsSilent(Color clr, BorderStyleEnum bs, int th)
		{
			border.Color = clr;
			border.Thickness = th;
			_borderFromBorderStyle(bs);
		}

		public Color Color
		{
			get
			{
				// use the attribute directly
				return border.Color;
			}
			set
			{
				// only make changes if the color differs
				if (!(border.Color.Equals(value)))
				{
					object oldValue = border.Color;
					SpecializeBorder();
					border.Color = value;
					c1Style.NotifyChange("BorderColor", 
						oldValue, value);
				}
			}
		}
		//
		// 2.0 - added the thickness and made it user only
		//
		public int Thickness
		{
			get
			{
				// should not inherit
				return border.Thickness;
			}
			set
			{
				object oldValue = border.Thickness;
				SpecializeBorder();
				border.Thickness = value;
				c1Style.NotifyChange("BorderThickness",
					oldValue, value);
			}
		}
		
	}

	/// <summary>
	/// Provides info about the Style event
	/// </summary>
	public class baseChartStyleEventArgs:EventArgs
	{
		/// <summary>
		/// Identifies the invoking style or container of the style
		/// </summary>
		public readonly baseChartStyle style;
		/// <summary>
		/// The value of the attribute before it was changed
		/// </summary>
		public readonly object oldValue;
		/// <summary>
		/// The value of the attribute after it was changed
		/// </summary>
		public readonly object newValue;
		/// <summary>
		/// The name of the changed attribute
		/// </summary>
		public readonly string attributeName="";

		/// <summary>
		/// Creates the event args object on the basis of a chartstyle
		/// </summary>
		/// <param name="s"></param>
		public baseChartStyleEventArgs(baseChartStyle s)
		{
			style = s;
		}

		/// <summary>
		/// Allows the creation of the event args object
		/// with an attribute name
		/// </summary>
		public baseChartStyleEventArgs(baseChartStyle s, string attname)
		{
			style = s;
			attributeName = attname;
		}

		public baseChartStyleEventArgs(baseChartStyle s, 
			C1.Util.Styles.StyleEventArgs e)
		{
			style = s;
			attributeName = e.attName;
			oldValue = e.oldValue;
			newValue = e.newValue;
		}
	}




	/// <summary>
	/// Internal ONLY - this exposes specialized function calls
	/// that the Chart code needs to call
	/// </summary>
	public class baseChartStyle
	{
		private baseChartBorder m_border;
		private Style m_style;
		private const string defExtension = ".default";
        private Style m_defaultStyle; // lazy default style

		/// These next two methods are here only to support
		/// the use case for resetting the border in the Style
		/// with '.default' extension. We don't need this method in
		/// master version.
		internal void ResetDefaultBorder()
		{
			// remove border from the .default
			// extension of the style
			if (m_style != null &&
				m_style.m_Parent != null &&
				m_style.m_Parent.GetName().EndsWith(defExtension))
				m_style.m_Parent.RemoveAttribute("Border");
		}

		public baseChartStyle(Style s)
		{
			m_style = s;
			m_border = new baseChartBorder(this);
			// hook up the event
			m_style.StyleChanged += 
				new StyleEventHandler(OnC1StyleChanged);
		}

		public baseChartStyle(Style s, bool borderInherits)
		{
			m_style = s;
			m_border = new baseChartBorder(this, borderInherits);
			// hook up the event
			m_style.StyleChanged += 
				new StyleEventHandler(OnC1StyleChanged);
		}

		public event baseChartStyleEventHandler StyleChanged;

		protected void OnStyleChanged(baseChartStyleEventArgs e)
		{
			if (StyleChanged != null)
				StyleChanged(this, e);
		}
		public void OnC1StyleChanged(object sender,
			C1.Util.Styles.StyleEventArgs e)
		{
			baseChartStyleEventArgs cse =
				new baseChartStyleEventArgs(this, e);
			OnStyleChanged(cse);
		}

		// wrapper for drawing style
		public virtual void Draw(System.Drawing.Graphics g,
			System.Drawing.Rectangle r, string s, System.Drawing.Image img)
		{
			m_style.Render(g, r, s, img);
		}

		/// <summary>
		/// For drawing in the LAB.
		/// The style in the lab has a backcolor, that will
		/// fill the entire surface, and for 3D/complex
		/// border types, the background needs to be suppressed.
		/// </summary>
		public virtual void DrawNoBorder(System.Drawing.Graphics g,
			System.Drawing.Rectangle r, string s, System.Drawing.Image img)
		{
			m_style.Render(g, r, s, img, false);
		}
		
		public virtual void DrawBorder(System.Drawing.Graphics g,
			System.Drawing.Rectangle r)
		{
			m_style.RenderBorder(g, r);
		}
		public virtual void DrawContent(System.Drawing.Graphics g,
			System.Drawing.Rectangle r, string s, System.Drawing.Image img)
		{
			m_style.RenderContent(g, r, s, img);
		}
		public Style utilStyle()
		{
			return m_style;
		}
		
		// various size functions
		public int GetWidth(System.Drawing.Graphics g, int height,
			string str, System.Drawing.Image img)
		{
			return m_style.GetWidth(g, height, str, img);
		}
		public int GetHeight(Graphics g, int width,
			string str, System.Drawing.Image img)
		{
			return m_style.GetHeight(g, width, str, img);
		}
		public System.Drawing.SizeF GetSize(System.Drawing.Graphics g,
			SizeF sz, string str, System.Drawing.Image img)
		{
			return m_style.GetSize(g, sz, str, img);
		}

		// primarily designed to support chart lab kluge
		public System.Drawing.Size GetSize(System.Drawing.Graphics g,
			System.Drawing.Size sz, string str, System.Drawing.Image img)
		{
			SizeF sszf = new SizeF((float)sz.Width, (float)sz.Height);
			sszf = GetSize(g, sszf, str, img);
			return new System.Drawing.Size((int)sszf.Width, (int)sszf.Height);
		}

		public int GetContentWidth(System.Drawing.Graphics g, int height,
			string str, System.Drawing.Image img)
		{
			return m_style.GetContentWidth(g, height, str, img);
		}
		public int GetContentHeight(Graphics g, int width,
			string str, System.Drawing.Image img)
		{
			return m_style.GetContentHeight(g, width, str, img);
		}
		public System.Drawing.SizeF GetContentSize(System.Drawing.Graphics g,
			SizeF sz, string str, System.Drawing.Image img)
		{
			return m_style.GetContentSize(g, sz, str, img);
		}
		public System.Drawing.Size GetContentSize(System.Drawing.Graphics g,
			System.Drawing.Size sz, string str, System.Drawing.Image img)
		{
			SizeF sszf = new SizeF((float)sz.Width, (float)sz.Height);
			sszf = GetContentSize(g, sszf, str, img);
			return new System.Drawing.Size((int)sszf.Width, (int)sszf.Height);
		}
		public System.Drawing.Rectangle GetInnermostRect (
			System.Drawing.Rectangle r)
		{
			return m_style.GetInnermostRect(r);
		}
		public bool IsVertical()
		{
			RotationEnum rt = (RotationEnum)
				m_style.GetAttribute(StyleAttributesEnum.Rotation);
			return (rt == RotationEnum.Rotate90 || 
				rt == RotationEnum.Rotate270);
		}


		// lifetime support
		internal void RemoveFromContext()
		{
			m_style.StyleChanged -= 
				new StyleEventHandler(OnC1StyleChanged);

			// this guy holds a reference to the XXX.style
			// we need to remove it from the context
			m_style.GetContext().RemoveStyle(m_style);

		}

		public AlignHorzEnum GetGeneralAlignment(string str)
		{
			return m_style.GetGeneralAlignment(str);
		}

		//
		// 2.0 - new properties for the release
		//
		// these methods attach us to the attributes needed
		// for VS2005 designer support
		// ====================================================
		// ===================
		// Border
		public baseChartBorder Border
		{
			get
			{
				// the compiler is smart enough to return the same
				// object,
				// i.e, C1ChartStyle has a reference
				// to the BorderStyle constructed in this class
				// - a little convoluted?
				return m_border;
			}
		}

		/// <summary>
		/// internal - to check if this style is specialized
		///
		/// This method will be used by the dependent classes
		/// to just check for specialization of the border attribute.
		///
		/// For parent classes, or chart styles that are not
		/// participating in designer support, the Border
		/// is mandatory, so this method will not be called.
		///
		/// note that we are changing how controls deal with
		/// regular Border/Backcolor/Foreclor properties
		/// against specialized properties - by allowing
		/// empty Backcolor and Forecolors and Border at the
		/// control level. this will still allow specialization
		/// against the controls style, because we are not
		/// going through the __m_border and __color members.
		/// </summary>
		internal bool _BorderSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.Border);
		}

		/// <summary>
		/// The __BorderReset() is mainly for VS2005 designer support.
		/// It needs to be passive if the border has been created, but
		/// it needed to be implemented.
		/// </summary>
		internal void _BorderReset()
		{
			if (m_border.inherits) // caller: xstyle instances only
				m_style.RemoveAttribute(StyleAttributesEnum.Border);
			// if border "must not inherit" - do not remove the attribute
		}
		// ===================
		// BackColor
		public System.Drawing.Color BackColor
		{
			get
			{
				// specialized property
				// GetAttribute will do right - if attribute doesn't
				// exist, GetAttribute will message up the context 
				// chain
				// BackColor kluge - this assumes that the backcolor will
				// be a solid brush IF the style will call into chartbase.
				return ((SolidBrush)m_style.GetAttribute(
					StyleAttributesEnum.BackColor)).Color;
			}
			set
			{
				m_style.SetAttribute(
					StyleAttributesEnum.BackColor,
					new SolidBrush(value));
			}
		}

		internal bool _BackColorSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.BackColor);
		}

		internal void _BackColorReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.BackColor);
		}

		// ================
		// ForeColor
		public Color ForeColor
		{
			get
			{
				// kluge
				return ((SolidBrush)m_style.GetAttribute(
					StyleAttributesEnum.ForeColor)).Color;
			}
			set
			{
				m_style.SetAttribute(
					StyleAttributesEnum.ForeColor,
					new SolidBrush(value));
			}
		}
		internal bool _ForeColorSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.ForeColor);
		}
		internal void _ForeColorReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.ForeColor);
		}


		// ===================
		// Font
		public Font Font
		{
			get
			{
				// specialized property
				// GetAttribute will do right - if attribute doesn't
				// exist, GetAttribute will message up the context 
				// chain
				return (Font)m_style.GetAttribute(
					StyleAttributesEnum.Font);
			}
			set
			{
                value = baseChartUtils.ClampFont(value);
				m_style.SetAttribute(
					StyleAttributesEnum.Font,
					value);
			}
		}
		internal bool _FontSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.Font);
		}
		internal void _FontReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.Font);
		}


		// ===================
		// Opaqueness of the style
		public bool Opaque
		{
			get
			{
				// specialized property
				// GetAttribute will do right - if attribute doesn't
				// exist, GetAttribute will message up the context 
				// chain
				return (bool)m_style.GetAttribute(
					StyleAttributesEnum.Opaque);
			}
			set
			{
				m_style.SetAttribute(
					StyleAttributesEnum.Opaque,
					value);
			}
		}
		internal bool _OpaqueSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.Opaque);
		}
		internal void _OpaqueReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.Opaque);
		}

		// ===================
		// HorzAlignment of Text within the rectangle
		public AlignHorzEnum HorizontalAlignment
		{
			get
			{
				// specialized property
				// GetAttribute will do right - if attribute doesn't
				// exist, GetAttribute will message up the context 
				// chain
				return (AlignHorzEnum)m_style.GetAttribute(
					StyleAttributesEnum.AlignHorz);
			}
			set
			{
				m_style.SetAttribute(
					StyleAttributesEnum.AlignHorz,
					value);
			}
		}
		internal bool _HorizontalAlignmentSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.AlignHorz);
		}
		internal void _HorizontalAlignmentReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.AlignHorz);
		}

		// ===================
		public AlignVertEnum VerticalAlignment
		{
			get
			{
				// specialized property
				// GetAttribute will do right - if attribute doesn't
				// exist, GetAttribute will message up the context 
				// chain
				return (AlignVertEnum)m_style.GetAttribute(
					StyleAttributesEnum.AlignVert);
			}
			set
			{
				m_style.SetAttribute(
					StyleAttributesEnum.AlignVert,
					value);
			}
		}
		internal bool _VerticalAlignmentSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.AlignVert);
		}
		internal void _VerticalAlignmentReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.AlignVert);
		}
		// ===================
		public AlignImageEnum ImageAlignment
		{
			get
			{
				// specialized property
				// GetAttribute will do right - if attribute doesn't
				// exist, GetAttribute will message up the context 
				// chain
				return (AlignImageEnum)m_style.GetAttribute(
					StyleAttributesEnum.AlignImage);
			}
			set
			{
				m_style.SetAttribute(
					StyleAttributesEnum.AlignImage,
					value);
			}
		}
		internal bool _ImageAlignmentSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.AlignImage);
		}
		internal void _ImageAlignmentReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.AlignImage);
		}
		// ===================
		// Rotation
		public RotationEnum Rotation
		{
			get
			{
				// specialized property
				// GetAttribute will do right - if attribute doesn't
				// exist, GetAttribute will message up the context 
				// chain
				return (RotationEnum)m_style.GetAttribute(
					StyleAttributesEnum.Rotation);
			}
			set
			{
				m_style.SetAttribute(
					StyleAttributesEnum.Rotation,
					value);
			}
		}
		internal bool _RotationSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.Rotation);
		}
		internal void _RotationReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.Rotation);
		}
		// ===================
		// Autowrap determines the behavior of the text
		// if the text would not fit to the containing control
		// area. What is returned is in a variable called
		// maxTextAreaX in the Draw methods. If Autowrap
		// is true, the maxTextAreaX will shrink until the
		// whole string is wide enough to fit maxTextAreaX;
		// if not, only a single line is returned, and
		// whatever string overflowed maxTextAreaX will
		// be truncated
		public bool Autowrap
		{
			get
			{
				// specialized property
				// GetAttribute will do right - if attribute doesn't
				// exist, GetAttribute will message up the context 
				// chain
				return (bool)m_style.GetAttribute(
					StyleAttributesEnum.Wrap);
			}
			set
			{
				m_style.SetAttribute(
					StyleAttributesEnum.Wrap,
					value);
			}
		}
		internal bool _AutowrapSpecialized()
		{
			return m_style.HasAttribute(StyleAttributesEnum.Wrap);
		}
		internal void _AutowrapReset()
		{
			m_style.RemoveAttribute(StyleAttributesEnum.Wrap);
		}

		// supporting functions
		internal bool isSpecialized()
		{
			return !(m_style.HasAttributes() == 0);
		}
		internal void clearSpecialization()
		{
			m_style.Clear();
		}
		
		// this method could be used in two classes,
		// here and in baseChartStyleCollection - why not
		// make it "protected" instead of internal.
		// DO NOT ADD public here
		internal void setStyle(Style style)
		{
			if (m_style != null)
			{ // already has a style - remove event
				m_style.StyleChanged -=
					new StyleEventHandler(OnC1StyleChanged);
			}
			m_style = style;
			m_border.refreshBorderInternals();
			m_style.StyleChanged += // re-hookup event
				new StyleEventHandler(OnC1StyleChanged);


            // UGLY HACK - don't really need this yet in the master version
            // This is needed for error messaging support. If we don't have this,
            // errors will not be posted on custom styles, because w/o this, the 
            // hookup() to m_defaultStyle would never be done. In master, we just
            // use a more generic solution in C1Chart.Error which handles the case
            // of looking up a custom style. 
            // This does not handle the case of a custom style having its own .default
            // extension and without having specified that style for the chart yet.
            // In the master version, we'll need a way to recognize and move up custom 
            // styles in the error message hookup.
            Style ps = m_style.GetParent();
            if (ps != null && !ps.Equals(m_style))
            {
                string candDefault = m_style.GetName() + ".default";
                if (ps.GetName() == candDefault && m_defaultStyle == null)
                {
                    // the payload for the default style will go into
                    // a private member variable m_defaultStyle for example
                    StyleContext c = m_style.GetContext();
                    m_defaultStyle = c.GetStyle(candDefault);
                }
            }
		}

		/// <summary>
		/// Hooks up the baseChartStyle to an existing style in the context
		/// of another style. If the baseChartStyle already has a target
		/// style, the existing event handler is removed, and the
		/// new event handler will be hooked up.
		/// </summary>
		/// <param name="styleName"></param>
		/// <param name="styleInContext"></param>
		internal void setStyle(string styleName, Style styleInContext)
		{
			if (m_style != null)
			{
				StyleContext c = styleInContext.GetContext();
				Style s = c.GetStyle(styleName);
				setStyle(s); // also refreshes border inner class
			}
		}

		/// <internal>
		/// This method will be used ONLY in the LAB VS2005
		/// integration code
		/// </internal>
		/// <summary>
		/// Hooks up the baseChartStyle to a new style in a different
		/// context, with the same style name. If the baseChartStyle
		/// already has a target, the existing event handler is removed,
		/// and the new event handler will be hooked up
		/// </summary>
		/// <param name="styleInNewContext"></param>
		internal void replaceStyle(Style styleInNewContext)
		{
			string styleName = m_style.m_Name; // internal to friend assembly
			setStyle(styleName, styleInNewContext); // also refreshes border inner class
		}

		// returns the style name of the underlying style object
		// c8l hack - because of how this is being used in 7.0
		internal string getStyleName()
		{
			// style name is not meant to be used by end users
			// it is used in chart and chartlab code only
			return m_style.m_Name; // internal to friend assembly
		}

		// used for the c7l hack
		// originally defined as setStyle(string, boolean)
		internal baseChartStyle createNewStyleFromName(string name,
			bool inherits)
		{
			// this call should create a new style
			// in the context of the style that is currently being
			// used by the constructed instance
			StyleContext c = m_style.GetContext();

			Style s = null;
			// does this ALREADY exist
			if (name != null && c.HasStyle(name))
			{
				s = c.GetStyle(name);
			}
			else
			{
				s = c.AddStyle(name, m_style);
			}

			baseChartStyle cs = new baseChartStyle(s, inherits);

			return cs;
		}

		// override for the previous method
		internal baseChartStyle createNewStyleFromName(string name)
		{
			return createNewStyleFromName(name, true);
		}


		/// <summary>
		/// public workhorse method - do not delete
		/// </summary>
		/// sets this style (as specialization source) as the default
		/// style in a context - this is the new foolproof mechanism
		/// for setting defaults
		/// <param name="accumulate">if false, the existing default style is cleared first</param>
		public void setAsDefaultStyle(bool accumulate)
		{
			string defaultStyleName = m_style.GetName() + ".default";

			// if m_defaultStyle exists already, overwrite it - this is a WORKAROUND
			// this condition can arise because we weren't provided with a style context
			// when invoking __setAsDefaultStyle on a control's chart labels. We had to
			// defer the resolution until we have a style context, and try to use the cached
			// default style now.
			if (m_defaultStyle != null) // this condition is quite valid
			{
				// if the names match AND if the parent is exactly the same as
				// the defaul style, then we can safely update the .default style
				// if not, this style could be really a valid distinct instance
				// so just set the m_defaultStyle to null and exit the if clause
				if (m_defaultStyle.GetName() == defaultStyleName &&
					m_defaultStyle.Equals(m_style.GetParent()))
				{
					// the default and parent are good to refresh - but
					// for Visual Studio integration, we need to preserve
					// any of the custom/tilde - generated styles;
					// the Visual Studio form will override setAsDefaultStyle()
					// to manage whether we should just clearQuietly(), or
					// whether there may be some settings lying around not
					// accounted for by __m_defaultStyle = null, that are
					// not useful now or will cause a conflict with a newer
					// design.
					// see ApplySpecializedAttributes interface for Style
					if (!accumulate)
						m_defaultStyle.Clear();

					// my ApplySpecializedAttributes implementation
					// moved ApplySpecializedAttributes,ClearQuietly to c1util
					m_style.ApplySpecializedAttributes(m_defaultStyle);
					m_style.ClearQuietly(); // clear the m_Attributes
				}
				else
					m_defaultStyle = null;
			}
			
			if (m_defaultStyle == null)
			{
				StyleContext c = m_style.GetContext();
				m_defaultStyle = c.AddStyle(defaultStyleName, m_style.GetParent());

				// my ApplySpecializedAttributes implementation
				m_style.ApplySpecializedAttributes(m_defaultStyle);

				m_style.SetParent(m_defaultStyle, false);
				m_style.ClearQuietly(); // clear specialized attribute list
			}
		}

		/// <summary>
		/// the new default implementation has no parameters to accomplish the above
		/// hopefully, we won't need the rest of the code for Set a new .default parent
		/// </summary>
		public void setAsDefaultStyle()
		{
			setAsDefaultStyle(false);
		}

	}
}
