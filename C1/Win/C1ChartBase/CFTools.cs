using System;
using System.Drawing;
using System.Globalization;

#if DESIGN
#elif WPF
using System.Windows.Media;
#else
#endif

namespace C1.Win.C1ChartBase
{
	internal class CFTools
	{
		public static bool IsSimpleType(object obj)
        {
            if (obj is int || obj is float || obj is double || obj is bool || obj is string || 
                obj.GetType().IsEnum || obj is Color || obj is Font || obj is Point || obj is Size || obj is baseChartMargin)
            {
                return true;
            }
            return false;
        }
        public static bool IsSimpleType(Type tp)
        {
            if (tp.Equals(typeof(int)) || tp.Equals(typeof(float)) || tp.Equals(typeof(double)) || tp.Equals(typeof(bool)) || tp.Equals(typeof(string)) || 
                tp.IsEnum || tp.Equals(typeof(Color)) || tp.Equals(typeof(Font)) || tp.Equals(typeof(Point)) || tp.Equals(typeof(Size)) || tp.Equals(typeof(baseChartMargin)))
            {
                return true;
            }
            return false;
        }
		public static object ConvertFromInvariantString(Type tp, string s)
		{
			try
			{
				if(tp.Equals(typeof(int)))
					return int.Parse(s);
				if(tp.Equals(typeof(double)))
					return double.Parse(s, CultureInfo.InvariantCulture);
				if(tp.Equals(typeof(bool)))
					return bool.Parse(s);
				if(tp.Equals(typeof(float)))
					return float.Parse(s, CultureInfo.InvariantCulture);
				if(tp.Equals(typeof(string)))
					return s;
				if(tp.IsEnum)
				{
					int i = int.Parse(s);
					return Enum.ToObject(tp, i);
				}
				if(tp.Equals(typeof(Color)))
				{
					if(char.IsLetter(s[0]))
						return StringToSysColor(s);
					else
					{
						int i = int.Parse(s);
						return Color.FromArgb(i);
					}
				}
				if(tp.Equals(typeof(Font)))
				{
					return ConvertFont(s);
				}
				if(tp.Equals(typeof(Point)))
				{
					int i = s.IndexOf(',');
					if(i != -1)
					{
						return new Point(int.Parse(s.Substring(0, i)), int.Parse(s.Substring(i + 1)));
					}
				}
				if(tp.Equals(typeof(Size)))
				{
					int i = s.IndexOf(',');
					if(i != -1)
					{
						return new Size(int.Parse(s.Substring(0, i)), int.Parse(s.Substring(i + 1)));
					}
				}
				if(tp.Equals(typeof(baseChartMargin)))
				{
					string[] sa = s.Split(new char[]{','});
					if(sa.Length == 4)
					{
						return new baseChartMargin(int.Parse(sa[0]), int.Parse(sa[1]), int.Parse(sa[2]), int.Parse(sa[3]));
					}
				}
			}
			catch{}
			return null;
		}
		private static Font ConvertFont(string s)
		{
			string[] sa;
			float size;
			FontStyle style;
			string name;
			int i;
			sa = s.Split(new char[]{','});
			name = sa[0];
			size = float.Parse(sa[1], CultureInfo.InvariantCulture);
			style = FontStyle.Regular;
			if(sa.Length > 2)
			{
				for(i = 2; i < sa.Length; i++)
				{
					if(sa[i].IndexOf("Bold") != -1)
						style |= FontStyle.Bold;
					if(sa[i].IndexOf("Italic") != -1)
						style |= FontStyle.Italic;
					if(sa[i].IndexOf("Strikeout") != -1)
						style |= FontStyle.Strikeout;
					if(sa[i].IndexOf("Underline") != -1)
						style |= FontStyle.Underline;
				}
			}
			return new Font(name, size, style);
		}
		private static string ConvertFont(Font f)
		{
			string s = string.Empty;
			if((f.Style & FontStyle.Bold) != 0)
				s = "Bold";
			if((f.Style & FontStyle.Italic) != 0)
			{
				if(s.Length > 0)
					s += ", Italic";
				else
					s = "Italic";
			}
			if((f.Style & FontStyle.Strikeout) != 0)
			{
				if(s.Length > 0)
					s += ", Strikeout";
				else
					s = "Strikeout";
			}
			if((f.Style & FontStyle.Underline) != 0)
			{
				if(s.Length > 0)
					s += ", Underline";
				else
					s = "Underline";
			}
			if(s.Length == 0)
				return string.Format(CultureInfo.InvariantCulture, "{0},{1}", f.Name, f.Size);
			else
				return string.Format(CultureInfo.InvariantCulture, "{0},{1}, style={2}", f.Name, f.Size, s);
		}
		public static string ConvertToInvariantString(object obj)
		{
			if(obj is int)
				return Convert.ToString((int)obj);
			if(obj is double)
				return ((double)obj).ToString("r", CultureInfo.InvariantCulture);
			if(obj is bool)
				return Convert.ToString((bool)obj);
			if(obj is float)
				return ((float)obj).ToString("r", CultureInfo.InvariantCulture);
			if(obj is string)
				return (string)obj;
			if(obj.GetType().IsEnum)
			{
				int i = (int)obj;
				return i.ToString();
			}
			if(obj is Color)
			{
				Color c = (Color)obj;
				if(c.IsSystemColor)
					return SysColorToString(c);
				else
					return c.ToArgb().ToString();
			}
			if(obj is Font)
			{
				Font f = (Font)obj;
				return ConvertFont(f);
			}
			if(obj is Point)
			{
				Point p = (Point)obj;
				return string.Format("{0},{1}", p.X, p.Y);
			}
			if(obj is Size)
			{
				Size sz = (Size)obj;
				return string.Format("{0},{1}", sz.Width, sz.Height);
			}
			if(obj is baseChartMargin)
			{
				baseChartMargin m = (baseChartMargin)obj;
				return string.Format("{0},{1},{2},{3}", m.Top, m.Left, m.Bottom, m.Right);
			}
			throw new NotSupportedException();
		}
		private static string SysColorToString(Color clr)
		{
			if(clr == SystemColors.ActiveBorder)
				return "ActiveBorder";
			if(clr == SystemColors.ActiveCaption)
				return "ActiveCaption";
			if(clr == SystemColors.ActiveCaptionText)
				return "ActiveCaptionText";
			if(clr == SystemColors.AppWorkspace)
				return "AppWorkspace";
			if(clr == SystemColors.Control)
				return "Control";
			if(clr == SystemColors.ControlDark)
				return "ControlDark";
			if(clr == SystemColors.ControlDarkDark)
				return "ControlDarkDark";
			if(clr == SystemColors.ControlLight)
				return "ControlLight";
			if(clr == SystemColors.ControlLightLight)
				return "ControlLightLight";
			if(clr == SystemColors.ControlText)
				return "ControlText";
			if(clr == SystemColors.Desktop)
				return "Desktop";
			if(clr == SystemColors.GrayText)
				return "GrayText";
			if(clr == SystemColors.Highlight)
				return "Highlight";
			if(clr == SystemColors.HighlightText)
				return "HighlightText";
			if(clr == SystemColors.HotTrack)
				return "HotTrack";
			if(clr == SystemColors.InactiveBorder)
				return "InactiveBorder";
			if(clr == SystemColors.InactiveCaption)
				return "InactiveCaption";
			if(clr == SystemColors.InactiveCaptionText)
				return "InactiveCaptionText";
			if(clr == SystemColors.Info)
				return "Info";
			if(clr == SystemColors.Menu)
				return "Menu";
			if(clr == SystemColors.MenuText)
				return "MenuText";
			if(clr == SystemColors.ScrollBar)
				return "ScrollBar";
			if(clr == SystemColors.Window)
				return "Window";
			if(clr == SystemColors.WindowFrame)
				return "WindowFrame";
			if(clr == SystemColors.WindowText)
				return "WindowText";
			return clr.ToArgb().ToString();
		}
		private static Color StringToSysColor(string s)
		{
			switch(s)
			{
				case "ActiveBorder":
					return SystemColors.ActiveBorder;
				case "ActiveCaption":
					return SystemColors.ActiveCaption;
				case "ActiveCaptionText":
					return SystemColors.ActiveCaptionText;
				case "AppWorkspace":
					return SystemColors.AppWorkspace;
				case "Control":
					return SystemColors.Control;
				case "ControlDark":
					return SystemColors.ControlDark;
				case "ControlDarkDark":
					return SystemColors.ControlDarkDark;
				case "ControlLight":
					return SystemColors.ControlLight;
				case "ControlLightLight":
					return SystemColors.ControlLightLight;
				case "ControlText":
					return SystemColors.ControlText;
				case "Desktop":
					return SystemColors.Desktop;
				case "GrayText":
					return SystemColors.GrayText;
				case "Highlight":
					return SystemColors.Highlight;
				case "HighlightText":
					return SystemColors.HighlightText;
				case "HotTrack":
					return SystemColors.HotTrack;
				case "InactiveBorder":
					return SystemColors.InactiveBorder;
				case "InactiveCaption":
					return SystemColors.InactiveCaption;
				case "InactiveCaptionText":
					return SystemColors.InactiveCaptionText;
				case "Info":
					return SystemColors.Info;
				case "Menu":
					return SystemColors.Menu;
				case "MenuText":
					return SystemColors.MenuText;
				case "ScrollBar":
					return SystemColors.ScrollBar;
				case "Window":
					return SystemColors.Window;
				case "WindowFrame":
					return SystemColors.WindowFrame;
				case "WindowText":
					return SystemColors.WindowText;
			}
			return Color.Empty;
		}

        public static object GetInterface(Type tp, string iname)
        {
            Type[] types = tp.GetInterfaces();
            foreach (Type t in types)
            {
                if (t.Name == iname) return t;
            }
            return null;
        }

        public static int Round(double d)
        {
            double dr = Math.Round(d);
            if (dr < d && d - dr == dr + 1 - d)
                dr += 1;
            return (int)dr;
        }
        public static Rectangle Round(C1.Win.C1Chart.RectangleD rd)
        {
            int x = CFTools.Round(rd.X);
            int y = CFTools.Round(rd.Y);
            int w = CFTools.Round(rd.X + rd.Width) - x;
            int h = CFTools.Round(rd.Y + rd.Height) - y;
            return new Rectangle(x, y, w, h);
        }
	}
}
