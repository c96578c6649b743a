using System;
using System.Drawing;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Chart legend: one entry per series (its image and its label), laid out in a column or a
	/// row and docked to its Compass side of the chart. The entries come from GetSeriesInfo;
	/// the rectangle of each entry is handed back with SetSeriesRect for hit tests.
	/// </summary>
	public class baseChartLegend : baseChartRect
	{
		private const int imageWidth = 24;
		private const int spacing = 4;

		internal LegendOrientationEnum m_orientation = LegendOrientationEnum.Auto;
		private IChartSeriesInfo m_seriesInfo;

		public baseChartLegend(baseChartStyle c1Style, iChartRect ctrl) : base(c1Style, ctrl)
		{
			m_compass = CompassEnum.East;
			m_visible = false;
			m_regionCode = 4;
		}

		internal LegendOrientationEnum Orientation
		{
			get{return m_orientation;}
			set{if (m_orientation != value){m_orientation = value; NotifyChanges();}}
		}

		/// <summary>
		/// The series shown by the last layout (null before the first one).
		/// </summary>
		protected virtual IChartSeriesInfo GetSeriesInfo()
		{
			return m_seriesInfo;
		}

		/// <summary>
		/// Draws the image of one legend entry into r.
		/// </summary>
		public virtual void DrawLegendImage(Graphics g, Rectangle r, string s, int si)
		{
		}

		internal override void fromOther(baseChartRect other)
		{
			base.fromOther(other);
			baseChartLegend leg = other as baseChartLegend;
			if (leg != null)
				m_orientation = leg.m_orientation;
		}

		private bool isHorizontal
		{
			get
			{
				if (m_orientation == LegendOrientationEnum.Auto)
					return m_compass == CompassEnum.North || m_compass == CompassEnum.South;
				return m_orientation == LegendOrientationEnum.Horizontal;
			}
		}

		private string[] getEntries()
		{
			m_seriesInfo = null;
			m_seriesInfo = GetSeriesInfo();
			if (m_seriesInfo == null)
				return new string[0];
			return m_seriesInfo.GetLabelsUnique();
		}

		private static string labelOf(string unique)
		{
			int i = unique.IndexOf('\0');
			return i < 0 ? unique : unique.Substring(0, i);
		}

		private Size entrySize(Graphics g, string label)
		{
			SizeF sf = g.MeasureString(label.Length > 0 ? label : " ", m_ChartStyle.Font);
			return new Size(imageWidth + spacing + (int)Math.Ceiling(sf.Width), (int)Math.Ceiling(sf.Height));
		}

		public override void AutoPosition(Graphics g, Rectangle r)
		{
			string[] entries = getEntries();
			int w = 0, h = 0;
			bool horz = isHorizontal;
			foreach (string s in entries)
			{
				Size es = entrySize(g, labelOf(s));
				if (horz)
				{
					w += es.Width + spacing;
					h = Math.Max(h, es.Height);
				}
				else
				{
					w = Math.Max(w, es.Width);
					h += es.Height;
				}
			}
			Size ts = Size.Empty;
			if (m_text.Length > 0)
			{
				SizeF sf = g.MeasureString(m_text, m_ChartStyle.Font);
				ts = new Size((int)Math.Ceiling(sf.Width), (int)Math.Ceiling(sf.Height));
			}
			w = Math.Max(w, ts.Width) + 2 * spacing;
			h = h + ts.Height + 2 * spacing;

			Size saved = m_sizeDefault;
			if (m_sizeDefault.Width < 0) m_sizeDefault.Width = w;
			if (m_sizeDefault.Height < 0) m_sizeDefault.Height = h;
			string text = m_text;
			m_text = "";
			base.AutoPosition(g, r);
			m_text = text;
			m_sizeDefault = saved;
		}

		public override void Draw(Graphics g, Rectangle r)
		{
			if (!m_visible || m_ChartStyle == null || m_size.Width <= 0 || m_size.Height <= 0)
				return;
			Rectangle rect = _rect;
			m_ChartStyle.DrawNoBorder(g, rect, null, null);
			m_ChartStyle.DrawBorder(g, rect);

			Rectangle inner = m_ChartStyle.GetInnermostRect(rect);
			int x = inner.X + spacing, y = inner.Y + spacing;
			Brush br = new SolidBrush(m_ChartStyle.ForeColor);
			Font font = m_ChartStyle.Font;
			if (m_text.Length > 0)
			{
				g.DrawString(m_text, font, br, x, y);
				y += (int)Math.Ceiling(g.MeasureString(m_text, font).Height);
			}
			string[] entries = getEntries();
			bool horz = isHorizontal;
			for (int i = 0; i < entries.Length; i++)
			{
				string label = labelOf(entries[i]);
				Size es = entrySize(g, label);
				Rectangle img = new Rectangle(x, y, imageWidth, es.Height);
				DrawLegendImage(g, img, entries[i], i);
				g.DrawString(label, font, br, x + imageWidth + spacing, y);
				m_seriesInfo.SetSeriesRect(i, new Rectangle(x, y, es.Width, es.Height));
				if (horz)
					x += es.Width + spacing;
				else
					y += es.Height;
			}
			br.Dispose();
		}
	}
}
