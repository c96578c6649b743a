using System;
using System.Drawing;
using System.Globalization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// One axis of the chart area (X, Y or Y2). It works out its scale (automatic or set limits and
	/// units), takes its room on its Compass side of the plot (ticks, annotations, title), maps data
	/// values to pixels (pixel = value * Scaling + Translation, on log10 values for a logarithmic
	/// axis) and draws its grid, line, ticks, annotations and title.
	/// </summary>
	internal class ChartAxis : baseChartRect, iNotifyChanges
	{
		private const int tickMajorLength = 5;
		private const int tickMinorLength = 3;
		private const int gap = 2;

		private ChartArea m_chartarea;
		private AxisIdEnum m_axisId;
		private bool m_inverted;

		private double m_min = 0, m_max = 0;
		private double m_setMin = 0, m_setMax = 0;
		private double m_unitMajor = 0, m_unitMinor = 0;
		private double m_setUnitMajor = 0, m_setUnitMinor = 0;
		private bool m_autoMin = true, m_autoMax = true, m_autoMajor = true, m_autoMinor = true;
		private bool m_reversed, m_isLog;
		private int m_thickness = 2;
		private string m_name = "";
		private AnnotationMethodEnum m_annoMethod = AnnotationMethodEnum.Values;
		private FormatEnum m_annoFormat = FormatEnum.NumericGeneral;
		private string m_annoFormatString = "";
		private int m_annoRotation;
		private TickMarksEnum m_tickMajor = TickMarksEnum.Outside;
		private TickMarksEnum m_tickMinor = TickMarksEnum.Outside;
		private TickLabelsEnum m_tickLabels = TickLabelsEnum.NextToAxis;
		private ChartGridStyle m_gridMajor;
		private ChartGridStyle m_gridMinor;
		private ValueLabelsCollection m_valueLabels;

		internal int _onTop;
		internal bool m_defCompass = true;
		internal StringAlignment _alignment = StringAlignment.Center;
		internal int _awidth;

		private double m_scaling = 1, m_translation;
		private Rectangle m_lastRect;

		#region Constructors
		internal ChartAxis() : base(null)
		{
			init();
		}

		internal ChartAxis(baseChartStyle c1Style, ChartArea chartarea, AxisIdEnum axisId) : base(c1Style, chartarea)
		{
			m_chartarea = chartarea;
			m_axisId = axisId;
			init();
		}

		private void init()
		{
			m_visible = true;
			m_rectMargin = 0;
			m_gridMajor = new ChartGridStyle(this);
			m_gridMinor = new ChartGridStyle(this);
			m_valueLabels = new ValueLabelsCollection(this);
			switch (m_axisId)
			{
				case AxisIdEnum.X: m_regionCode = 6; m_name = "AxisX"; break;
				case AxisIdEnum.Y: m_regionCode = 7; m_name = "AxisY"; break;
				default: m_regionCode = 8; m_name = "AxisY2"; break;
			}
			setDefaultCompass();
		}

		private void setDefaultCompass()
		{
			if (isVertical)
				m_compass = m_axisId == AxisIdEnum.Y2 ? C1ChartBase.CompassEnum.East : C1ChartBase.CompassEnum.West;
			else
				m_compass = m_axisId == AxisIdEnum.Y2 ? C1ChartBase.CompassEnum.North : C1ChartBase.CompassEnum.South;
		}

		internal void _setOwner(ChartArea chartarea)
		{
			m_chartarea = chartarea;
			m_owner = chartarea;
		}

		internal void fromOther(ChartAxis other)
		{
			base.fromOther(other);
			m_setMin = other.m_setMin; m_setMax = other.m_setMax;
			m_min = other.m_min; m_max = other.m_max;
			m_setUnitMajor = other.m_setUnitMajor; m_setUnitMinor = other.m_setUnitMinor;
			m_unitMajor = other.m_unitMajor; m_unitMinor = other.m_unitMinor;
			m_autoMin = other.m_autoMin; m_autoMax = other.m_autoMax;
			m_autoMajor = other.m_autoMajor; m_autoMinor = other.m_autoMinor;
			m_reversed = other.m_reversed; m_isLog = other.m_isLog;
			m_thickness = other.m_thickness;
			m_annoMethod = other.m_annoMethod; m_annoFormat = other.m_annoFormat;
			m_annoFormatString = other.m_annoFormatString; m_annoRotation = other.m_annoRotation;
			m_tickMajor = other.m_tickMajor; m_tickMinor = other.m_tickMinor; m_tickLabels = other.m_tickLabels;
			copyGrid(m_gridMajor, other.m_gridMajor);
			copyGrid(m_gridMinor, other.m_gridMinor);
			m_valueLabels.Clear();
			m_valueLabels.fromOther(other.m_valueLabels);
			_onTop = other._onTop;
			_alignment = other._alignment;
			m_defCompass = other.m_defCompass;
			if (m_defCompass) setDefaultCompass();
			if (other.m_ChartStyle != null && m_ChartStyle != null)
			{
				m_ChartStyle.ForeColor = other.m_ChartStyle.ForeColor;
				m_ChartStyle.Font = other.m_ChartStyle.Font;
			}
		}

		private static void copyGrid(ChartGridStyle to, ChartGridStyle from)
		{
			to.m_pattern = from.m_pattern;
			to.m_color = from.m_color;
			to.m_thickness = from.m_thickness;
			to.m_visible = from.m_visible;
			to.m_autoSpace = from.m_autoSpace;
			to.m_spacing = from.m_spacing;
		}
		#endregion

		#region Properties
		void iNotifyChanges.NotifyChanges()
		{
			NotifyChanges();
		}

		internal bool _isAxisX {get{return m_axisId == AxisIdEnum.X;}}
		internal bool _isAxisY {get{return m_axisId == AxisIdEnum.Y;}}
		internal bool _isAxisY2 {get{return m_axisId == AxisIdEnum.Y2;}}

		internal bool isVertical
		{
			get{return _isAxisX ? m_inverted : !m_inverted;}
		}

		internal bool _isCartesian {get{return !_isCircular;}}
		internal bool _isCircular {get{return _circular != null;}}

		/// <summary>The Polar or Radar settings of a first group of that type, when this is the X axis.</summary>
		internal Circular _circular
		{
			get
			{
				if (!_isAxisX || m_chartarea == null || m_chartarea._chart == null)
					return null;
				ChartGroup grp = m_chartarea._chart.ChartGroups.Group0;
				if (grp.ChartType == Chart2DTypeEnum.Polar) return grp.Polar;
				if (grp.ChartType == Chart2DTypeEnum.Radar) return grp.Radar;
				return null;
			}
		}

		/// <summary>The square of the circle: the largest one centred in the plot.</summary>
		internal Rectangle _circularRect
		{
			get
			{
				Rectangle pr = plotRect;
				int d = Math.Min(pr.Width, pr.Height);
				return new Rectangle(pr.X + (pr.Width - d) / 2, pr.Y + (pr.Height - d) / 2, d, d);
			}
		}
		internal PointF _circularCenterF
		{
			get
			{
				Rectangle cr = _circularRect;
				return new PointF(cr.X + cr.Width / 2f, cr.Y + cr.Height / 2f);
			}
		}
		internal double _circularStart {get{Circular c = _circular; return c != null ? c.Start : 0;}}
		internal bool _circularDegrees {get{Circular c = _circular; return c == null || c.Degrees;}}

		/// <summary>Whether the axis takes room and is drawn.</summary>
		internal bool _isShowing
		{
			get
			{
				if (!m_visible)
					return false;
				if (_isAxisY2)
					return m_chartarea != null && m_chartarea._plotarea != null && m_chartarea._plotarea.IsY2Valid();
				return true;
			}
		}

		public new CompassEnum Compass
		{
			get{return (CompassEnum)m_compass;}
			set
			{
				m_defCompass = false;
				if (m_compass != (C1ChartBase.CompassEnum)value)
				{
					m_compass = (C1ChartBase.CompassEnum)value;
					NotifyChanges();
				}
			}
		}

		public double Min
		{
			get{return m_autoMin ? m_min : m_setMin;}
			set{m_setMin = value; m_min = value; m_autoMin = false; NotifyChanges();}
		}

		public double Max
		{
			get{return m_autoMax ? m_max : m_setMax;}
			set{m_setMax = value; m_max = value; m_autoMax = false; NotifyChanges();}
		}

		public double UnitMajor
		{
			get{return m_autoMajor ? m_unitMajor : m_setUnitMajor;}
			set{m_setUnitMajor = value; m_unitMajor = value; m_autoMajor = false; NotifyChanges();}
		}

		public double UnitMinor
		{
			get{return m_autoMinor ? m_unitMinor : m_setUnitMinor;}
			set{m_setUnitMinor = value; m_unitMinor = value; m_autoMinor = false; NotifyChanges();}
		}

		public bool AutoMin {get{return m_autoMin;} set{m_autoMin = value; NotifyChanges();}}
		public bool AutoMax {get{return m_autoMax;} set{m_autoMax = value; NotifyChanges();}}
		public bool AutoMajor {get{return m_autoMajor;} set{m_autoMajor = value; NotifyChanges();}}
		public bool AutoMinor {get{return m_autoMinor;} set{m_autoMinor = value; NotifyChanges();}}
		public bool Reversed {get{return m_reversed;} set{m_reversed = value; NotifyChanges();}}
		public bool IsLogarithmic {get{return m_isLog;} set{m_isLog = value; NotifyChanges();}}

		public bool OnTop
		{
			get{return _onTop != 0;}
			set{_onTop = value ? 1 : 0; NotifyChanges();}
		}

		public int Thickness
		{
			get{return m_thickness;}
			set{m_thickness = value < 0 ? 0 : value; NotifyChanges();}
		}

		public string Name
		{
			get{return m_name;}
			set{m_name = value;}
		}

		public AnnotationMethodEnum AnnoMethod {get{return m_annoMethod;} set{m_annoMethod = value; NotifyChanges();}}
		public FormatEnum AnnoFormat {get{return m_annoFormat;} set{m_annoFormat = value; NotifyChanges();}}
		public string AnnoFormatString
		{
			get{return m_annoFormatString;}
			set{m_annoFormatString = value == null ? "" : value; NotifyChanges();}
		}
		public int AnnotationRotation {get{return m_annoRotation;} set{m_annoRotation = value; NotifyChanges();}}
		public TickMarksEnum TickMajor {get{return m_tickMajor;} set{m_tickMajor = value; NotifyChanges();}}
		public TickMarksEnum TickMinor {get{return m_tickMinor;} set{m_tickMinor = value; NotifyChanges();}}
		public TickLabelsEnum TickLabels {get{return m_tickLabels;} set{m_tickLabels = value; NotifyChanges();}}

		public ChartGridStyle GridMajor
		{
			get{return m_gridMajor;}
			set{if (value != null){m_gridMajor = value; value.setNotifyChanges(this); NotifyChanges();}}
		}

		public ChartGridStyle GridMinor
		{
			get{return m_gridMinor;}
			set{if (value != null){m_gridMinor = value; value.setNotifyChanges(this); NotifyChanges();}}
		}

		public ValueLabelsCollection ValueLabels
		{
			get{return m_valueLabels;}
		}

		/// <summary>Pixels per data unit (log10 units for a logarithmic axis).</summary>
		internal double Scaling {get{return m_scaling;}}
		/// <summary>Pixel of the data value 0.</summary>
		internal double Translation {get{return m_translation;}}

		internal void invert(bool inverted)
		{
			m_inverted = inverted;
			setDefaultCompass();
			NotifyChanges();
		}
		#endregion

		#region Scale
		private void dataLimits(out double min, out double max)
		{
			min = double.MaxValue;
			max = double.MinValue;
			if (m_chartarea == null || m_chartarea._chart == null)
				return;
			ChartGroupsCollection groups = m_chartarea._chart.ChartGroups.ChartGroupsCollection;
			for (int g = 0; g < groups.Count; g++)
			{
				ChartGroup grp = groups[g];
				if (_isAxisY && g != 0 || _isAxisY2 && g != 1)
					continue;
				foreach (ChartDataSeries s in grp.ChartData.SeriesList)
				{
					if (s.Display == SeriesDisplayEnum.Exclude)
						continue;
					double lo = _isAxisX ? s.MinX : s.MinY;
					double hi = _isAxisX ? s.MaxX : s.MaxY;
					if (!double.IsNaN(lo) && lo < min) min = lo;
					if (!double.IsNaN(hi) && hi > max) max = hi;
				}
			}
		}

		/// <summary>
		/// Works out the automatic limits and units from the data of the groups on this axis.
		/// </summary>
		internal void calculateParameters(Graphics g)
		{
			double min, max;
			dataLimits(out min, out max);
			if (!m_autoMin) min = m_setMin;
			if (!m_autoMax) max = m_setMax;
			if (min > max)
			{
				if (m_autoMin && m_autoMax) {min = 0; max = 10;}
				else if (m_autoMin) min = max - 10;
				else max = min + 10;
			}
			if (min == max)
			{
				if (m_autoMin) min -= 1;
				if (m_autoMax) max += 1;
			}
			if (m_isLog)
			{
				if (min <= 0) min = 1;
				if (max <= min) max = min * 10;
				if (m_autoMin) min = Math.Pow(10, Math.Floor(Math.Log10(min)));
				if (m_autoMax) max = Math.Pow(10, Math.Ceiling(Math.Log10(max)));
				m_unitMajor = m_autoMajor ? 1 : m_setUnitMajor;
				m_unitMinor = m_autoMinor ? 1 : m_setUnitMinor;
			}
			else
			{
				double major = m_autoMajor ? baseChartUtils.NiceTickNumber((max - min) / 5) : m_setUnitMajor;
				if (major <= 0) major = baseChartUtils.NiceTickNumber((max - min) / 5);
				if (m_autoMin) min = Math.Floor(min / major) * major;
				if (m_autoMax) max = Math.Ceiling(max / major) * major;
				m_unitMajor = major;
				m_unitMinor = m_autoMinor ? major / 2 : m_setUnitMinor;
			}
			m_min = min;
			m_max = max;
		}

		private static double[] valuesEvery(double min, double max, double unit)
		{
			if (!(unit > 0) || (max - min) / unit > 1000)
				return new double[0];
			double first = Math.Ceiling(min / unit - 1e-9) * unit;
			int n = (int)Math.Floor((max - first) / unit + 1e-9) + 1;
			if (n < 0) n = 0;
			double[] res = new double[n];
			for (int i = 0; i < n; i++)
				res[i] = Math.Round(first + i * unit, 10);
			return res;
		}

		private double[] logValues(double min, double max)
		{
			int lo = (int)Math.Ceiling(Math.Log10(min) - 1e-9), hi = (int)Math.Floor(Math.Log10(max) + 1e-9);
			double[] res = new double[Math.Max(0, hi - lo + 1)];
			for (int i = 0; i < res.Length; i++)
				res[i] = Math.Pow(10, lo + i);
			return res;
		}

		internal double[] getMajorTickValues()
		{
			return m_isLog ? logValues(Min, Max) : valuesEvery(Min, Max, UnitMajor);
		}

		private double[] getMinorTickValues()
		{
			return m_isLog ? new double[0] : valuesEvery(Min, Max, UnitMinor);
		}

		private double[] getGridValues(ChartGridStyle grid, bool major)
		{
			if (grid.AutoSpace || !(grid.Spacing > 0))
				return major ? getMajorTickValues() : getMinorTickValues();
			return m_isLog ? logValues(Min, Max) : valuesEvery(Min, Max, grid.Spacing);
		}

		/// <summary>
		/// Sets Scaling and Translation so that Min and Max fall on the edges of the plot.
		/// </summary>
		internal void setPlotRect(Rectangle plot)
		{
			if (_isCircular)
			{
				// pixels per unit of the value (Y) axis along the radius of the circle
				double yr = m_chartarea.AxisY.Max - m_chartarea.AxisY.Min;
				m_scaling = (Math.Min(plot.Width, plot.Height) - 1) / 2.0 / (yr != 0 ? yr : 1);
				m_translation = 0;
				return;
			}
			double min = Min, max = Max;
			if (m_isLog)
			{
				min = Math.Log10(min);
				max = Math.Log10(max);
			}
			double range = max - min;
			if (range == 0) range = 1;
			if (isVertical)
			{
				m_scaling = -(plot.Height - 1) / range;
				m_translation = plot.Bottom - 1 - min * m_scaling;
				if (m_reversed)
				{
					m_scaling = -m_scaling;
					m_translation = plot.Top - min * m_scaling;
				}
			}
			else
			{
				m_scaling = (plot.Width - 1) / range;
				m_translation = plot.Left - min * m_scaling;
				if (m_reversed)
				{
					m_scaling = -m_scaling;
					m_translation = plot.Right - 1 - min * m_scaling;
				}
			}
		}

		internal int toPixel(double val)
		{
			if (m_isLog)
				val = val > 0 ? Math.Log10(val) : double.NaN;
			return asInt(val * m_scaling + m_translation);
		}
		#endregion

		#region Annotation
		internal string formatValue(double val)
		{
			string fmt = null;
			switch (m_annoFormat)
			{
				case FormatEnum.NumericManual:
				case FormatEnum.DateManual: fmt = m_annoFormatString; break;
				case FormatEnum.NumericCurrency: fmt = "C"; break;
				case FormatEnum.NumericExponential: fmt = "E"; break;
				case FormatEnum.NumericPercentage: fmt = "P"; break;
				case FormatEnum.NumericRoundtrip: fmt = "R"; break;
				case FormatEnum.NumericHexadecimal: return ((long)Math.Round(val)).ToString("X");
				case FormatEnum.DateShort: fmt = "d"; break;
				case FormatEnum.DateLong: fmt = "D"; break;
				case FormatEnum.DateFullShortTime: fmt = "f"; break;
				case FormatEnum.DateFull: fmt = "F"; break;
				case FormatEnum.DateGeneralShortTime: fmt = "g"; break;
				case FormatEnum.DateGeneral: fmt = "G"; break;
				case FormatEnum.DateMonth: fmt = "M"; break;
				case FormatEnum.DateRFC1123: fmt = "R"; break;
				case FormatEnum.DateSortable: fmt = "s"; break;
				case FormatEnum.DateShortTime: fmt = "t"; break;
				case FormatEnum.DateLongTime: fmt = "T"; break;
				case FormatEnum.DateUniversalSortable: fmt = "u"; break;
				case FormatEnum.DateUniversal: fmt = "U"; break;
				case FormatEnum.DateYear: fmt = "Y"; break;
			}
			bool isDate = m_annoFormat >= FormatEnum.DateManual;
			try
			{
				if (isDate)
					return CFDateTime.FromOADate(val).ToString(fmt);
				if (fmt != null && fmt.Length > 0)
					return val.ToString(fmt);
			}
			catch
			{
			}
			return val.ToString();
		}

		/// <summary>The annotations: values and the text shown at them.</summary>
		private void getAnnotations(out double[] vals, out string[] texts)
		{
			if (m_tickLabels == TickLabelsEnum.None)
			{
				vals = new double[0];
				texts = new string[0];
				return;
			}
			if (m_annoMethod == AnnotationMethodEnum.ValueLabels)
			{
				int n = 0;
				foreach (ValueLabel vl in m_valueLabels)
					if (vl.doubleVal >= Math.Min(Min, Max) && vl.doubleVal <= Math.Max(Min, Max)) n++;
				vals = new double[n];
				texts = new string[n];
				n = 0;
				foreach (ValueLabel vl in m_valueLabels)
					if (vl.doubleVal >= Math.Min(Min, Max) && vl.doubleVal <= Math.Max(Min, Max))
					{
						vals[n] = vl.doubleVal;
						texts[n++] = vl.Text;
					}
				return;
			}
			vals = getMajorTickValues();
			texts = new string[vals.Length];
			for (int i = 0; i < vals.Length; i++)
				texts[i] = formatValue(vals[i]);
		}

		private Size maxLabelSize(Graphics g, string[] texts, out Size first, out Size last)
		{
			Size max = Size.Empty;
			first = last = Size.Empty;
			for (int i = 0; i < texts.Length; i++)
			{
				SizeF sf = g.MeasureString(texts[i], m_ChartStyle.Font);
				Size s = new Size((int)Math.Ceiling(sf.Width), (int)Math.Ceiling(sf.Height));
				if (i == 0) first = s;
				last = s;
				max.Width = Math.Max(max.Width, s.Width);
				max.Height = Math.Max(max.Height, s.Height);
			}
			return max;
		}
		#endregion

		#region Layout
		private int tickOutside(TickMarksEnum t, int len)
		{
			return (t == TickMarksEnum.Outside || t == TickMarksEnum.Cross) ? len : 0;
		}

		private int titleDepth(Graphics g)
		{
			if (m_text.Length == 0)
				return 0;
			SizeF sf = g.MeasureString(m_text, m_ChartStyle.Font);
			return (int)Math.Ceiling(sf.Height) + gap;
		}

		public override void AutoPosition(Graphics g, Rectangle r)
		{
			m_lastRect = r;
			calculateParameters(g);
			if (!_isShowing || m_ChartStyle == null)
			{
				_awidth = 0;
				m_location = r.Location;
				m_size = new Size(0, 0);
				return;
			}
			double[] vals;
			string[] texts;
			getAnnotations(out vals, out texts);
			Size first, last;
			Size lab = maxLabelSize(g, texts, out first, out last);
			int aw = m_thickness + Math.Max(tickOutside(m_tickMajor, tickMajorLength), tickOutside(m_tickMinor, tickMinorLength)) + gap;
			aw += (isVertical ? lab.Width : lab.Height) + titleDepth(g) + gap;
			if (isVertical && m_sizeDefault.Width >= 0) aw = m_sizeDefault.Width;
			if (!isVertical && m_sizeDefault.Height >= 0) aw = m_sizeDefault.Height;
			place(r, aw);

			// room the first and last annotations need beyond the ends of the axis
			Rectangle extra;
			if (isVertical)
				extra = new Rectangle(_left, r.Top - lab.Height / 2, _right, r.Bottom + lab.Height / 2);
			else
				extra = new Rectangle(r.Left - first.Width / 2, _top, r.Right + last.Width / 2, _bottom);
			if (m_chartarea != null && texts.Length > 0)
			{
				Rectangle em = m_chartarea.m_extraMargins;
				if (em.IsEmpty)
					m_chartarea.m_extraMargins = extra;
				else
					m_chartarea.m_extraMargins = new Rectangle(Math.Min(em.X, extra.X), Math.Min(em.Y, extra.Y),
						Math.Max(em.Width, extra.Width), Math.Max(em.Height, extra.Height));
			}
		}

		private void place(Rectangle r, int aw)
		{
			_awidth = aw;
			switch (m_compass)
			{
				case C1ChartBase.CompassEnum.West:
					m_location = new Point(r.X, r.Y); m_size = new Size(aw, r.Height); break;
				case C1ChartBase.CompassEnum.East:
					m_location = new Point(r.Right - aw, r.Y); m_size = new Size(aw, r.Height); break;
				case C1ChartBase.CompassEnum.North:
					m_location = new Point(r.X, r.Y); m_size = new Size(r.Width, aw); break;
				default:
					m_location = new Point(r.X, r.Bottom - aw); m_size = new Size(r.Width, aw); break;
			}
		}

		internal void ReAutoPositionUsingAWidth(int aw)
		{
			place(m_lastRect, aw);
		}

		internal void Adjust3DPosition()
		{
			if (m_chartarea == null || !m_chartarea._plotarea.m_view3d.Is3D || !_isShowing)
				return;
			View3D v = m_chartarea._plotarea.m_view3d;
			if (isVertical)
				m_location.Y -= (int)v.DeltaY;
			else
				m_location.X += (int)v.DeltaX;
		}
		#endregion

		#region Drawing
		private Rectangle plotRect
		{
			get{return m_chartarea._plotarea._rect;}
		}

		private CFPen gridPen(ChartGridStyle grid)
		{
			Bitmap bm = m_chartarea._chart != null ? m_chartarea._chart.m_osBmp : null;
			return grid._createCFPen(bm);
		}

		private void drawGrid(Graphics g, ChartGridStyle grid, bool major)
		{
			if (!grid.Visible)
				return;
			Rectangle pr = plotRect;
			CFPen pen = gridPen(grid);
			if (pen == null)
				return;
			foreach (double v in getGridValues(grid, major))
			{
				int p = toPixel(v);
				if (isVertical)
					CFGraphics.DrawLine(g, pen, pr.Left, p, pr.Right - 1, p);
				else
					CFGraphics.DrawLine(g, pen, p, pr.Top, p, pr.Bottom - 1);
			}
			pen.Dispose();
		}

		/// <summary>Position of the axis line: the plot edge on the Compass side.</summary>
		private int linePos
		{
			get
			{
				Rectangle pr = plotRect;
				switch (m_compass)
				{
					case C1ChartBase.CompassEnum.West: return pr.Left - 1;
					case C1ChartBase.CompassEnum.East: return pr.Right;
					case C1ChartBase.CompassEnum.North: return pr.Top - 1;
					default: return pr.Bottom;
				}
			}
		}

		/// <summary>+1 when the outside of the plot lies towards growing pixels, -1 otherwise.</summary>
		private int outward
		{
			get
			{
				return (m_compass == C1ChartBase.CompassEnum.West || m_compass == C1ChartBase.CompassEnum.North) ? -1 : 1;
			}
		}

		private void drawTicks(Graphics g, Pen pen, double[] vals, TickMarksEnum t, int len)
		{
			if (t == TickMarksEnum.None)
				return;
			int lp = linePos + outward * (m_thickness - 1);
			int from = (t == TickMarksEnum.Inside || t == TickMarksEnum.Cross) ? -len : 0;
			int to = (t == TickMarksEnum.Outside || t == TickMarksEnum.Cross) ? len : 0;
			foreach (double v in vals)
			{
				int p = toPixel(v);
				if (isVertical)
					g.DrawLine(pen, lp + outward * from, p, lp + outward * to, p);
				else
					g.DrawLine(pen, p, lp + outward * from, p, lp + outward * to);
			}
		}

		public override void Draw(Graphics g, Rectangle r)
		{
			if (!_isShowing || m_ChartStyle == null || m_chartarea == null || _isCircular)
				return;
			drawGrid(g, m_gridMinor, false);
			drawGrid(g, m_gridMajor, true);

			Color fc = m_ChartStyle.ForeColor;
			Pen pen = new Pen(fc);
			drawTicks(g, pen, getMinorTickValues(), m_tickMinor, tickMinorLength);
			drawTicks(g, pen, getMajorTickValues(), m_tickMajor, tickMajorLength);
			pen.Dispose();

			double[] vals;
			string[] texts;
			getAnnotations(out vals, out texts);
			Font font = m_ChartStyle.Font;
			Brush br = new SolidBrush(fc);
			int off = m_thickness + Math.Max(tickOutside(m_tickMajor, tickMajorLength), tickOutside(m_tickMinor, tickMinorLength)) + gap;
			int lp = linePos + outward * off;
			StringFormat sf = new StringFormat();
			for (int i = 0; i < vals.Length; i++)
			{
				int p = toPixel(vals[i]);
				SizeF ts = g.MeasureString(texts[i], font);
				float x, y;
				if (isVertical)
				{
					x = outward < 0 ? lp - ts.Width : lp;
					y = p - ts.Height / 2;
				}
				else
				{
					x = p - ts.Width / 2;
					y = outward < 0 ? lp - ts.Height : lp;
				}
				g.DrawString(texts[i], font, br, x, y, sf);
			}

			if (m_text.Length > 0)
			{
				SizeF ts = g.MeasureString(m_text, font);
				if (isVertical)
				{
					float cx = outward < 0 ? _left + ts.Height / 2 : _right - ts.Height / 2;
					float cy = plotRect.Top + plotRect.Height / 2f;
					System.Drawing.Drawing2D.GraphicsState st = g.Save();
					g.TranslateTransform(cx, cy);
					g.RotateTransform(outward < 0 ? 270 : 90);
					g.DrawString(m_text, font, br, -ts.Width / 2, -ts.Height / 2);
					g.Restore(st);
				}
				else
				{
					float x = plotRect.Left + (plotRect.Width - ts.Width) / 2;
					float y = outward < 0 ? _top : _bottom - ts.Height;
					g.DrawString(m_text, font, br, x, y);
				}
			}
			br.Dispose();
			sf.Dispose();
		}

		/// <summary>
		/// Draws the axis line along the plot edge (again, after the plot background).
		/// </summary>
		internal void RedrawAxisLine(Graphics g)
		{
			if (!_isShowing || m_thickness <= 0 || m_ChartStyle == null || m_chartarea == null)
				return;
			if (_isCircular)
			{
				// the circle is the line of a circular axis
				Pen pen = new Pen(m_ChartStyle.ForeColor, m_thickness);
				Rectangle cr = _circularRect;
				cr.Width--;
				cr.Height--;
				g.DrawEllipse(pen, cr);
				pen.Dispose();
				return;
			}
			Rectangle pr = plotRect;
			int lp = linePos;
			int a = outward < 0 ? lp - m_thickness + 1 : lp;
			Brush br = new SolidBrush(m_ChartStyle.ForeColor);
			if (isVertical)
				g.FillRectangle(br, a, pr.Top, m_thickness, pr.Height);
			else
				g.FillRectangle(br, pr.Left, a, pr.Width, m_thickness);
			br.Dispose();
		}
		#endregion
	}
}
