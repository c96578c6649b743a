using System;
using System.Drawing;
using C1.Util.Styles;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Base of every rectangular chart element (titles, legend, area, axes, plot area, labels).
	/// It docks a rectangle to a side (Compass) of its container, sizes it to its content through
	/// its style, draws background, border and text, and invalidates its owner on change.
	/// Location and Size hold the live values; LocationDefault and SizeDefault hold the values
	/// set by the user, where -1 in a coordinate means "automatic". Setting Location or Size sets
	/// the matching default too, so the next layout keeps it.
	/// </summary>
	public abstract class baseChartRect : iChartRect
	{
		protected internal baseChartStyle m_ChartStyle;
		protected internal iChartRect m_owner;

		protected internal Point m_location = new Point(-1, -1);
		protected internal Point m_locationDefault = new Point(-1, -1);
		protected internal Size m_size = new Size(-1, -1);
		protected internal Size m_sizeDefault = new Size(-1, -1);

		protected internal string m_text = "";
		protected internal bool m_visible;
		protected internal CompassEnum m_compass = CompassEnum.North;
		protected internal int m_regionCode;
		protected internal int m_rectMargin = 2;
		protected internal bool m_sizeWithBorders = true;
		internal baseChartMargin m_margin;

		#region Constructors
		protected baseChartRect(iChartRect owner) : this(null, owner)
		{
		}

		protected baseChartRect(baseChartStyle c1Style, iChartRect owner)
		{
			m_ChartStyle = c1Style;
			m_owner = owner;
			m_margin = new baseChartMargin(this);
		}
		#endregion

		#region Properties
		/// <summary>The style of the element.</summary>
		public baseChartStyle Style
		{
			get{return m_ChartStyle;}
		}

		/// <summary>Position of the element.</summary>
		public Point Location
		{
			get{return m_location;}
			set{m_location = value; m_locationDefault = value; NotifyChanges();}
		}

		/// <summary>Position set by the user (-1: automatic).</summary>
		public Point LocationDefault
		{
			get{return m_locationDefault;}
			set{m_locationDefault = value; NotifyChanges();}
		}

		/// <summary>Size of the element.</summary>
		public Size Size
		{
			get{return m_size;}
			set{m_size = value; m_sizeDefault = value; NotifyChanges();}
		}

		/// <summary>Size set by the user (-1: automatic).</summary>
		public Size SizeDefault
		{
			get{return m_sizeDefault;}
			set{m_sizeDefault = value; NotifyChanges();}
		}

		/// <summary>Text drawn in the element.</summary>
		public virtual string Text
		{
			get{return m_text;}
			set{m_text = value == null ? "" : value; NotifyChanges();}
		}

		/// <summary>Whether the element is drawn.</summary>
		public virtual bool Visible
		{
			get{return m_visible;}
			set{if (m_visible != value){m_visible = value; NotifyChanges();}}
		}

		/// <summary>The side of the container the element docks to.</summary>
		public CompassEnum Compass
		{
			get{return m_compass;}
			set{if (m_compass != value){m_compass = value; NotifyChanges();}}
		}

		internal baseChartMargin Margins
		{
			get{return m_margin;}
		}

		internal Rectangle _rect
		{
			get{return new Rectangle(m_location, m_size);}
		}
		internal int _x {get{return m_location.X;}}
		internal int _y {get{return m_location.Y;}}
		internal int _left {get{return m_location.X;}}
		internal int _top {get{return m_location.Y;}}
		internal int _right {get{return m_location.X + m_size.Width;}}
		internal int _bottom {get{return m_location.Y + m_size.Height;}}
		internal int _width {get{return m_size.Width;}}
		internal int _height {get{return m_size.Height;}}
		#endregion

		#region iChartRect
		public void Invalidate()
		{
			NotifyChanges();
		}

		public void Invalidate(Rectangle r)
		{
			NotifyChanges();
		}
		#endregion

		#region Style and notification
		internal virtual void setStyle(baseChartStyle c1Style)
		{
			m_ChartStyle = c1Style;
			NotifyChanges();
		}

		internal virtual void replaceContext(baseChartStyle c1Style)
		{
			if (m_ChartStyle != null && c1Style != null)
				m_ChartStyle.replaceStyle(c1Style.utilStyle());
		}

		internal virtual void NotifyChanges()
		{
			if (m_owner != null)
				m_owner.Invalidate();
		}

		internal virtual void fromOther(baseChartRect other)
		{
			if (other == null)
				return;
			m_location = other.m_location;
			m_locationDefault = other.m_locationDefault;
			m_size = other.m_size;
			m_sizeDefault = other.m_sizeDefault;
			m_text = other.m_text;
			m_visible = other.m_visible;
			m_compass = other.m_compass;
			if (other.m_margin != null)
				m_margin.fromOther(other.m_margin);
		}
		#endregion

		#region Drawing
		public virtual void Draw(Graphics g, Rectangle r)
		{
			if (!m_visible || m_ChartStyle == null || m_size.Width <= 0 || m_size.Height <= 0)
				return;
			Rectangle rect = _rect;
			if (rect.IntersectsWith(r))
			{
				m_ChartStyle.DrawNoBorder(g, rect, m_text, null);
				m_ChartStyle.DrawBorder(g, rect);
			}
		}
		#endregion

		#region Positioning
		/// <summary>
		/// Docks the element to its Compass side of r, sized to its content unless
		/// SizeDefault or LocationDefault fix it.
		/// </summary>
		public virtual void AutoPosition(Graphics g, Rectangle r)
		{
			Size sz = new Size(0, 0);
			if (m_text.Length > 0 || m_sizeDefault.Width >= 0 || m_sizeDefault.Height >= 0)
				sz = GetContentSize(g, new Size(r.Width, r.Height));
			if (m_sizeDefault.Width >= 0) sz.Width = m_sizeDefault.Width;
			if (m_sizeDefault.Height >= 0) sz.Height = m_sizeDefault.Height;

			Rectangle rc = dock(r, sz);
			if (m_locationDefault.X >= 0) rc.X = m_locationDefault.X;
			if (m_locationDefault.Y >= 0) rc.Y = m_locationDefault.Y;
			m_location = rc.Location;
			m_size = rc.Size;
		}

		private Rectangle dock(Rectangle r, Size sz)
		{
			int margin = _calculateRectMargin(r.Width, r.Height);
			Rectangle rc = new Rectangle(0, 0, sz.Width, sz.Height);
			switch (m_compass)
			{
				case CompassEnum.North:
				case CompassEnum.South:
					if (rc.Width > r.Width) rc.Width = r.Width;
					rc.X = r.X + (r.Width - rc.Width) / 2;
					rc.Y = m_compass == CompassEnum.North ? r.Y + margin : r.Bottom - margin - rc.Height;
					break;
				default:
					if (rc.Height > r.Height) rc.Height = r.Height;
					rc.Y = r.Y + (r.Height - rc.Height) / 2;
					rc.X = m_compass == CompassEnum.West ? r.X + margin : r.Right - margin - rc.Width;
					break;
			}
			return rc;
		}

		/// <summary>
		/// Removes the space taken by the element (and its margin) from r.
		/// </summary>
		public void AdjustContainingRect(ref Rectangle r)
		{
			AdjustContainingRect(ref r, m_location, m_size);
		}

		public void AdjustContainingRect(ref Rectangle r, Point loc, Size sz)
		{
			if (sz.Width <= 0 || sz.Height <= 0)
				return;
			int margin = _calculateRectMargin(r.Width, r.Height);
			switch (m_compass)
			{
				case CompassEnum.North:
				{
					int top = Math.Max(r.Y, loc.Y + sz.Height + margin);
					r.Height -= top - r.Y;
					r.Y = top;
					break;
				}
				case CompassEnum.South:
					r.Height = Math.Min(r.Height, loc.Y - margin - r.Y);
					break;
				case CompassEnum.West:
				{
					int left = Math.Max(r.X, loc.X + sz.Width + margin);
					r.Width -= left - r.X;
					r.X = left;
					break;
				}
				case CompassEnum.East:
					r.Width = Math.Min(r.Width, loc.X - margin - r.X);
					break;
			}
			if (r.Width < 0) r.Width = 0;
			if (r.Height < 0) r.Height = 0;
		}

		/// <summary>
		/// Shrinks r by the Margins; a side not set (-1) uses the given default.
		/// </summary>
		public void ApplyMargins(ref Rectangle r)
		{
			ApplyMargins(ref r, 0);
		}

		public void ApplyMargins(ref Rectangle r, int defMargin)
		{
			int left = m_margin.Left >= 0 ? m_margin.Left : defMargin;
			int top = m_margin.Top >= 0 ? m_margin.Top : defMargin;
			int right = m_margin.Right >= 0 ? m_margin.Right : defMargin;
			int bottom = m_margin.Bottom >= 0 ? m_margin.Bottom : defMargin;
			r.X += left;
			r.Y += top;
			r.Width = Math.Max(0, r.Width - left - right);
			r.Height = Math.Max(0, r.Height - top - bottom);
		}

		/// <summary>
		/// The rectangle the content (text) takes when docked to the Compass side of r.
		/// </summary>
		public Rectangle GetContentPosition(Graphics g, Rectangle r)
		{
			return dock(r, GetContentSize(g, r.Size));
		}

		/// <summary>
		/// The size of the content (text), with or without borders, within the given size.
		/// </summary>
		public Size GetContentSize(Graphics g, Size sz)
		{
			if (m_ChartStyle == null)
				return new Size(0, 0);
			Size res = m_sizeWithBorders ? m_ChartStyle.GetSize(g, sz, m_text, null)
				: m_ChartStyle.GetContentSize(g, sz, m_text, null);
			if (res.Width > sz.Width && sz.Width > 0) res.Width = sz.Width;
			return res;
		}

		/// <summary>
		/// The side the style's alignment puts the text on.
		/// </summary>
		public CompassEnum GetTextCompass()
		{
			if (m_ChartStyle != null)
			{
				if (m_ChartStyle.VerticalAlignment == AlignVertEnum.Top) return CompassEnum.North;
				if (m_ChartStyle.VerticalAlignment == AlignVertEnum.Bottom) return CompassEnum.South;
				if (m_ChartStyle.HorizontalAlignment == AlignHorzEnum.Near) return CompassEnum.West;
				if (m_ChartStyle.HorizontalAlignment == AlignHorzEnum.Far) return CompassEnum.East;
			}
			return m_compass;
		}

		internal int _calculateRectMargin(int width, int height)
		{
			return m_rectMargin;
		}

		internal virtual int getRegionCode(int x, int y)
		{
			if (m_visible && _rect.Contains(x, y))
				return m_regionCode;
			return 0;
		}
		#endregion

		#region Helpers
		internal bool isPoint(Point p)
		{
			return C1.Win.C1Chart.PointD.isPoint(p);
		}

		internal bool isPoint(C1.Win.C1Chart.PointF pf)
		{
			return C1.Win.C1Chart.PointD.isPoint(pf);
		}

		internal C1.Win.C1Chart.PointF asPointF(Point p)
		{
			if (!isPoint(p))
				return C1.Win.C1Chart.PointD.nopointf;
			return new C1.Win.C1Chart.PointF(p.X, p.Y);
		}

		internal int asInt(double d)
		{
			return baseChartUtils.AsInt(d);
		}
		#endregion
	}
}
