using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1ChartBase;
using System.Xml.Serialization;
using DesignerSerializationVisibility = C1.Win.C1ChartBase.DesignerSerializationVisibility;
using DesignerSerializationVisibilityAttribute = C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// A ChartDataSeries object defines a series of single or multi-dimensional data elements.
	/// </summary>
	public class ChartDataSeries : iNotifyChanges
	{
		internal ChartData m_dataParent;
		internal string m_label = "";
		internal bool m_legendEntry = true;
		internal ChartLineStyle m_lstyle;
		internal ChartSymbolStyle m_sstyle;
		internal ChartPointData m_cpdata;
		internal ChartDataArray m_cdaPD;
		internal ChartDataArray m_cdaX;
		internal ChartDataArray m_cdaY;
		internal ChartDataArray m_cdaY1;
		internal ChartDataArray m_cdaY2;
		internal ChartDataArray m_cdaY3;

		internal FitTypeEnum m_fitType;
		internal SeriesDisplayEnum m_seriesDisplay;
		internal bool m_labelchanged;
		internal int m_offset;

		private double _hole
		{
			get 
			{
				if(m_dataParent == null)
					return double.NaN;
				return m_dataParent.Hole;
			}
		}

		private void _init(ChartData parent)
		{
			m_dataParent = parent;
			m_cpdata = new ChartPointData(this);
			//
			m_lstyle = new ChartLineStyle(this);
			m_sstyle = new ChartSymbolStyle(this);
            //
            m_cdaPD = new ChartDataArray(this, ChartPointData._arrayIndexEnum.PointData);
            m_cdaX = new ChartDataArray(this, ChartPointData._arrayIndexEnum.X);
            m_cdaY = new ChartDataArray(this, ChartPointData._arrayIndexEnum.Y);
            m_cdaY1 = new ChartDataArray(this, ChartPointData._arrayIndexEnum.Y1);
            m_cdaY2 = new ChartDataArray(this, ChartPointData._arrayIndexEnum.Y2);
            m_cdaY3 = new ChartDataArray(this, ChartPointData._arrayIndexEnum.Y3);
            //
		}

		// default constructor
		/// <summary>
		/// Creates a new ChartDataseries object.
		/// </summary>
		public ChartDataSeries()
		{
			_init(null);;
		}

		// constructor (used in group)
		/// <summary>
		/// Creates a new ChartDataseries object.
		/// </summary>
		/// <param name="parent">The parent ChartData object that contains the series.</param>
		public ChartDataSeries(ChartData parent)
		{
			_init(parent);
		}

		//
		//
		// EVENTS
		//
		//
		private ChartDataSeriesEventHandler _DataSeriesChanged;
        /// <summary>
        /// Occurs when the data series has been changed.
        /// </summary>
        public event ChartDataSeriesEventHandler DataSeriesChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _DataSeriesChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _DataSeriesChanged -= value;
            }
        }
        /// <summary>
        /// The OnDataSeriesChanged method fires the DataSeriesChanged event and notifies the parent ChartData of the change.
        /// </summary>
        /// <param name="e">The ChartDataSeriesEventArgs instance containing the event data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnDataSeriesChanged(ChartDataSeriesEventArgs e)
        {
            if (_DataSeriesChanged != null) _DataSeriesChanged(this, e);
            if (m_dataParent != null) m_dataParent.NotifyChanges();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			if(_DataSeriesChanged != null || m_dataParent != null)
			{
				ChartDataSeriesEventArgs e = new ChartDataSeriesEventArgs();
				OnDataSeriesChanged(e);
			}
		}

        internal ChartData _parent { get { return m_dataParent; } set { m_dataParent = value; } }

        internal ChartGroup _group
        {
            get
            {
                if (m_dataParent == null) return null;
                return m_dataParent._group;
            }
        }

		//
		//
		// END EVENTS
		//
		//

        /// <summary>
        /// Gets or sets the series label.
        /// </summary>
		public string Label 
		{
			get{return this.m_label;}
			set{
                m_labelchanged = true;
				if (m_label != value)
				{
					m_label = value;
					this.NotifyChanges();
				}
			}
		}

        /// <summary>
        /// Gets or sets the pie slice offset.
        /// </summary>
        public int Offset 
		{
			get{return this.m_offset;}
			set
            {
                // Validate the set
                if (value < 0) value = 0;
                else if (value > Pie.MaxOffset) value = Pie.MaxOffset;

                if (value != this.m_offset)
                {
                    this.m_offset = value;
                    this.NotifyChanges();
                }
			}
		}

        //
        //
        // readonly, public getData methods
        //
        //

        internal PointD[] getXSortedPoints()
        {
            return this.m_cpdata.getXSortedPoints();
        }

		internal double[,] getExtendedData() 
		{
			return m_cpdata.getDoubleData();
		}

        internal double[] getExtendedPointData(int index)
        {
            return new C1ChartDataConverter(m_cpdata[index]).DoubleValArray;
        }

        /// <summary>
        /// Gets the length of the ChartData collection.
        /// </summary>
		public int Length 
		{
			get{return m_cpdata.Count;}
		}

        /// <summary>
        /// Gets a reference of the series data collection.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ChartDataSeries SeriesData 
		{
			get{return this;}
		}
		
        /// <summary>
        /// Gets a reference to the PointData data collection.
        /// </summary>
		public ChartDataArray PointData 
		{
			get{return this.m_cdaPD;}
		}

        /// <summary>
        /// Gets a reference to the X data collection.
        /// </summary>
		public ChartDataArray X 
		{
			get{return this.m_cdaX;}
		}

        /// <summary>
        /// Gets a reference to the Y data collection.
        /// </summary>
		public ChartDataArray Y 
		{
			get{return this.m_cdaY;}
		}

		/// <summary>
        /// Gets a reference to the Y1 data collection.
        /// </summary>
		public ChartDataArray Y1 
		{
			get{return this.m_cdaY1;}
		}

		/// <summary>
        /// Gets a reference to the Y2 data collection.
        /// </summary>
		public ChartDataArray Y2 
		{
			get{return this.m_cdaY2;}
		}

		/// <summary>
        /// Gets a reference to the Y3 data collection.
        /// </summary>
		public ChartDataArray Y3 
		{
			get{return this.m_cdaY3;}
		}

        /// <summary>
        /// Returns whether x is hole (null point).
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public bool IsHole(double x)
        {
            return double.IsNaN(x) || double.IsInfinity(x) || x == _hole;
        }

		internal double _maxVal(double[] xa, object hole)
		{
			if(m_cpdata == null || m_dataParent == null)
				return double.NaN;
			return m_cpdata._maxVal(xa, hole);
		}

		internal double _minVal(double[] xa, object hole)
		{
			if(m_cpdata == null || m_dataParent == null)
				return double.NaN;
			return m_cpdata._minVal(xa, hole);
		}

		/// <summary>
		/// Gets the maximum x value in the series.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxX
		{
			get{return _maxVal(m_cpdata.X, m_cdaX.Hole);}
		}

		/// <summary>
		/// Gets the minimum x value in the series.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinX
		{
			get{return _minVal(m_cpdata.X, m_cdaX.Hole);}
		}

		/// <summary>
		/// Gets the maximum y value in the series.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxY 
		{
			get{
				double max = _maxVal(m_cpdata.Y, m_cdaY.Hole);
				if(m_dataParent != null)
				{
					int smc = this.m_cpdata._seriesCountMinMax;
					if(smc > 1)
					{
						double max1 = _maxVal(m_cpdata.Y1, m_cdaY1.Hole);
						if(max1 > max)
							max = max1;
						if(smc > 2)
						{
							max1 = _maxVal(m_cpdata.Y2, m_cdaY2.Hole);
							if(max1 > max)
								max = max1;
							if(smc > 3)
							{
								max1 = _maxVal(m_cpdata.Y3, m_cdaY3.Hole);
								if(max1 > max)
									max = max1;
							}
						}
					}
				}				
				return max;
			}
		}

		/// <summary>
		/// Gets the minimum y value in the series.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinY
		{
			get
			{
				double min = _minVal(m_cpdata.Y, m_cdaY.Hole);
				if(m_dataParent != null)
				{
					int smc = this.m_cpdata._seriesCountMinMax;
					if(smc > 1)
					{
						double min1 = _minVal(m_cpdata.Y1, m_cdaY1.Hole);
						if(min1 < min)
							min = min1;
						if(smc > 2)
						{
							min1 = _minVal(m_cpdata.Y2, m_cdaY2.Hole);
							if(min1 < min)
								min = min1;
							if(smc > 3)
							{
								min1 = _minVal(m_cpdata.Y3, m_cdaY3.Hole);
								if(min1 < min)
									min = min1;
							}
						}
					}
				}				
				return min;
			}
		}

		/// <summary>
		/// Gets or sets the style of the line that connects data points.
		/// </summary>
		
		public ChartLineStyle LineStyle
		{
			get{return this.m_lstyle;}
			set{if (m_lstyle!=value) {m_lstyle = value; m_lstyle.m_notify = this; this.NotifyChanges();}}
		}
		
		/// <summary>
		/// Gets or sets the chart symbol style that is used to represent data points in a cartesian coordinate chart.
		/// </summary>
		
		public ChartSymbolStyle SymbolStyle
		{
			get{return this.m_sstyle;}
			set{if (m_sstyle!=value) {this.m_sstyle = value; m_sstyle.m_notify = this; this.NotifyChanges();}}
		}

		[DefaultValue(FitTypeEnum.Line)]
		internal FitTypeEnum FitType
		{
			get{return m_fitType;}
			set{m_fitType = value; this.NotifyChanges();}
		}

		/// <summary>
		/// Gets or sets whether series should be rendered.
		/// </summary>
		[DefaultValue(SeriesDisplayEnum.Show)]
        public SeriesDisplayEnum Display
        {
            get { return this.m_seriesDisplay; }
            set { if (m_seriesDisplay != value) { this.m_seriesDisplay = value; this.NotifyChanges(); } }
        }

		/// <summary>
		/// Gets or sets whether series label shows in Legend or not.
		/// </summary>
		[DefaultValue(true)]
		public bool LegendEntry
		{
			get{return m_legendEntry;}
			set{if (m_legendEntry != value) { m_legendEntry = value; NotifyChanges();}}
		}

		public override string ToString()
		{
			return this.m_label;
		}
	}

	//
	//
	// ChartData class
	// 
	//

	/// <summary>
	/// ChartDataSeriesCollection is a collection of ChartDataSeries objects that contain all rendering and data information about a series in the chart.
	/// </summary>
	public class ChartDataSeriesCollection : System.Collections.CollectionBase
	{
		internal ChartData m_parent;

		/// <summary>
		/// ChartDataSeriesCollection default constructor.
		/// </summary>
		public ChartDataSeriesCollection()
		{
			m_parent = null;
		}

		/// <summary>
		/// ChartDataSeriesCollection constructor.
		/// </summary>
		/// <param name="parent">The parent ChartData object of the collection.</param>
		public ChartDataSeriesCollection(ChartData parent)
		{
			m_parent = parent;
		}

		internal ChartData _parent { get { return m_parent; } set { m_parent = value; } }

		internal void NotifyChanges()
		{
			if(m_parent != null)
				m_parent.NotifyChanges();
		}

		/// <summary>
		/// Gets a ChartDataSeries reference from the collection at the specified index.
		/// </summary>
		public ChartDataSeries this[int index] 
		{
			get { return (ChartDataSeries) this.InnerList[index]; }
		}

		internal static int getEnumModulo(Type type, int seed, int len)
		{
			int iType = len;
			int iProp = seed % (iType - 1) + 1;
			return iProp;
		}

		internal static Color getColorByIndex(int index)
		{
			Color c = Color.Black;
			index = (index + 16) % 140 + 1;
			c = (Color) c.GetType().GetProperties()[index].GetValue(null, null);
			return c;
		}


		/// <summary>
		/// Removes the series from the collection.
		/// </summary>
		/// <param name="s">The chartseries object to be removed.</param>
		public void Remove(ChartDataSeries s)
		{
			this.InnerList.Remove(s);
			this.NotifyChanges();
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		public void RemoveAll()
		{
			this.InnerList.RemoveRange(0, this.Count);
			this.NotifyChanges();
		}

		private void _initSeries(ChartDataSeries s)
		{
			//
			// UNIQUE STYLES
			//
			int iunq = 0;
			bool bColorModified = s.LineStyle.m_colorModified && s.SymbolStyle.m_colorModified;
			if(!s.SymbolStyle.m_shapeModified || !bColorModified)
			{
				iunq = m_parent.unique();
			}

			//
			// PARENT
			//
			if(s._parent == null)
				s._parent = this.m_parent;

			//
			// NAME
			//
			if(s.Label.Length == 0 && !s.m_labelchanged) 
			{
				s.m_label = this.m_parent._chart.ChartGroups.GetUniqueSeriesName();
			}

			// assign style values (default values only)
			if(!s.SymbolStyle.m_shapeModified)
			{
				s.SymbolStyle.m_shape = (SymbolShapeEnum)getEnumModulo(s.SymbolStyle.Shape.GetType(), iunq, 16);
                s.SymbolStyle.m_shapeModified = true;
			}
			if(!bColorModified)
			{
				Color bkMainColor = _parent._chart._chartarea._plotarea.Style.BackColor;
				Color bkLegendColor = _parent._chart.m_legend.Style.BackColor;
				bool bLineAuto = !s.LineStyle.m_colorModified;
				bool bSymbolAuto = !s.SymbolStyle.m_colorModified;
				while(!bColorModified)
				{
					if(bLineAuto)
					{
						s.LineStyle.m_color = getColorByIndex(iunq+7);
                        s.LineStyle.m_colorModified = true;
					}
					if(bSymbolAuto)
					{
						s.SymbolStyle.m_color = getColorByIndex(iunq);
                        s.SymbolStyle.m_colorModified = true;
					}
					if((bLineAuto &&
                        (((Color)s.LineStyle.Color).Equals(bkMainColor) ||
                    ((Color)s.LineStyle.Color).Equals(bkLegendColor)))
						||
						(bSymbolAuto &&
                        (((Color)s.SymbolStyle.Color).Equals(bkMainColor) ||
                    ((Color)s.SymbolStyle.Color).Equals(bkLegendColor)))
						)
					{
						iunq = m_parent.unique();
					}
					else
					{
						bColorModified = true;
						s.LineStyle.m_colorModified = true;
						s.SymbolStyle.m_colorModified = true;
					}
				}
			}
		}
		/// <summary>
		/// Adds a new ChartDataSeries to the collection.
		/// </summary>
		/// <param name="Series">The series to be added.</param>
		/// <returns>The index of the new series in the collection.</returns>
		public int Add(ChartDataSeries Series)
		{
			_initSeries(Series);
			return this.List.Add(Series);
		}

		/// <summary>
		/// Inserts a new ChartDataSeries into the collection at the given index.
		/// </summary>
		/// <param name="index">The index at which to add.</param>
		/// <param name="Series">The series to be added.</param>
		public void Insert(int index, ChartDataSeries Series)
		{
			_initSeries(Series);
			this.List.Insert(index, Series);
		}

		/// <summary>
		/// Adds a new empty ChartDataSeries to the collection.
		/// </summary>
		/// <returns>The series added.</returns>
		public ChartDataSeries AddNewSeries()
		{
			ChartDataSeries s = new ChartDataSeries();
			this.Add(s);
			return s;
		}

		/// <summary>
		/// Inserts a new empty ChartDataSeries into the collection.
		/// </summary>
		/// <param name="index">The index at which to add.</param>
		/// <returns>The new series.</returns>
		public ChartDataSeries InsertNewSeries(int index)
		{
			ChartDataSeries s = new ChartDataSeries();
			this.Insert(index, s);
			return s;
		}

		//
		// events
		//
		protected override void OnInsert(int index, object value)
		{
			_initSeries((ChartDataSeries)value);
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			this.NotifyChanges();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			this.NotifyChanges();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			this.NotifyChanges();
		}

		internal string[] getLabels()
		{
			int count = this.Count;
			string[] res = (string[])Array.CreateInstance(typeof(string), count);
			for(int i = 0; i < count; i++)
			{
				res[i] = this[i].Label;
			}
			return res;
		}
	}

	/// <summary>
	/// Provides data for the DataChanged event.
	/// </summary>
	public class ChartDataEventArgs : System.EventArgs
	{
		public ChartDataEventArgs()
		{

		}
	}

	/// <summary>
	/// The ChartData class is the root of the data hierarchy in the control.
	/// </summary>
	public class ChartData
	{
		private ChartGroup m_group;
		internal Chart2DLayoutEnum m_layout;
		internal double m_hole = Single.MaxValue;
		internal bool m_defaultSet;
		private ChartDataSeriesCollection m_series;

		private ChartData(){
			m_series = new ChartDataSeriesCollection(this);
		}

		/// <summary>
		/// Creates a new ChartData instance.
		/// </summary>
		/// <param name="group">The parent chart group that will host the chart data.</param>
		public ChartData(ChartGroup group)
		{
			this.m_series = new ChartDataSeriesCollection(this);
			m_group = group;
		}
		internal C1Chart _chart{get{return m_group._chart;}}
		internal ChartGroup _group{get{return m_group;}}

		internal bool _defaultSet{get{return m_defaultSet;} set{m_defaultSet = value;}}

		internal void _setDefaultData()
		{
			
			if(m_series.Count == 0 && !m_defaultSet)
			{
				m_defaultSet = true;
				float[] xradar = new float[]{1, 2, 3, 4, 5};
				float[] yradar = new float[]{20, 22, 19, 24, 25};
				float[] yradar3 = new float[]{8, 12, 10, 12, 15};
				float[] yradar5 = new float[]{10, 16, 17, 15, 23};
				float[] yradar7 = new float[]{16, 19, 15, 22, 18};
				ChartDataSeries series = this.m_series.AddNewSeries();
				series.X.CopyDataIn(xradar);
				series.Y.CopyDataIn(yradar);
				series = this.m_series.AddNewSeries();
				series.X.CopyDataIn(xradar);
				series.Y.CopyDataIn(yradar3);
				series = this.m_series.AddNewSeries();
				series.X.CopyDataIn(xradar);
				series.Y.CopyDataIn(yradar5);
				series = this.m_series.AddNewSeries();
				series.X.CopyDataIn(xradar);
				series.Y.CopyDataIn(yradar7);
				NotifyChanges();
			}
		}

		internal ChartData setOwner(ChartGroup group){m_group = group; return this;}
		
		//
		// EVENTS
		//
		private ChartDataEventHandler _DataChanged;
        /// <summary>
        /// Occurs when the data has been changed.
        /// </summary>
        public event ChartDataEventHandler DataChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _DataChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _DataChanged -= value;
            }
        }

        /// <summary>
        /// The OnDataChanged method fires the DataChanged event and invalidate the C1Chart control.
        /// </summary>
        /// <param name="e">The ChartDataEventArgs instance containing the event data.</param>
        protected virtual void OnDataChanged(ChartDataEventArgs e)
        {
            if (_DataChanged != null) _DataChanged(this, e);
            if (_chart != null) _chart.Invalidate();
        }
		internal virtual void NotifyChanges()
		{
			ChartDataEventArgs e = new ChartDataEventArgs();
			OnDataChanged(e);
		}
		//
		//
		// END EVENTS
		//
		//

		private float dtof(double d) {return C1ChartDataConverter._toFloat(d, true, false);}
		private double ftod(float f){return C1ChartDataConverter._fromFloat(f, true, false);}

		/// <summary>
		/// Gets or sets the kind of 2d layout for a 2D chart.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart2DLayoutEnum Layout
		{
			get{return m_layout;}
			set{m_layout = value; NotifyChanges();}
		}
		internal int unique()
		{
			if(_chart != null) return _chart.unique();
			return 0;
		}

		internal int _getMaxPointCount()
		{
			int i = 0;
			foreach(ChartDataSeries s in this.m_series)
			{
				if(i < s.m_cpdata.Count)
					i = s.m_cpdata.Count;
			}
			return i;
		}

		/// <summary>
		/// Returns whether x is hole (null point).
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public bool IsHole(float x)
		{
			return Single.IsNaN(x) || Single.IsInfinity(x) || m_hole == x;
		}
		/// <summary>
		/// Returns whether x is hole (null point).
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public bool IsHole(double x)
		{
			return Double.IsNaN(x) || Double.IsInfinity(x) || x == m_hole;
		}
		/// <summary>
		/// Returns whether x is hole (null point).
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public bool IsHole(Object o) 
		{
			C1ChartDataConverter c = new C1ChartDataConverter(o);
			return IsHole(c.DoubleVal);
		}

		/// <summary>
		/// Sets up hole from object.
		/// </summary>
		/// <param name="o">The object holding the hole value.</param>
		public void SetHole(Object o) 
		{
			C1ChartDataConverter c = new C1ChartDataConverter(o);
			Hole = c.DoubleVal;
		}

        /// <summary>
        /// Gets or sets the member that represents unset values in the ChartData.
        /// </summary>
		[DefaultValue(Single.MaxValue)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double Hole 
		{ 
			get{return m_hole;}
			set{m_hole = value; NotifyChanges();}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [CollectionElementType(typeof(ChartDataSeries))]
        public ChartDataSeriesCollection SeriesList
        {
            get{return this.m_series;}
        }

		internal void getDataExtremes(ref double xx, ref double xn, ref double yx, ref double yn)
		{
			double tmpxx = Double.MinValue;
			double tmpxn = Double.MaxValue;
			double tmpyx = Double.MinValue;
			double tmpyn = Double.MaxValue;
			
			if(m_group._isStacked) 
			{
				yx = Double.MinValue;
				xx = yx;
				yn = Double.MaxValue;
				xn = yn;
				DataStacker ds = new DataStacker();
				foreach(ChartDataSeries s in m_series)
				{
					if(getStackedExtremes(ref ds, s, ref tmpxx, ref tmpxn, ref tmpyx, ref tmpyn))
					{
						if(tmpxx > xx) xx = tmpxx;
						if(tmpxn < xn) xn = tmpxn;
						if(tmpyx > yx) yx = tmpyx;
						if(tmpyn < yn) yn = tmpyn;
					}
				}
			}
			else
			{
				xx = Double.NaN;
				xn = Double.NaN;
				yx = Double.MinValue;
				yn = Double.MaxValue;
				foreach(ChartDataSeries s in m_series)
				{
					if(getExtremes(s, ref tmpxx, ref tmpxn, ref tmpyx, ref tmpyn))
					{
						if(!IsHole(tmpxx))
							if(IsHole(xx) || tmpxx > xx) xx = tmpxx;
						if(!IsHole(tmpxn))
							if(IsHole(xn) || tmpxn < xn) xn = tmpxn;
						if(!IsHole(tmpyx))
							if(IsHole(yx) || tmpyx > yx) yx = tmpyx;
						if(!IsHole(tmpyn))
							if(IsHole(yn) || tmpyn < yn) yn = tmpyn;
					}
				}
				if(yx == Double.MinValue && yn == Double.MaxValue)
				{
					yx = 1;
					yn = 0;
				}

			}
			
		}

		// if xpos==true then take only series with positive x
		// if ypos==true then take only series with positive y
		internal void getDataExtremesPos(ref double xmax, ref double xmin, ref double ymax, ref double ymin, bool xpos, bool ypos)
		{
			xmin = Double.MaxValue;
			xmax = Double.MinValue;
			ymin = Double.MaxValue;
			ymax = Double.MinValue;
			if(m_group._isStacked)
			{
				DataStacker ds = new DataStacker();
				foreach(ChartDataSeries s in this.m_series)
				{
					FitTypeEnum ft = s.FitType;
					if(s.Display != SeriesDisplayEnum.Exclude && s.Length > 0 && ft != FitTypeEnum.Beziers)
					{
						PointLists pl = new PointLists(m_hole, s.PointData.CopyDataOutPD());
						pl.ZeroHolesEx = true;
						pl.makeLists();
						PointD[] src = pl[0];
						if(src.Length > 0)
						{
							ds.StacksPoints(src, ft == FitTypeEnum.Spline);
							src = ds.PointDs;
							for(int i = 0; i < src.Length; i++)
							{
								if(!xpos || (xpos && src[i].X > 0))
								{
									if(src[i].X < xmin)
										xmin = src[i].X;
									if(src[i].X > xmax)
										xmax = src[i].X;
								}
								if(!ypos || (ypos && src[i].Y > 0))
								{
									if(src[i].Y < ymin)
										ymin = src[i].Y;
									if(src[i].Y > ymax)
										ymax = src[i].Y;
								}
							}
						}
					}
				}
			}
			else
			{
				foreach(ChartDataSeries s in this.m_series)
				{
					if(s.Display != SeriesDisplayEnum.Exclude && s.Length > 0)
					{
						PointD[] tmpdata = s.PointData.CopyDataOutPD();
						double[] tmpdataY = null;
						double[] tmpdataY1 = null;
						double[] tmpdataY2 = null;
						if(_group.ChartType == Chart2DTypeEnum.HiLo)
							tmpdataY = (double[])s.Y1.CopyDataOut(typeof(double[]));
						if(_group.ChartType == Chart2DTypeEnum.Candle || _group.ChartType == Chart2DTypeEnum.HiLoOpenClose)
						{
							tmpdataY1 = (double[])s.Y2.CopyDataOut(typeof(double[]));
							tmpdataY2 = (double[])s.Y3.CopyDataOut(typeof(double[]));
						}
						int len, i;
						len = tmpdata.Length;
						for(i = 0; i < len; i++)
						{
							if(!IsHole(tmpdata[i].X))
							{
								if(!xpos || (xpos && tmpdata[i].X > 0))
								{
									if(tmpdata[i].X < xmin)
										xmin = tmpdata[i].X;
									if(tmpdata[i].X > xmax)
										xmax = tmpdata[i].X;
								}
							}
							if(!IsHole(tmpdata[i].Y))
							{
								if(!ypos || (ypos && tmpdata[i].Y > 0))
								{
									if(tmpdata[i].Y < ymin)
										ymin = tmpdata[i].Y;
									if(tmpdata[i].Y > ymax)
										ymax = tmpdata[i].Y;
								}
							}
							if(tmpdataY != null)
							{
								if(i < tmpdataY.Length && !IsHole(tmpdataY[i]))
								{
									if(!ypos || (ypos && tmpdataY[i] > 0))
									{
										if(tmpdataY[i] < ymin)
											ymin = tmpdataY[i];
										if(tmpdataY[i] > ymax)
											ymax = tmpdataY[i];
									}
								}
							}
							if(tmpdataY1 != null)
							{
								if( i < tmpdataY1.Length && !IsHole(tmpdataY1[i]))
								{
									if(!ypos || (ypos && tmpdataY1[i] > 0))
									{
										if(tmpdataY1[i] < ymin)
											ymin = tmpdataY1[i];
										if(tmpdataY1[i] > ymax)
											ymax = tmpdataY1[i];
									}
								}
							}
							if(tmpdataY2 != null)
							{
								if( i < tmpdataY2.Length && !IsHole(tmpdataY2[i]))
								{
									if(!ypos || (ypos && tmpdataY2[i] > 0))
									{
										if(tmpdataY2[i] < ymin)
											ymin = tmpdataY2[i];
										if(tmpdataY2[i] > ymax)
											ymax = tmpdataY2[i];
									}
								}
							}
						}
					}
				}
			}
			if(xmin == Double.MaxValue) xmin = 0;
			if(xmax == Double.MinValue) xmax = 0;
			if(ymin == Double.MaxValue) ymin = 0;
			if(ymax == Double.MinValue) ymax = 0;
		}

		internal bool getExtremes(ChartDataSeries s, ref double xx, ref double xn, ref double yx, ref double yn)
		{
			xx = Double.NaN;
			xn = Double.NaN;
			yx = Double.NaN;
			yn = Double.NaN;
			if(s.Display == SeriesDisplayEnum.Exclude)return false;
			xx = s.MaxX;
			xn = s.MinX;
			yx = s.MaxY;
			yn = s.MinY;
			return true;
		}

		internal bool getStackedExtremes(ref DataStacker dataStack, ChartDataSeries s, ref double xx, ref double xn, ref double yx, ref double yn)
		{
			xx = Double.MinValue;
			xn = Double.MaxValue;
			yx = Double.MinValue;
			yn = Double.MaxValue;
			
			if(s.Display == SeriesDisplayEnum.Exclude || s.Length == 0) return false;
			FitTypeEnum ft = s.FitType;
			if(ft == FitTypeEnum.Beziers) return false;

			PointLists pl = new PointLists(m_hole, s.PointData.CopyDataOutPD());
			pl.ZeroHolesEx = true;
			pl.makeLists();
			PointD[] src = pl[0];
			if(src.Length == 0) return false;

			dataStack.StacksPoints(src, ft == FitTypeEnum.Spline);
			src = dataStack.PointDs;
			int sl = src.Length;
			if(sl == 0) return false;
			
			for(int i = 0; i < sl; i++)
			{
				PointD p = src[i];
				if(p.X > xx) xx = p.X;
				if(p.X < xn) xn = p.X;
					
				if(p.Y > yx) yx = p.Y;
				if(p.Y < yn) yn = p.Y;
			}
			return true;
		}

		/// <summary>
		/// Gets the maximum x value in the chart data.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxX
		{
			get
			{
				double max = double.NaN;
				foreach(ChartDataSeries s in m_series)
				{
					if(s.Display != SeriesDisplayEnum.Exclude) 
					{
						double smax = s.MaxX;
						if(!IsHole(smax))
						{
							if(IsHole(max))
								max = smax;
							else if(smax > max) 
								max = smax;
						}
					}
				}
				return max;
			}
		}

		/// <summary>
		/// Gets the minimum x value in the chart data.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinX
		{
			get
			{
				double min = double.NaN;
				foreach(ChartDataSeries s in m_series)
				{
					if(s.Display != SeriesDisplayEnum.Exclude) 
					{
						double smin = s.MinX;
						if(!IsHole(smin))
						{
							if(IsHole(min))
								min = smin;
							else if(smin < min) 
								min = smin;
						}
					}
				}
				return min;
			}
		}

		/// <summary>
		/// Gets the maximum y value in the chart data.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxY
		{
			get
			{
				double max = Double.NaN;
				double tmpxx, tmpxn, tmpyx, tmpyn;
				if(m_group._isStacked) 
				{
					max = Double.MinValue;
					DataStacker ds = new DataStacker();
					foreach(ChartDataSeries s in m_series)
					{
						tmpxx = 0;
						tmpxn = 0;
						tmpyx = 0;
						tmpyn = 0;
						if(getStackedExtremes(ref ds, s, ref tmpxx, ref tmpxn, ref tmpyx, ref tmpyn))
						{
							if(tmpyx > max) max = tmpyx;
						}
					}
				}
				else
				{
					foreach(ChartDataSeries s in m_series)
					{
						if(s.Display != SeriesDisplayEnum.Exclude) 
						{
							double smax = s.MaxY;
							if(!IsHole(smax))
							{
								if(IsHole(max))
									max = smax;
								else if(smax > max) 
									max = smax;
							}
						}
					}
				}
				return max;
			}
		}

		/// <summary>
		/// Gets the minimum y value in the chart data.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinY
		{
			get
			{
				double min = Double.NaN;
				double tmpxx, tmpxn, tmpyx, tmpyn;
				if(m_group._isStacked) 
				{
					min = Double.MaxValue;
					DataStacker ds = new DataStacker();
					foreach(ChartDataSeries s in m_series)
					{
						tmpxx = 0;
						tmpxn = 0;
						tmpyx = 0;
						tmpyn = 0;
						if(getStackedExtremes(ref ds, s, ref tmpxx, ref tmpxn, ref tmpyx, ref tmpyn))
						{
							if(tmpyn < min) min = tmpyn;
						}
					}
				}
				else
				{
					foreach(ChartDataSeries s in m_series)
					{
						if(s.Display != SeriesDisplayEnum.Exclude) 
						{
							double smin = s.MinY;
							if(!IsHole(smin))
							{
								if(IsHole(min))
									min = smin;
								else if(smin < min) 
									min = smin;
							}
						}
					}
				}
				return min;
			}
		}

		/// <summary>
		/// Gets the ChartDataSeries at the index specified in the SeriesList collection.
		/// </summary>
		public ChartDataSeries this[int index] 
		{
			get{return m_series[index];}
		}

		/// <summary>
		/// Saves the chart data to an XML file.
		/// </summary>
		public void SaveDataToFile(string Filename)
		{
			ChartDataSerializer cds = new ChartDataSerializer(this);
			System.IO.FileStream fs;
			System.Xml.XmlTextWriter xtw;
			fs = System.IO.File.Create(Filename);
			Serializer s = new Serializer();
			s.Formatting = System.Xml.Formatting.Indented;
			s.Indentation = 2;
			try
			{
				s.Serialize(fs, cds, null, out xtw);
				xtw.Close();
			}
			finally
			{
				fs.Close();
			}
		}

		/// <summary>
		/// Loads the data from an XML file.
		/// </summary>
		public void LoadDataFromFile(string Filename)
		{
			System.IO.FileStream fs;
			Serializer s = new Serializer();
			fs = System.IO.File.Open(Filename, System.IO.FileMode.Open);

			ChartDataSerializer cds;
			try
			{
				cds = (ChartDataSerializer)s.Deserialize(fs, typeof(ChartDataSerializer));
			}
			finally
			{
				fs.Close();
			}
			
			this.SeriesList.Clear();
			cds.SetChartData(this);
			this.NotifyChanges();
		}
	}
}
