using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1Chart{

/// <summary>
/// The base class for providing special input data for charts that require it.
/// </summary>
	public abstract class C1SpecialData
	{
		/// <summary>
		/// The parent ChartGroup. This may be null.
		/// </summary>
		protected ChartGroup m_group;
		internal abstract bool isChartType(Chart2DTypeEnum ct);
		internal C1SpecialData(){
		}
		/// <summary>
		/// Constructor that sets the parent ChartGroup.
		/// </summary>
		/// <param name="group">The parent ChartGroup.</param>
		protected C1SpecialData(ChartGroup group){
			m_group = group;
		}
        internal ChartGroup _group{
			get{
				return m_group;
			}
			set{
				m_group = value;
			}
		}
		/// <summary>
		/// Set the owner group.
		/// </summary>
		/// <param name="group">The owner <see cref="ChartGroup"/></param>
		/// <returns>this instance.</returns>
		internal C1SpecialData setOwner(ChartGroup group){
			m_group = group;
			return this;
		}
		/// <summary>
		/// This should be called internally when properties are changed to update the parent ChartGroup.
		/// </summary>
		internal void NotifyChanges(){
			if(	m_group != null && isChartType(m_group.ChartType)){
				m_group.NotifyChanges();
			}
		}
        internal bool clampInteger(ref int oldValue, int newValue, int lower, int upper)
        {
            if (newValue < lower)
            {
                newValue = lower;
            }
            else if (newValue > upper)
            {
                newValue = upper;
            }
            if (newValue != oldValue)
            {
                oldValue = newValue;
                return true;
            }
            return false;
        }
        internal bool clampDouble(ref double oldValue, double newValue, double lower, double upper)
        {
            if (newValue < lower)
            {
                newValue = lower;
            }
            else if (newValue > upper)
            {
                newValue = upper;
            }
            if (newValue != oldValue)
            {
                oldValue = newValue;
                return true;
            }
            return false;
        }
	}
/// <summary>
/// Provides information about pie charts.
/// </summary>
	public class Pie : C1SpecialData
	{
		internal static int MaxOffset = 200;
		internal int m_start = 0;
		internal int m_otherOffset = 0;

		/// <summary>
        /// Creates a new Pie instance.
		/// </summary>
		public Pie()
		{
		}
		/// <summary>
        /// Creates a new Pie instance, sets the parent ChartGroup.
		/// </summary>
        /// <param name="group">The parent ChartGroup.</param>
		internal Pie(ChartGroup group):base(group)
		{
		}

		internal override bool isChartType(Chart2DTypeEnum ct)
		{
			return ct == Chart2DTypeEnum.Pie;
		}
		/// <summary>
		/// The pie wedge at which to start drawing. The value is in degrees clockwise where 0 is to the right, -90 is up, 180 is left, etc. The Start property is adjusted [0, 360] values.
		/// </summary>
		[DefaultValue(0)]
		public int Start
        {
			get{
				return m_start;
			}
			set{
				if(clampInteger(ref m_start, ((value % 360) + 360) % 360, 0, 360)){
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// The radial distance from the center of the pie to which to offset all Other multi-values.
		/// </summary>
		[DefaultValue(0)]
		public int OtherOffset
        {
			get{
				return m_otherOffset;
			}
			set{
				if(clampInteger(ref m_otherOffset, value, 0, MaxOffset))
        {
					NotifyChanges();
				}
			}
		}
        /// <summary>
        /// Defines an implicit converter from strings to a Pie
        /// </summary>
        public class TypeConverter : C1.Win.C1ChartBase.c1ChartToStringTypeConverter
        {
            /// <summary>
            /// String to type conversion.
            /// </summary>
            protected override object ObjFromString(object obj, string str)
            {
                Pie pie = new Pie();
                return base.ObjFromString (pie, str); 
            }
        }
	}
/// <summary>
/// The Bar class controls the behavior for Bar charts
/// </summary>
	public class Bar : C1SpecialData
	{
		internal int m_overlap = 0;
		internal int m_width = 50;

		/// <summary>
        /// Creates a new Bar instance.
		/// </summary>
		public Bar(){
		}
		/// <summary>
        /// Creates a new Bar instance, sets the parent ChartGroup.
		/// </summary>
        /// <param name="group">The parent ChartGroup.</param>
		internal Bar(ChartGroup group):base(group){
		}

		internal override bool isChartType(Chart2DTypeEnum ct){
			return ct == Chart2DTypeEnum.Bar;
		}

		/// <summary>
		/// Gets or sets the clustered/overlapped behavior of the bars.
		/// 
		/// With a value of 100, the bars are overlapped directly on top of each other.
		/// With a value of -100, there is no overlap in the bars.
		/// Larger values produce some amount of overlap. Negative values produce some amount of increasing separation.
		/// </summary>
		[DefaultValue(0)]
		public int ClusterOverlap{
			get{
				return m_overlap;
			}
			set{
				if(clampInteger(ref m_overlap, value, -100, 100))
                {
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Sets or gets the width of the group of bars.
		/// This value must be set the same for each group if there are multiple Bar charts, or the cluster offset will be incorrect in some cases.
		/// </summary>
		[DefaultValue(50)]
		public int ClusterWidth{
			get{
				return m_width;
			}
			set{
				if(clampInteger(ref m_width, value, 0, 100))
                {
					NotifyChanges();
				}
			}
		}
        /// <summary>
        /// Defines an implicit converter from strings to a Bar
        /// </summary>
        public class TypeConverter : C1.Win.C1ChartBase.c1ChartToStringTypeConverter
        {
            /// <summary>
            /// String to type conversion.
            /// </summary>
            protected override object ObjFromString(object obj, string str)
            {
                Bar bar = new Bar();
                return base.ObjFromString (bar, str); 
            }
        }

    }
/// <summary>
/// The HiLoData class provides a special data container for hi-lo-open/close charts and candle charts.
/// </summary>
	public class HiLoData : C1SpecialData
	{
		bool m_fullWidth = false;
		bool m_showOpen = true;
		bool m_showClose = true;
		bool m_fillTransparent = true;
		bool m_fillFalling = true;

		/// <summary>
        /// Creates a new HiLoData instance.
		/// </summary>
		public HiLoData(){
		}
		/// <summary>
		/// Creates a new HiLoData instance, sets the parent ChartGroup.
		/// </summary>
        /// <param name="group">The parent ChartGroup.</param>
		internal HiLoData(ChartGroup group):base(group){
		}
		internal override bool isChartType(Chart2DTypeEnum ct){
			return ct == Chart2DTypeEnum.HiLo || ct == Chart2DTypeEnum.HiLoOpenClose || ct == Chart2DTypeEnum.Candle;
		}
		/// <summary>
		/// Gets or sets whether the open values are drawn or not.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowOpen{
			get{
				return m_showOpen;
			}
			set{
				if(m_showOpen != value){
					m_showOpen = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the close values are drawn or not.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowClose{
			get{
				return m_showClose;
			}
			set{
				if(m_showClose != value){
					m_showClose = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether this plot HiLo, HiLo/Open/Close, or Candle appears as a single point, or whether it fills one X interval.
		///	</summary>
		[DefaultValue(false)]
		public bool FullWidth{
			get{
				return m_fullWidth;
			}
			set{
				if(m_fullWidth != value){
					m_fullWidth = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Whether to fill the bars transparently.
		///	</summary>
		[DefaultValue(true)]
		public bool FillTransparent{
			get{
				return m_fillTransparent;
			}
			set{
				if(m_fillTransparent != value){
					m_fillTransparent = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Whether candle fills show up for falling, as well as rising, periods.
		/// </summary>
		[DefaultValue(true)]
		public bool FillFalling{
			get{
				return m_fillFalling;
			}
			set{
				if(m_fillFalling != value){
					m_fillFalling = value;
					NotifyChanges();
				}
			}
		}
        /// <summary>
        /// Defines an implicit converter from strings to a HiLoData
        /// </summary>
        public class TypeConverter : C1.Win.C1ChartBase.c1ChartToStringTypeConverter
        {
            /// <summary>
            /// String to type conversion.
            /// </summary>
            protected override object ObjFromString(object obj, string str)
            {
                HiLoData hld = new HiLoData();
                return base.ObjFromString (hld, str); 
            }
        }
	}
/// <summary>
/// The Bubble class controls the behavior for Bubble charts.
/// </summary>
	public class Bubble:C1SpecialData
	{
		static float MaxSize = 10000;

		BubbleMethodEnum m_encode = BubbleMethodEnum.Diameter;
		float m_minSize = 5;
		float m_maxSize = 20;

		/// <summary>
		/// Creates a new Bubble instance.
		/// </summary>
		public Bubble(){
		}
		/// <summary>
		/// Creates a new Bubble instance, sets the parent ChartGroup.
		/// </summary>
        /// <param name="group">The parent ChartGroup.</param>
		internal Bubble(ChartGroup group):base(group){
		}

		internal override bool isChartType(Chart2DTypeEnum ct){
			return ct == Chart2DTypeEnum.Bubble;
		}
		internal float _bubSizeDiff{
			get{
				return m_maxSize - m_minSize;
			}
		}

		/// <summary>
		/// How data is encoded by size in bubble charts (diameter, area, or none).
		/// </summary>
		[DefaultValue(BubbleMethodEnum.Diameter)]
		public BubbleMethodEnum EncodingMethod{
			get{
				return m_encode;
			}
			set{
				if(m_encode != value){
					m_encode = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// The minimum size of a bubble.
		/// </summary>
		[DefaultValue(5f)]
		public float MinimumSize{
			get{
				return m_minSize;
			}
			set{
				if(m_minSize != value){
					m_minSize = value;
					if(m_minSize < 0){
						m_minSize = 0;
					}
					else if(m_minSize > MaxSize){
						m_minSize = MaxSize;
					}
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// The maximum size of a bubble.
		/// </summary>
		[DefaultValue(20f)]
		public float MaximumSize{
			get{
				return m_maxSize;
			}
			set{
				if(m_maxSize != value){
					m_maxSize = value;
					if(m_maxSize < 0){
						m_maxSize = 0;
					}
					else if(m_maxSize > MaxSize){
						m_maxSize = MaxSize;
					}
					NotifyChanges();
				}
			}
		}
        /// <summary>
        /// Defines an implicit converter from strings to a Bubble
        /// </summary>
        public class TypeConverter : C1.Win.C1ChartBase.c1ChartToStringTypeConverter
        {
            /// <summary>
            /// String to type conversion.
            /// </summary>
            protected override object ObjFromString(object obj, string str)
            {
                Bubble bubble= new Bubble();
                return base.ObjFromString (bubble, str); 
            }
        }

	}
/// <summary>
/// The Circular class is the base class for the Polar and Radar classes.
/// It has settings for units, start angle, positive sense.
/// </summary>
	public class Circular : C1SpecialData
	{
		private const double toRadians = 0.017453292519943295;
		private const double toDegrees = 57.29577951308232;

		private double m_start = 0;
		private bool m_degrees = true;

		/// <summary>
        /// Creates a new Circular instance.
		/// </summary>
		public Circular(){
		}
        /// <summary>
        /// Creates a new Circular instance, sets the parent ChartGroup.
        /// </summary>
        /// <param name="group">The parent ChartGroup.</param>
		internal Circular(ChartGroup group):base(group){
		}

		internal override bool isChartType(Chart2DTypeEnum ct){
			return ct == Chart2DTypeEnum.Polar || ct == Chart2DTypeEnum.Radar;
		}

		internal virtual double _circularMax{
			get{
				if(m_degrees){
					return 360;
				}
				return Math.PI * 2;
			}
		}
		internal virtual double _circularMin{
			get{
				return 0;
			}
		}

		internal double _toDegrees(double val){
			if(!m_degrees){
				val *= toDegrees;
			}
			return val;
		}
		internal double _toRadians(double val){
			if(m_degrees){
				val *= toRadians;
			}
			return val;
		}

		internal double _fromDegrees(double val){
			if(m_degrees){
				return val;
			}
			return _radiansFromDegrees(val);
		}
		internal double _fromRadians(double val){
			if(m_degrees){
				return _degreesFromRadians(val);
			}
			return val;
		}

		internal double _radiansFromDegrees(double degrees){
			return degrees * toRadians;
		}
		internal double _degreesFromRadians(double radians){
			return radians * toDegrees;
		}

		/// <summary>
		/// The start angle for polar and radar plots. This is in degrees or radians ([0, 2pi]), whichever is currently specified as the units for Polar and Radar.
		/// </summary>
		public double GetStartDegrees()
		{
			return _toDegrees(m_start);
		}
		/// <summary>
		/// Sets the start angle for polar and radar plots. This is in degrees or radians ([0, 2pi]), whichever is currently specified as the units for Polar and Radar.
		/// </summary>
		public void SetStartDegrees(double value)
		{
			m_start = _fromDegrees(value);
		}

		/// <summary>
		/// The start angle for polar and radar plots. This is in degrees or radians ([0, 2pi]), whichever is currently specified as the units for Polar and Radar.
		/// </summary>
		public double GetStartRadians()
		{
			return _toRadians(m_start);
		}
		/// <summary>
		/// Sets the start angle for polar and radar plots. This is in degrees or radians ([0, 2pi]), whichever is currently specified as the units for Polar and Radar.
		/// </summary>
		public void SetStartRadians(double value)
		{
			m_start = _fromRadians(value);
		}

		public double Start{
			get{
				return m_start;
			}
			set{
				if(value != m_start && clampDouble(ref m_start, ((value % _circularMax) + _circularMax) % _circularMax, 0, _circularMax))
                {
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// The units of angles, degrees or radians (true or false).
		/// </summary>
		[DefaultValue(true)]
		public bool Degrees
		{
			get{
				return m_degrees;
			}
			set{
				if(value != m_degrees){
					if(m_group != null){
						if(m_degrees){
							m_start *= toRadians;
						}
						else{
							m_start *= toDegrees;
						}
					}
					m_degrees = value;
					NotifyChanges();
				}
			}
		}
	}
/// <summary>
/// The Polar class controls the behavior for polar charts.
/// </summary>
	public class Polar : Circular
	{
		bool m_piRatio = true;

		/// <summary>
        /// Creates a new Polar instance.
		/// </summary>
		public Polar(){
		}
        /// <summary>
        /// Creates a new Polar instance, sets the parent ChartGroup.
        /// </summary>
        /// <param name="group">The parent ChartGroup.</param>
		internal Polar(ChartGroup group):base(group){
		}
		internal override bool isChartType(Chart2DTypeEnum ct){
			return ct == Chart2DTypeEnum.Polar;
		}
		/// <summary>
		/// The only difference between the PiRatio method and the Standard method is the spacing of the labels on the angle axis.
		/// </summary>
		[DefaultValue(true)]
		public bool PiRatioAnnotations
        { 
            get
            {
                return m_piRatio;
            }
            set
            {
                if (m_piRatio != value)
                {
                    m_piRatio = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Defines an implicit converter from strings to a Polar
        /// </summary>
        public class TypeConverter : C1.Win.C1ChartBase.c1ChartToStringTypeConverter
        {
            /// <summary>
            /// String to type conversion.
            /// </summary>
            protected override object ObjFromString(object obj, string str)
            {
                Polar polar= new Polar();
                return base.ObjFromString (polar, str); 
            }
        }

	}
/// <summary>
/// The Radar class controls the behavior for radar charts.
/// </summary>
	public class Radar : Circular
	{
		bool m_filled = false;

		public Radar(){
		}
		internal Radar(ChartGroup group):base(group){
		}
		internal override bool isChartType(Chart2DTypeEnum ct){
			return ct == Chart2DTypeEnum.Radar;
		}
		/// <summary>
		/// Whether to fill the radar plot.
		/// </summary>
		[DefaultValue(false)]
		public bool Filled{
			get{
				return m_filled;
			}
			set{
				if(m_filled != value){
					m_filled = value;
					NotifyChanges();
				}
			}
		}
        /// <summary>
        /// Defines an implicit converter from strings to a Radar
        /// </summary>
        public class TypeConverter : C1.Win.C1ChartBase.c1ChartToStringTypeConverter
        {
            protected override object ObjFromString(object obj, string str)
            {
                Radar radar= new Radar();
                return base.ObjFromString (radar, str); 
            }
        }

	}
/// <summary>
/// A ChartGroup is a logical grouping of data and appearance instructions for drawing on the chart.
/// </summary>
    public class ChartGroup
    {
        private ChartGroups m_groups = null;
        private string m_name = "";
        private ChartData m_data = null;
        private Pie m_pie = null;
        private Bar m_bar = null;
        private HiLoData m_hiLoData = null;
        private Bubble m_bubble = null;
        private Polar m_polar = null;
        private Radar m_radar = null;
        private bool m_use3d = true;
        internal iPlotCache m_plotCache = null;
        internal ChartDataSerializer m_cds = null;

        internal bool m_stacked = false;
        internal bool m_outline = true;
        protected Chart2DTypeEnum m_chartType = Chart2DTypeEnum.XYPlot;

        public ChartGroup()
        {
        }

        public ChartGroup(ChartGroups groups, string name)
        {
            m_groups = groups;
            m_data = new ChartData(this);
            m_name = name;

            m_pie = new Pie(this);
            m_bar = new Bar(this);
            m_hiLoData = new HiLoData(this);
            m_bubble = new Bubble(this);
            m_polar = new Polar(this);
            m_radar = new Radar(this);
        }
        internal void fromOther(ChartGroup other)
        {
            m_name = other.m_name;
            m_outline = other.m_outline;
            m_stacked = other.m_stacked;
            m_chartType = other.m_chartType;
            if (other.m_pie != null)
            {
                m_pie = (Pie)other.m_pie.setOwner(this);
            }
            if (other.m_bar != null)
            {
                m_bar = (Bar)other.m_bar.setOwner(this);
            }
            if (other.m_hiLoData != null)
            {
                m_hiLoData = (HiLoData)other.m_hiLoData.setOwner(this);
            }
            if (other.m_bubble != null)
            {
                m_bubble = (Bubble)other.m_bubble.setOwner(this);
            }
            if (other.m_polar != null)
            {
                m_polar = (Polar)other.m_polar.setOwner(this);
            }
            if (other.m_radar != null)
            {
                m_radar = (Radar)other.m_radar.setOwner(this);
            }
            if (m_data == null)
            {
                m_data = new ChartData(this);
            }
            if (other.m_cds != null)
            {
                other.m_cds.SetChartData(m_data);
                other.m_cds = null;
            }
            m_use3d = other.Use3D;
        }
        [C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Visible)]
        internal ChartDataSerializer DataSerializer
        {
            get
            {
                if (m_cds != null)
                {
                    m_cds = null;
                }
                if (m_data != null)
                {
                    m_cds = new ChartDataSerializer(m_data);
                }
                return m_cds;
            }
            set
            {
                m_cds = value;
            }
        }
        internal void NotifyChanges()
        {
            if (m_groups != null && _chart != null)
            {
                _chart.Invalidate();
            }
        }
        internal C1.Win.C1Chart.C1Chart _chart
        {
            get
            {
                if (m_groups == null)
                {
                    return null;
                }
                return m_groups._chart;
            }
        }
        internal void _setDefaultData()
        {
            m_data._setDefaultData();
        }
        internal bool isAxisType
        {
            get
            {
                bool ret = false;
                if (ChartData.SeriesList.Count > 0)
                {
                    switch (m_chartType)
                    {
                        case Chart2DTypeEnum.XYPlot:
                        case Chart2DTypeEnum.Bar:
                        case Chart2DTypeEnum.Area:
                        case Chart2DTypeEnum.Polar:
                        case Chart2DTypeEnum.Radar:
                        case Chart2DTypeEnum.Bubble:
                        case Chart2DTypeEnum.HiLo:
                        case Chart2DTypeEnum.HiLoOpenClose:
                        case Chart2DTypeEnum.Candle:
                            ret = true;
                            break;
                    }
                }
                return ret;
            }
        }
        internal void RefreshData()
        {
            if (_chart != null)
            {
                ChartArea area = _chart.ChartArea._area;
                area.AxisX.calculateParameters(null);
                area.AxisY.calculateParameters(null);
                area.AxisY2.calculateParameters(null);
            }
        }
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                if (!string.Equals(m_name,value))
                {
                    if (m_groups != null)
                    {
                        foreach (ChartGroup cg in m_groups.ChartGroupsCollection)
                        {
                            if (string.Equals(cg.Name,value))
                            {
                                throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("Groups must have unique names."));
                            }
                        }
                    }
                    m_name = value;
                }
            }
        }
        /// <summary>
        /// Whether the plot values stack on top of each other.
        /// </summary>
        [DefaultValue(false)]
        public bool Stacked
        {
            get
            {
                return m_stacked;
            }
            set
            {
                if (m_stacked != value)
                {
                    m_stacked = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Returns whether this is stacked
        /// </summary>
        internal bool _isStacked
        {
            get
            {
                bool ret = m_stacked;
                if (ret)
                {
                    switch (m_chartType)
                    {
                        case Chart2DTypeEnum.XYPlot:
                        case Chart2DTypeEnum.Bar:
                        case Chart2DTypeEnum.Area:
                        case Chart2DTypeEnum.Polar:
                        case Chart2DTypeEnum.Radar:
                            break;
                        default:
                            ret = false;
                            break;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// The plotting method for charts.
        /// </summary>
        public Chart2DTypeEnum ChartType
        {
            get
            {
                return m_chartType;
            }
            set
            {
                if (m_chartType != value)
                {
                    m_chartType = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// The data class
        /// </summary>
        [C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
        public ChartData ChartData
        {
            get
            {
                return m_data;
            }
        }

        /// <summary>
        /// The Pie class
        /// </summary>
        public Pie Pie
        {
            get
            {
                return m_pie;
            }
            set
            {
                if (value._group == null)
                {
                    value._group = this;
                }
                m_pie = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// The Bar class controls the behavior for Bar charts
        /// </summary>
        public Bar Bar
        {
            get
            {
                return m_bar;
            }
            set
            {
                if (value._group == null)
                {
                    value._group = this;
                }
                m_bar = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// The HiLoData class provides a special data container for hi-lo-open/close charts and candle charts.
        /// </summary>
        public HiLoData HiLoData
        {
            get
            {
                return m_hiLoData;
            }
            set
            {
                if (value._group == null)
                {
                    value._group = this;
                }
                m_hiLoData = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// The Bubble class controls the behavior for Bubble charts.
        /// </summary>
        public Bubble Bubble
        {
            get
            {
                return m_bubble;
            }
            set
            {
                if (value._group == null)
                {
                    value._group = this;
                }
                m_bubble = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// The Polar class controls the behavior for polar charts.
        /// </summary>
        public Polar Polar
        {
            get
            {
                return m_polar;
            }
            set
            {
                if (value._group == null)
                {
                    value._group = this;
                }
                m_polar = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// The Radar class controls the behavior for radar charts.
        /// </summary>
        public Radar Radar
        {
            get
            {
                return m_radar;
            }
            set
            {
                if (value._group == null)
                {
                    value._group = this;
                }
                m_radar = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Whether or not the chart is 3D.
        /// </summary>
        [DefaultValue(true)]
        public bool Use3D
        {
            get
            {
                return m_use3d;
            }
            set
            {
                if (m_use3d != value)
                {
                    m_use3d = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// This method returns the plot coordinate given the chart coordinate. The plot coordinates are the values of the x and y axes, and is indicated by the PlotX and PlotY properties in the CoordinateEventArgs class returned by the PlotCoordinateFromCoord event. (DataPointFromCoord in previous versions.)
        /// You are responsible for clipping the chart coordinate to within the plot boundaries. You may use the PlotBounds method in the Area class to compute this quantity.
        /// This method returns false if unable to compute the information specified by the focus (if the focus encompasses all, then false is only if all calculations fail), such as if there are no paints (plots) associated with the area.
        /// </summary>
        public bool CoordToDataCoord(int XCoord, int YCoord,
            ref float XDataCoord, ref float YDataCoord)
        {
            double xc = XDataCoord;
            double yc = YDataCoord;

            if (CoordToDataCoord(XCoord, YCoord, ref xc, ref yc))
            {
                XDataCoord = (float)xc;
                YDataCoord = (float)yc;
                return true;
            }
            return false;
        }
        /// <summary>
        /// This method returns the plot coordinate given the chart coordinate. The plot coordinates are the values of the x and y axes, and is indicated by the PlotX and PlotY properties in the CoordinateEventArgs class returned by the PlotCoordinateFromCoord event. (DataPointFromCoord in previous versions.)
        /// You are responsible for clipping the chart coordinate to within the plot boundaries. You may use the PlotBounds method in the Area class to compute this quantity.
        /// This method returns false if unable to compute the information specified by the focus (if the focus encompasses all, then false is only if all calculations fail), such as if there are no paints (plots) associated with the area.
        /// </summary>
        public bool CoordToDataCoord(int XCoord, int YCoord, 
            ref double XDataCoord, ref double YDataCoord)
        {
            if (_plotCache == null)
            {
                XDataCoord = double.MinValue;
                YDataCoord = double.MinValue;
                return false;
            }
            PointD pt = _plotCache.getDataCoordFromCoord(XCoord, YCoord);
            XDataCoord = pt.X;
            YDataCoord = pt.Y;
            return true;
        }

        /// <summary>
        /// This method returns the chart coordinates at which the specified DataX and DataY values are plotted. The plot coordinates are the values of the x and y axes.
        /// This method returns false if unable to compute the information specified by the focus (if the focus encompasses all, then false is only if all calculations fail), such as if there are no paints (plots) associated with the area.
        /// </summary>
        public bool DataCoordToCoord(double XDataCoord, double YDataCoord, 
            ref int XCoord, ref int YCoord)
        {
            if (_plotCache == null)
            {
                XCoord = -1;
                YCoord = -1;
                return false;
            }
            Point pt = _plotCache.getCoordFromDataCoord(XDataCoord, YDataCoord);
            XCoord = pt.X;
            YCoord = pt.Y;
            return true;
        }

        /// <summary>
        /// This method returns the series index and point index (of that series) of the data point that is nearest to the specified coordinate. If focus is Nearest, this is the closest data point, regardless of how far away it is. If focus is Within, then the distance must be no more than WithinDistance units away. If focus is None, the function always returns false.
        /// This method returns false if unable to compute the information specified by the focus, such as if there are no paints (plots) associated with the area. If in doubt, specify Within or Nearest, not None.
        /// </summary>
        public bool CoordToDataIndex(int XCoord, int YCoord, CoordinateFocusEnum focus,
            ref int SeriesIndex, ref int PointIndex, ref int Distance)
        {
            if (_plotCache == null)
            {
                SeriesIndex = -1;
                PointIndex = -1;
                Distance = -1;
                return false;
            }
            return _plotCache.getNearestDataPoint(XCoord, YCoord, focus,
                out SeriesIndex, out PointIndex, out Distance);
        }
        /// <summary>
        /// This method converts the data index (from DataIndexToCoord) into the chart coordinate of the specified data point.
        /// </summary>
        public bool DataIndexToCoord(int SeriesIndex, int PointIndex, 
            ref int XCoord, ref int YCoord)
        {
            if (_plotCache == null)
            {
                XCoord = -1;
                YCoord = -1;
                return false;
            }
            Point pt = _plotCache.getChartDataPointPosition(SeriesIndex, PointIndex);
            XCoord = pt.X;
            YCoord = pt.Y;
            return true;
        }
        /// <summary>
        /// Useful for highlighting the location of a data point. This function returns an empty rectangle if the data point has not been drawn.
        /// </summary>
        public Rectangle DataIndexToRect(int SeriesIndex, int PointIndex)
        {
            if (_plotCache == null)
            {
                return Rectangle.Empty;
            }
            Rectangle ret = _plotCache.getRectFromDataIndex(SeriesIndex, PointIndex);
            return ret;
        }

        /// <summary>
        /// The drawing order of this group.
        /// </summary>
        [C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
        public int DrawingOrder
        {
            get
            {
                return m_groups.ChartGroupsCollection._getDrawingOrder(this);
            }
            set
            {
                if (value != DrawingOrder)
                {
                    m_groups.ChartGroupsCollection._setDrawingOrder(this, value);
                }
            }
        }

        [DefaultValue(true)]
        public bool ShowOutline
        {
            get
            {
                return m_outline;
            }
            set
            {
                if (m_outline != value)
                {
                    m_outline = value;
                    NotifyChanges();
                }
            }
        }

        internal iPlotCache _plotCache
        {
            get
            {
                return m_plotCache;
            }
            set
            {
                m_plotCache = value;
            }
        }
        internal bool Is3DPlot
        {
            get
            {
                if (ChartType == Chart2DTypeEnum.XYPlot || ChartType == Chart2DTypeEnum.Bar || ChartType == Chart2DTypeEnum.Area)
                {
                    if (ChartData.SeriesList.Count != 0)
                    {
                        return m_use3d;
                    }
                }
                return false;
            }
        }
    }
/// <summary>
/// This ChartGroups collection must always have exactly 2.
/// This is enforced by not providing accessible clear or remove methods.
/// </summary>
    public class ChartGroups
    {
        private C1Chart m_chart = null;
        internal ChartGroupsCollection m_groups = null;

        public ChartGroups()
        {
            m_groups = new ChartGroupsCollection(this);
        }

        public ChartGroups(C1Chart chart)
        {
            m_chart = chart;
            m_groups = new ChartGroupsCollection(this);
        }
        internal C1Chart _chart
        {
            get
            {
                return m_chart;
            }
            set
            {
                m_chart = value;
            }
        }
        internal void NotifyChanges()
        {
            if (m_chart != null)
            {
                m_chart.Invalidate();
            }
        }
        internal void _setDefaultData()
        {
            this[0]._setDefaultData();
        }
        internal string GetUniqueSeriesName()
        {
            string ret = "series 0";
            if (m_groups != null)
            {
                ArrayList hl = new ArrayList();

                foreach (ChartGroup group in m_groups)
                {
                    if (group.ChartData != null && group.ChartData.SeriesList != null)
                    {
                        foreach (ChartDataSeries cds in group.ChartData.SeriesList)
                        {
                            if (cds.Label != null)
                            {
                                hl.Add(cds.Label.GetHashCode());
                            }
                        }
                    }
                }
                for (int i = 0; ; i++)
                {
                    ret = "series " + i.ToString();

                    if (!hl.Contains(ret.GetHashCode()))
                    {
                        break;
                    }
                }
            }
            return ret;
        }        

        public ChartGroupsCollection ChartGroupsCollection
        {
            get
            {
                return m_groups;
            }
        }
        public ChartGroup this[int index]
        {
            get
            {
                return m_groups[index];
            }
        }
        public int Count
        {
            get
            {
                return m_groups.Count;
            }
        }
        public ChartGroup Group0
        {
            get
            {
                return m_groups[0];
            }
        }
        public ChartGroup Group1
        {
            get
            {
                return m_groups[1];
            }
        }
        internal bool _hasType(Chart2DTypeEnum ct)
        {
            bool ret = false;
            foreach (ChartGroup group in m_groups)
            {
                if (group.ChartType == ct)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
        internal void clearCache()
        {
            foreach (ChartGroup group in m_groups)
            {
                group._plotCache = null;
            }
        }
        internal bool Is3DPlot
        {
            get
            {
                if (m_groups[0].ChartType == Chart2DTypeEnum.Polar || m_groups[0].ChartType == Chart2DTypeEnum.Radar)
                {
                    return false;
                }
                return m_groups[0].Is3DPlot || m_groups[1].Is3DPlot;
            }
        }
    }
    /// <summary>
    /// Internal class used for serialization of the chart groups
    /// </summary>
    internal class ChartGroupsCollectionForSerialization : System.Collections.CollectionBase
    {
        internal ChartGroupsCollectionForSerialization()
        {
        }

        internal ChartGroupsCollectionForSerialization(ChartGroupsCollection groups)
        {
            foreach (ChartGroup group in groups)
            {
                InnerList.Add(group);
            }
        }

        public ChartGroup this[int index]
        {
            get
            {
                return (ChartGroup)InnerList[index];
            }
        }
    }

    /// <summary>
    /// This collection always contains exactly two (2) ChartGroup objects.
    /// </summary>
    public class ChartGroupsCollection : System.Collections.CollectionBase
    {
        internal ChartGroups m_parent = null;

        private void initGroups(ChartGroups parent)
        {
            m_parent = parent;
            InnerList.AddRange(new ChartGroup[] {
                                                new ChartGroup(m_parent, "Group1"),
                                                new ChartGroup(m_parent, "Group2")
                                            });
            InnerList.TrimToSize();
        }

        public ChartGroupsCollection(ChartGroups parent)
        {
            initGroups(parent);
        }

        /// <summary>
        /// Returns a ChartGroupsCollectionForSerialization derived from this instance.
        /// </summary>
        internal ChartGroupsCollectionForSerialization serialGroups()
        {
            ChartGroupsCollectionForSerialization ret = new ChartGroupsCollectionForSerialization(this);
            return ret;

        }

        public ChartGroup this[int index]
        {
            get
            {
                return (ChartGroup)InnerList[index];
            }
        }

        internal int _getDrawingOrder(object obj)
        {
            return InnerList.IndexOf(obj);
        }
        internal void _setDrawingOrder(object obj, int index)
        {
            if (index < 0)
            {
                index = 0;
            }
            else if (index >= Count)
            {
                index = Count - 1;
            }
            object tmp = obj;

            InnerList.Remove(obj);
            InnerList.Insert(index, tmp);
            tmp = null;
            m_parent.NotifyChanges();
        }
    }
}

namespace C1.Win.C1ChartBase
{
    /// <summary>
    /// Controls whether a given property will be serialized to INITIALIZECOMPONENT.
    /// </summary>
    internal class DesignerSerializationVisibilityAttribute : System.Attribute
    {
        private DesignerSerializationVisibility m_vis = DesignerSerializationVisibility.Visible;

        public DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility vis)
        {
            m_vis = vis;
        }
        public DesignerSerializationVisibility Visibility
        {
            get
            {
                return m_vis;
            }
        }
    }
}
