using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Styles;
using C1.Win.C1Chart;
using AlignVertEnum = C1.Util.Styles.AlignVertEnum;
using AlignHorzEnum = C1.Util.Styles.AlignHorzEnum;
using AlignImageEnum = C1.Util.Styles.AlignImageEnum;

namespace C1.Win.C1ChartBase
{

	/// <summary>
	/// StyleContext contains information about style inheritance, system and class style names
	/// NOTE: in constructor StyleContext adds Base style to itself
	/// </summary>
	public class baseStyleContext : C1.Util.Styles.StyleContext
	{
		/// <summary> Sets base attributes
		/// </summary>
		public override void SetBaseAttributes()
		{
			base.SetBaseAttributes();
		}
    	/// <summary>
		/// Constructor. Creates a new style context.
		/// </summary>
		public baseStyleContext():base()
		{}
	}

	/// <summary>
	/// Chart control
	/// </summary>
	public abstract class baseChart : System.Windows.Forms.Control, iChartRect, IC1CompactSupportInfo
	{
        #region Chart styles
		protected internal baseChartStyle	m_ctrlStyle;
		protected internal baseChartStyle	m_headerStyle;
		protected internal baseChartStyle	m_footerStyle;
		protected internal baseChartStyle	m_legendStyle;
		protected internal baseChartStyle	m_areaStyle;
        #endregion

        #region Chart data
		/// <summary>
		/// Chart header
		/// </summary>
		protected internal baseChartTitle	m_header;

		/// <summary>
		/// Chart footer
		/// </summary>
		protected internal baseChartTitle	m_footer;

		internal baseChartLegend			m_legend;
		protected internal baseChartArea	m_chartarea;
		internal baseChartPropBag	m_bag;
        internal bool		m_anti_aliasing = false;

		internal int        m_batchUpdateCount;
        #endregion

        #region Licensing
		private C1.Util.Licensing.LicenseProvider _licProvider;
		#endregion

        #region Drawing
		internal Bitmap m_osBmp = null;
		internal Graphics m_osGraph = null;
		private bool validated=false;
        #endregion

        #region Style management
        private bool m_inStyleChange;
        #endregion

        #region Chart serialization
		/// <summary>
		/// Saves the chart to a string.
		/// </summary>
		public abstract string SaveChartToString();

		/// <summary>
		/// Loads the chart from a string.
		/// </summary>
		public abstract void LoadChartFromString(string str);
        #endregion

        #region Batching notifications
		internal void StartBatchUpdate()
		{
			m_batchUpdateCount++;
		}
		 
		internal void EndBatchUpdate()
		{
			EndBatchUpdate(true);
		}

		internal void EndBatchUpdate(bool invalidate)
		{
			if (m_batchUpdateCount > 0)
				m_batchUpdateCount--;
			if (m_batchUpdateCount == 0)
				{
				if (invalidate)
					this.Invalidate();
				}
		}
        #endregion

        #region Initialization
		private void initChart()
		{
			_licProvider=new C1.Util.Licensing.LicenseProvider(this,
				"C1ChartCF",
				"VelteNor C1Chart for the .NET Compact Framework",
				"A1BFCE43-F953-46BD-93F3-67AD93AE1805"
				);
			initStyles();
			
			m_header	=new baseChartTitle(m_headerStyle, this, CompassEnum.North);
			m_header.m_regionCode=2;

			m_footer	=new baseChartTitle(m_footerStyle, this, CompassEnum.South);
			m_footer.m_regionCode=3;
		}
        #endregion

        #region Style creation
        /// <summary> Chart styles collection.
		/// </summary>
		protected internal new baseStyleContext m_styles=new baseStyleContext();

        /// <summary> Indicates if control invalidation is allowed.
		/// Chart control may suspend invalidation to avoid flickering.
		/// </summary>
		internal bool m_allowInvalidate=true;

		protected bool m_dirty=true;
		#endregion

        #region Constructor/Destructor
		/// <summary>
		/// Constructor
		/// </summary>
		public baseChart()
		{
			initChart();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected baseChart(string info)
		{
			initChart();
		}
		#endregion
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetRuntimeSupportInfo()
		{
			return null;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual System.Reflection.Assembly GetCallingAssembly()
		{
			throw new Exception("GetCallingAssembly() must be overriden by the derived class");
		}

		protected override void Dispose(bool disposing)
			{
			if (disposing)
				{
				if (m_osGraph!=null)
					m_osGraph.Dispose();
				m_osGraph=null;
				if (m_osBmp!=null)
					m_osBmp.Dispose();
				m_osBmp=null;
				}
			base.Dispose(disposing);
			}

		public new void Dispose()
			{
			base.Dispose();
			if (m_osGraph!=null)
				m_osGraph.Dispose();
			if (m_osBmp!=null)
				m_osBmp.Dispose();
			}
		public virtual void Reset()
		{
			m_styles.Clear();

			m_header=null;
			m_footer=null;
			initChart();//sets m_header, m_footer
		}

		internal C1.Util.Styles.Style AddStyle(string s)
		{
			return m_styles.AddStyle(s);
		}

		internal C1.Util.Styles.Style AddStyle(string s,string parent)
		{
			return m_styles.AddStyle(s,parent);
		}

		internal C1.Util.Styles.Style AddStyle(string s,baseChartStyle parent)
		{
			return m_styles.AddStyle(s,parent.utilStyle());
		}

		internal baseChartStyle makeCtrlStyle(string name)
		{
			return new baseChartStyle(AddStyle(name, m_ctrlStyle));
		}

		internal static string controlStyleName()
		{
			return "Control";
		}

        #region Control invalidation
		/// <summary> Notifies Chart object that it is valid. If AllowInvalidate=False, control is redrawn;
		/// if AllowInvalidate=true, call to Control.Invalidate occurs.
		/// </summary>
		public new void Invalidate()
		{
			if (m_batchUpdateCount==0)
			{
				if(m_allowInvalidate)
				{
					m_dirty=true;
					base.Invalidate();
				}
				OnChartChanged();
			}
		}
		
		/// <summary> Notifies Chart object that part of it is valid. If AllowInvalidate=False, part of control is redrawn;
		/// if AllowInvalidate=true, call to Control.Invalidate occurs.
		/// </summary>
		/// <param name="r">Invalidated rectangle.</param>
		public new void Invalidate(System.Drawing.Rectangle r)
		{
			if (m_batchUpdateCount==0)
			{
				if(m_allowInvalidate)
				{
					m_dirty=true;
					base.Invalidate(r);
				}
				OnChartChanged();
			}
		}
		#endregion

		#region Control properties
		new public Point Location
		{
			get{return base.Location;}
			set{
				base.Location = value;
			}
		}

		new public Size Size
		{
			get{return base.Size;}
			set{
				base.Size = value;
			}
		}

		public override string Text
		{
			get{return base.Text;}
			set{
				base.Text = value;
			}
		}

		new public bool Visible
		{
			get{return base.Visible;}
			set{
				base.Visible = value;
			}
		}
		#endregion
		
        #region Event handling
		private void initStyles()
        {
            // set inheritable baseline attributes
            C1.Util.Styles.Style bs = m_styles.GetBaseStyle();
            bs.SetAttribute(StyleAttributesEnum.AlignVert, AlignVertEnum.Center);
            bs.SetAttribute(StyleAttributesEnum.AlignHorz, AlignHorzEnum.Center);
            bs.SetAttribute(StyleAttributesEnum.AlignImage, AlignImageEnum.Center);

            m_ctrlStyle = new baseChartStyle(AddStyle(controlStyleName()));
            m_ctrlStyle.setAsDefaultStyle();
            m_ctrlStyle.StyleChanged += new baseChartStyleEventHandler(OnStyleChanged);
            m_headerStyle = makeCtrlStyle("Header");
            m_footerStyle = makeCtrlStyle("Footer");
            m_legendStyle = makeCtrlStyle("Legend");
            m_legendStyle.VerticalAlignment = AlignVertEnum.Top;
            m_legendStyle.setAsDefaultStyle();
            m_areaStyle = makeCtrlStyle("Area");
        }

		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e) {}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			Invalidate();
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			if(m_bag!=null)
				m_bag.Load();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle r = this.ClientRectangle;
			if (m_bag!=null)
			{
				m_bag.Load();
			}
			if (!(r.IsEmpty))
			{	if (((m_osBmp==null))||(m_osBmp.Size!=r.Size))
				{
					if (m_osGraph!=null)
					{
						m_osGraph.Dispose();
					}
					if (m_osBmp!=null)
					{
						m_osBmp.Dispose();
					}

					m_osBmp = new Bitmap(r.Width,r.Height);
					m_dirty=true;
					m_osGraph = Graphics.FromImage(m_osBmp);
				}
				if (m_osGraph!=null)
				{
					if (m_dirty)
					{
						m_osGraph.ResetClip();
						Draw(m_osGraph, r);
						m_dirty=false;
					}
					g.DrawImage(m_osBmp,r.X,r.Y);
				}
				base.OnPaint(e);
			}
		}

		/// <summary>
		/// Internal ChartStyleChanged in derived classes
		/// </summary>
		protected event baseChartStyleEventHandler ChartStyleChanged;
		
		/// <summary>
		/// Called when there is a change in the style.
		/// The type of change is determined by the style part which has changed.
		/// </summary>
		protected virtual void OnStyleChanged(object sender, baseChartStyleEventArgs e)
		{
		m_inStyleChange=true;
			if (ChartStyleChanged != null)
			{
				ChartStyleChanged(e.style, e);
			}

			// adapt control properties to styles
			if (e.attributeName == "BackColor")
				BackColor = m_ctrlStyle.BackColor;
			else
				if (e.attributeName == "ForeColor")
					ForeColor = m_ctrlStyle.ForeColor;
				else
					if (e.attributeName == "Font")
						Font = m_ctrlStyle.Font;
				m_inStyleChange=false;
				Invalidate();
		}
		#endregion
	
		#region Style representations in control

		/// <summary> Me style - base for the control
		/// </summary>
		public C1.Win.C1ChartBase.baseChartStyle Style
		{
			get{return m_ctrlStyle;}
		}

		/// <summary>Background color for the control
		/// </summary>
		public override Color BackColor 
		{
			get {return m_ctrlStyle.BackColor;}
			set {if (!m_inStyleChange)m_ctrlStyle.BackColor = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor()
		{
			return !(m_ctrlStyle.BackColor.Equals(SystemColors.Control));
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBackColor()
		{
			this.BackColor=SystemColors.Control;
		}

		/// <summary>Foreground color for the control
		/// </summary>
		public override Color ForeColor 
		{
			get {return m_ctrlStyle.ForeColor;}
			set {if (!m_inStyleChange)m_ctrlStyle.ForeColor = value;}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeForeColor()
		{
			return !(m_ctrlStyle.ForeColor.Equals(SystemColors.ControlText));
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetForeColor()
		{
			this.ForeColor=SystemColors.ControlText;
		}

		/// <summary>Font for the control
		/// </summary>
		public override Font Font 
		{
			get {return m_ctrlStyle.Font;}
			set {if (!m_inStyleChange)m_ctrlStyle.Font = value;}
		}
        #endregion

        #region Chart entities
		
        /// <summary>Chart header
		/// </summary>
		public new baseChartTitle Header
		{
			get{return m_header;}
		}

		/// <summary>Chart footer
		/// </summary>
		public new baseChartTitle Footer
		{
			get{return m_footer;}
		}

		/// <summary>Chart legend
		/// </summary>
        public new baseChartLegend Legend
		{
			get{return m_legend;}
		}

		/// <summary>Chart area
		/// </summary>
		public new baseChartArea ChartArea
		{
			get{return m_chartarea;}
		}
		
        /// <summary> Chart property bag.
        /// </summary>
        [PropBag()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string PropBag
        {
            get
            {
                if (m_bag != null)
                {
                    return m_bag.Save();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (m_bag != null)
                {
                    m_bag.Data = value;
                }
            }
        }
        #endregion

        #region Chart representations on other devices
			/// <summary>
			/// Draws the control in e.Graphics bypassing buffering bitmap.
			/// </summary>
			/// <param name="g">The graphics context to draw.</param>
			/// <param name="r">The rectangle to draw.</param>
			private void DrawWithPaint(Graphics g, Rectangle r)
			{
				this.Draw(g,r);
				PaintEventArgs pev=new System.Windows.Forms.PaintEventArgs(g, r);
				base.OnPaint(pev);
			}

			/// <summary>
			/// Gets the Image file of specified type and size.
			/// </summary>
			/// <param name="sz">Image size.</param>
			/// <returns>The bitmap which represents the image.</returns>
			public Image GetImage(Size sz)
			{
				// check for zeroes in size
				if (sz.Width == 0 || sz.Height == 0)
					return null;
				Bitmap bmp=new Bitmap(sz.Width, sz.Height);
				if (bmp != null)
				{
					Bitmap oldBmp=m_osBmp;
					m_osBmp=bmp;
					Rectangle r=new Rectangle(0, 0, (int)sz.Width, (int)sz.Height);
					Graphics g=null;
					try
					{
						g=Graphics.FromImage(bmp);
						DrawWithPaint(g,r);
					}
					finally
					{
						if (g != null) g.Dispose();
						m_osBmp=oldBmp;
					}
				}
				return bmp;
			}

			/// <summary>
			/// Gets the Image file of specified type and size.
			/// </summary>
			/// <returns>The bitmap which represents the image.</returns>
			public Image GetImage()
			{
				return GetImage(this.Size);
			}
		#endregion
		#region Assembly version utilities

		/// <summary>File version: no newline
		/// </summary>
		internal string getAssemblyFileVersionString()
		{
			Assembly callingAssembly=Assembly.GetExecutingAssembly();
			return callingAssembly.ToString();
		}

		internal string getAssemblyVersionString()
		{
			Assembly callingAssembly=Assembly.GetExecutingAssembly();
			return callingAssembly.GetName().Version.ToString();
		}

		#endregion
		#region Region utilities
		internal int getRegionFromCoord(int XCoord, int YCoord)
		{
			int reg=m_chartarea.getRegionCode(XCoord, YCoord);
			if (reg==0)
			{
				reg=m_legend.getRegionCode(XCoord, YCoord);
				if (reg==0)
				{
					reg=m_footer.getRegionCode(XCoord, YCoord);
					if (reg==0)
					{
						reg=m_header.getRegionCode(XCoord, YCoord);
							if (reg==0)
							{
								if (XCoord>=0&&XCoord<=(this.Width)
									&&YCoord>=0&&YCoord<=this.Height){reg=1;}
							}
					}
				}
			}
			return reg;
		}
		#endregion
        #region General representations
			/// <summary> Draws chart control
			/// </summary>
			/// <param name="g">Graphics object</param>
			/// <param name="r">Draw rectangle</param>
			public virtual void Draw(Graphics g, Rectangle r)
			{
				if (!validated)
				{
					validated=true;
					_licProvider.Validate();
					m_dirty=true;
					Invalidate();
				}
				Rectangle r1;
				Brush b=null;
				int i;
				if (!m_ctrlStyle.Opaque || m_ctrlStyle.BackColor.A == 0)
				{
					Color c=this.Parent!=null?this.Parent.BackColor:SystemColors.Control;
					b=new SolidBrush(c);
					g.FillRectangle(b,r);
					b.Dispose(); //fix for CF, Brush is IDisposable
				}
				// draw background
				m_ctrlStyle.DrawNoBorder(g, r, null, null);

				// draw header, footer, legend and chartrea (in that order to optimize rectangle calculations)
				r1=m_ctrlStyle.GetInnermostRect(r);

				if (m_header.Visible)
				{
					m_header.AutoPosition(g, r1);
					m_header.Draw(g,r);
					m_header.AdjustContainingRect(ref r1);
				}
				if (m_footer.Visible)
				{
					m_footer.AutoPosition(g, r1);
					m_footer.Draw(g,r);
					m_footer.AdjustContainingRect(ref r1);
				}

				if (m_legend!=null && m_legend.Visible)
				{
					m_legend.AutoPosition(g, r1);
					m_legend.Draw(g,r);
					m_legend.AdjustContainingRect(ref r1);
				}
				if (m_chartarea!=null && m_chartarea.Visible)
				{
					m_chartarea.AutoPosition(g, r1);
					m_chartarea.Draw(g, r);
				}
				m_ctrlStyle.DrawBorder(g, r);
			}
        #endregion

        #region Event Mechanism
		/// <summary>
		/// Called when the chart changes its property values
		/// </summary>
		public event EventHandler ChartChanged;

		bool changing=false;
		internal virtual void OnChartChanged()
		{
			if (changing)return;
			if (this.m_bag!=null&&this.m_bag.Data.Length>0)return;
			changing=true;
			if (ChartChanged!=null)
				ChartChanged(this, new EventArgs());
			changing=false;
		}
		#endregion
		#region Description

		[EditorBrowsable(EditorBrowsableState.Never)]
		public String SupportInfo
		{
			get{return _licProvider.LicenseToken;}
			set{
				_licProvider.LicenseToken=value;
				_licProvider.Validate();
			}
		}
		#endregion
	}



/// <summary>
/// Chart title
/// </summary>
public class baseChartTitle:baseChartRect
{
	#region Constructors

	public baseChartTitle(baseChartStyle c1Style, iChartRect ctrl):base(c1Style, ctrl)
	{
		m_compass = CompassEnum.East;
		m_visible		= true;
	}

	public baseChartTitle(baseChartStyle c1Style, iChartRect ctrl, CompassEnum compass):base(c1Style, ctrl)
	{
		m_compass = compass;
		m_visible		= true;
	}
	#endregion

	public override void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle r)
	{
		// preliminary fix to disable default (-1,-1) notation header/footer rectangles

		bool noPositioningSpecified = (m_sizeDefault.Width == -1 && m_sizeDefault.Height == -1);
		if (noPositioningSpecified)
			{
			base.Draw(g, r);
			return;
			}

		g.SetClip(this._rect);
		if (m_visible && m_ChartStyle != null)
			{
			Rectangle drawRect = new Rectangle(m_location.X, m_location.Y, m_size.Width, m_size.Height);
			if (drawRect.IntersectsWith(r))
				{
				m_ChartStyle.DrawNoBorder(g, drawRect, m_text, null);
				m_ChartStyle.DrawBorder(g, drawRect);
				}
			}
		g.ResetClip();
	}
}

/// <summary>
/// Base class for ChartArea, contains size/position link to parent control
/// </summary>
public abstract class baseChartArea:baseChartRect
{
	internal baseChartArea(baseChartStyle c1Style, iChartRect ctrl):base(c1Style, ctrl)
	{
		if (Style!=null)
			Style.VerticalAlignment=C1.Util.Styles.AlignVertEnum.Top;
		m_compass		= CompassEnum.West;
		m_visible		= true;
		m_regionCode		= 5;
		if (m_ChartStyle != null) m_ChartStyle.setAsDefaultStyle();
	}

	/// <summary>
	/// Add a named style to the control context based on context for this object.
	/// </summary>
	/// <param name="sname"></param>
	/// <returns></returns>
	protected C1.Util.Styles.Style AddStyle(string sname)
	{
		C1.Util.Styles.Style sBase = m_ChartStyle.utilStyle();
		return sBase.GetContext().AddStyle(sname, m_ChartStyle.utilStyle());
	}

	#region Positioning methods

	public override void AutoPosition(System.Drawing.Graphics g, System.Drawing.Rectangle r)
	{
		int algWidth, algHeight, algX, algY, defWidth, defHeight, defX, defY, margin;

		// negative part - number of fixed size component in size (1, 2 or none)
		defWidth	= SizeDefault.Width;
		defHeight	= SizeDefault.Height;

		// positive part - fixed positive size/location component
		defX		= LocationDefault.X;
		defY		= LocationDefault.Y;

		// calculate margin
		margin	= _calculateRectMargin(r.Width, r.Height);

		// apply margin
		algWidth = defWidth;
		algHeight = defHeight;

		if (algWidth < 0 || algHeight < 0)
		{
			if (algWidth < 0)
				algWidth = r.Width - 2 * margin;
			if (algHeight < 0)
				algHeight = r.Height - 2 * margin;
		}

		// calculate size, converting negative numbers to percentages of containing rectangle - using margin
		algX = defX;
		algY = defY;

		if (algX < 0 || algY < 0)
		{
			if (algX < 0)
				algX = r.Left + margin;
			if (algY < 0)
				algY = r.Top + margin;
		}

		m_location.X = algX;
		m_location.Y = algY;
		m_size.Width = algWidth;
		m_size.Height = algHeight;
	}
	#endregion
}
}
