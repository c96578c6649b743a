/*
 * Converts chart data to and from a form the XML serializer can write. ChartDataSerializer copies
 * the hole value, layout and default-set flag from ChartData and wraps each series in a
 * DataSeriesSerializer; SetChartData writes them back and rebuilds the series list. Each series
 * wrapper keeps styles, label, offset and display flags, and holds the five point arrays as
 * ';'-separated strings. Element types are stored as a ';'-separated list of type names, with the
 * "System." prefix removed. After deserialization through the parameterless constructors and
 * properties, the Set methods must be called to apply the values to live objects.
 */
using System;
using System.Collections;
using System.Resources;
using C1.Util.Licensing;

using System.ComponentModel;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// This class is used internally for XML serialization.  It should not be used in
	/// application code.
	/// </summary>
	internal class ChartDataSerializer
	{
		/// <include file='CodeComments/ChartDataSerializerDD.xml' path='ChartDataSerializerDD/ctor/*'/>
		public ChartDataSerializer()
		{
			// Starts with an empty collection so deserialization always has a DataSeriesCollection
			// to fill.
			m_dscs = new DataSeriesCollectionSerializer();
		}

		private void _initChartDataSerializer(ChartData cd)
		{
			// With a null cd, the fields keep their defaults; when called from the ChartData
			// constructor, m_dscs is then left null.
			if (cd == null)
				return;
			
			m_hole = cd.m_hole;
			m_layout = cd.m_layout;
			m_defaultSet = cd.m_defaultSet;
			this.m_dscs = new DataSeriesCollectionSerializer(cd.SeriesList);
		}

		/// <include file='CodeComments/ChartDataSerializerDD.xml' path='ChartDataSerializerDD/ctor/*'/>
		public ChartDataSerializer(ChartData cd)
		{
			this._initChartDataSerializer((ChartData)cd);
		}

		internal void SetChartData(ChartData cd)
		{
			if (cd == null)
				return;
			
			// Scalar values are copied back first, then every series in cd is replaced by the
			// stored ones.
			cd.m_hole = m_hole;
			cd.m_layout = m_layout;
			cd.m_defaultSet = m_defaultSet;
			m_dscs.SetChartDataSeriesCollection(cd.SeriesList);
		}

		private Chart2DLayoutEnum m_layout;
		/// <include file='CodeComments/ChartDataSerializerDD.xml' path='ChartDataSerializerDD/Layout/*'/>
		[
			global::System.Xml.Serialization.XmlAttribute(),
			DefaultValue(Chart2DLayoutEnum.ArrayLayout)
		]
		public Chart2DLayoutEnum Layout
		{
			get{return m_layout;}
			set{m_layout = value;}
		}

		/// <summary>
		/// Starts at float.MaxValue widened to double, matching the DefaultValue attribute.
		/// </summary>
		private double m_hole = float.MaxValue;
		/// <include file='CodeComments/ChartDataSerializerDD.xml' path='ChartDataSerializerDD/Hole/*'/>
		[
			global::System.Xml.Serialization.XmlAttribute(),
			DefaultValue(float.MaxValue)
		]
		public double Hole
		{
			get{return m_hole;}
			set{m_hole = value;}
		}

		private bool m_defaultSet = false;
		/// <include file='CodeComments/ChartDataSerializerDD.xml' path='ChartDataSerializerDD/DefaultSet/*'/>
		[
			global::System.Xml.Serialization.XmlAttribute(),
			DefaultValue(false)
		]
		public bool DefaultSet
		{
			get{return m_defaultSet;}
			set{m_defaultSet = value;}
		}
		
		private DataSeriesCollectionSerializer m_dscs;
		/// <include file='CodeComments/ChartDataSerializerDD.xml' path='ChartDataSerializerDD/DataSeriesCollection/*'/>
		[
			C1.Win.C1ChartBase.DesignerSerializationVisibilityAttribute(C1.Win.C1ChartBase.DesignerSerializationVisibility.Content),
			CollectionElementType(typeof(DataSeriesSerializer))
		]
		public DataSeriesCollectionSerializer DataSeriesCollection
		{
			get{return m_dscs;}
		}


	}

	/// <include file='CodeComments/DataSerializationCollectionDD.xml' path='DataSerializationCollectionDD/class/*'/>
	internal class DataSeriesCollectionSerializer : CollectionBase
	{
		/// <include file='CodeComments/DataSerializationCollectionDD.xml' path='DataSerializationCollectionDD/ctor/*'/>
		public DataSeriesCollectionSerializer()
		{
		}
		/// <include file='CodeComments/DataSerializationCollectionDD.xml' path='DataSerializationCollectionDD/ctor[@name="ChartDataSeriesCollection"]/*'/>
		public DataSeriesCollectionSerializer(ChartDataSeriesCollection cdsc)
		{
			// One wrapper per series, kept in enumeration order.
			foreach (ChartDataSeries cds in cdsc)
			{
				DataSeriesSerializer dss = new DataSeriesSerializer(cds);
				this.InnerList.Add(dss);
			}
		}

		/// <include file='CodeComments/DataSerializationCollectionDD.xml' path='DataSerializationCollectionDD/SetSeriesCollection/*'/>
		public void SetChartDataSeriesCollection(ChartDataSeriesCollection cdsc)
		{
			// The target is cleared first, so series are replaced rather than merged; each stored
			// entry fills a fresh series from AddNewSeries.
			cdsc.Clear();
			ChartDataSeries cds;
			foreach (DataSeriesSerializer dss in this)
			{
				cds = cdsc.AddNewSeries();
				dss.SetChartDataSeries(cds);
			}
		}

		/// <include file='CodeComments/DataSerializationCollectionDD.xml' path='DataSerializationCollectionDD/Item/*'/>
		public DataSeriesSerializer this[int index]
		{
			get{return (DataSeriesSerializer)InnerList[index];}
			set{InnerList[index] = value;}
		}
	}


	/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/class/*'/>
	internal class DataSeriesSerializer
	{
		private const string sysPrefix = "System.";

		private FitTypeEnum m_fitType;
		private ChartLineStyle m_lineStyle;
		private ChartSymbolStyle m_symStyle;

		private string m_seriesName;
		private int m_offset = 0;
		private SeriesDisplayEnum m_seriesDisplay;
		private bool m_legendEntry = true;
				
		private string m_x = string.Empty;
		private string m_y = string.Empty;
		private string m_y1 = string.Empty;
		private string m_y2 = string.Empty;
		private string m_y3 = string.Empty;
		private string m_types = string.Empty;


		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/ctor/*'/>
		public DataSeriesSerializer()
		{
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/ctor[@name="ChartDataSeries"]/*'/>
		public DataSeriesSerializer(ChartDataSeries cds)
		{
			// A null series leaves the defaults: empty data and type strings, offset 0 and legend
			// entry true.
			if (cds == null)
				return;

			m_seriesName = cds.m_label;
			m_fitType = cds.m_fitType;
			m_lineStyle = cds.m_lstyle;
			m_symStyle = cds.m_sstyle;
			m_offset = cds.m_offset;
			m_legendEntry = cds.m_legendEntry;
			m_seriesDisplay = cds.m_seriesDisplay;

			ChartPointData cpd = cds.m_cpdata;
			if (cpd != null)
			{
				// Each array is formatted into its string field through the internal setters;
				// getTypes then reads data types at indexes 0 to 4, so five entries are required.
				_x = cpd.m_xData;
				_y = cpd.m_yData;
				_y1 = cpd.m_y1Data;
				_y2 = cpd.m_y2Data;
				_y3 = cpd.m_y3Data;
				getTypes(cpd);
			
			}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/SetChartDataSeries/*'/>
		public void SetChartDataSeries(ChartDataSeries cds)
		{
			if (cds == null)
				return;

			// Styles are assigned by reference, and each style's notify target is set to this
			// series.
			cds.m_label = m_seriesName;
			cds.m_fitType = m_fitType;
			cds.m_lstyle = m_lineStyle;
			cds.m_lstyle.m_notify = cds;
			cds.m_sstyle = m_symStyle;
			cds.m_sstyle.m_notify = cds;
			cds.m_offset = m_offset;
			cds.m_seriesDisplay = m_seriesDisplay;
			cds.m_legendEntry = m_legendEntry;
				

			ChartPointData cpd = cds.m_cpdata;
			if (cpd != null)
			{
				cpd.m_xData = _x;
				cpd.m_yData = _y;
				cpd.m_y1Data = _y1;
				cpd.m_y2Data = _y2;
				cpd.m_y3Data = _y3;
				setTypes(cpd);
			}
		}

		private string typeToString(Type t)
		{
			// Example: System.Double becomes "Double".
			string s = t.ToString();
			if (s.StartsWith(sysPrefix)) s = s.Substring(sysPrefix.Length);
			return s;
		}
		private Type stringToType(string ts)
		{
			string s = ts;
			// A name without a dot gets the prefix back, so "Double" resolves to System.Double;
			// Type.GetType returns null for a name it cannot find.
			if (s.IndexOf('.') < 0) s = sysPrefix + ts;
			Type t = Type.GetType(s);
			return t;
		}
		private void setTypes(ChartPointData cpd)
		{
			// A null or empty list leaves the types unchanged; extra entries beyond the array are
			// ignored, and missing ones leave later slots as they were.
			if (m_types != null && m_types != string.Empty)
			{
				string[] dts = m_types.Split(new char[]{';'});
				for (int i = 0; i < dts.Length; i++)
					if (i < cpd.m_dataTypes.Length)
						cpd.m_dataTypes[i] = stringToType(dts[i]);
			}
		}
		private void getTypes(ChartPointData cpd)
		{
			Type[] cpda = cpd.m_dataTypes;
			// Produces five names joined by ';', for example "Double;Double;Double;Double;Double".
			m_types = typeToString(cpda[0]) + ";" +
					  typeToString(cpda[1]) + ";" +
					  typeToString(cpda[2]) + ";" +
					  typeToString(cpda[3]) + ";" +
					  typeToString(cpda[4]);
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/FitType/*'/>
		[
			DefaultValue(FitTypeEnum.Line),
			global::System.Xml.Serialization.XmlAttribute()
		]
		public FitTypeEnum FitType
		{
			get {return m_fitType;}
			set {m_fitType = value;}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/LineStyle/*'/>
		public ChartLineStyle LineStyle
		{
			get {return m_lineStyle;}
			set {m_lineStyle = value;}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/SymbolStyle/*'/>
		public ChartSymbolStyle SymbolStyle
		{
			get {return m_symStyle;}
			set {m_symStyle = value;}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/SeriesLabel/*'/>
		[
			global::System.Xml.Serialization.XmlAttribute()
		]
		public string SeriesLabel
		{
			get {return m_seriesName;}
			set {m_seriesName = value;}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/Offset/*'/>
		[
			DefaultValue(0),
			global::System.Xml.Serialization.XmlAttribute()
		]
		public int Offset
		{
			get {return m_offset;}
			set {m_offset = value;}
		}
		
		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/Display/*'/>
		[
			DefaultValue(SeriesDisplayEnum.Show)
		]
		public SeriesDisplayEnum Display
		{
			get {return m_seriesDisplay;}
			set {m_seriesDisplay = value;}
		}
		
		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/LegendEntry/*'/>
		[
			DefaultValue(true)
		]
		public bool LegendEntry
		{
			get {return m_legendEntry;}
			set {m_legendEntry = value;}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/X/*'/>
		public string X
		{
			get{return m_x;}
			set{m_x = value;}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/Y/*'/>
		public string Y
		{
			get{return m_y;}
			set{m_y = value;}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/Y1/*'/>
		public string Y1
		{
			get{return m_y1;}
			set{m_y1 = value;}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/Y2/*'/>
		public string Y2
		{
			get{return m_y2;}
			set{m_y2 = value;}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/Y3/*'/>
		public string Y3
		{
			get{return m_y3;}
			set{m_y3 = value;}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/DataTypes/*'/>
		public string DataTypes
		{
			get{return m_types;}
			set{m_types = value;}
		}

		/// <summary>
		/// Conversion in both directions is delegated to baseChartUtils with ';' as separator.
		/// </summary>
		private string daToString(double[] da)
		{
			return baseChartUtils.DoubleArrayToString(da, ';');
		}
		private double[] stringToDA(string ds)
		{
			return baseChartUtils.StringToDoubleArray(ds, ';');
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/_x/*'/>
		internal double[] _x
		{
			// Each get parses m_x again, and each set replaces the string, so the array is never
			// cached.
			get{return stringToDA(m_x);}
			set{m_x = daToString(value);}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/_y/*'/>
		internal double[] _y
		{
			get{return stringToDA(m_y);}
			set{m_y = daToString(value);}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/_y1/*'/>
		internal double[] _y1
		{
			get{return stringToDA(m_y1);}
			set{m_y1 = daToString(value);}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/_y2/*'/>
		internal double[] _y2
		{
			get{return stringToDA(m_y2);}
			set{m_y2 = daToString(value);}
		}

		/// <include file='CodeComments/DataSerializationDD.xml' path='DataSerializationDD/_y3/*'/>
		internal double[] _y3
		{
			get{return stringToDA(m_y3);}
			set{m_y3 = daToString(value);}
		}
	}
}
