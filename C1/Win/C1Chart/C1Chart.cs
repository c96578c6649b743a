using C1.Win.C1ChartBase;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// The C1ChartDataConverter class is used with Functions and Filters
	/// to convert between bidirectional data streams within the chart.
	/// </summary>
	public class C1ChartDataConverter
	{
		/// <summary>
		/// The constructor for the C1ChartDataConverter. This constructor is
		/// available but not used with C1Chart, as we require a double array
		/// rather than a single value.
		/// </summary>
		/// <param name="d">The value as a single double.</param>
		public C1ChartDataConverter(double d)
		{
			m_value = d;
		}

		/// <summary>
		/// The constructor for the C1ChartDataConverter. This constructor is
		/// available but not used with C1Chart, as we require a double array
		/// rather than a single value.
		/// </summary>
		/// <param name="d">The value as a single double.</param>
		/// <param name="defval">Specifies one particular value that should represent
		/// 'undefined', or 'no data' in the data stream.</param>
		public C1ChartDataConverter(double d, double defval)
		{
			m_value = d;
			m_default = defval;
		}
		/// <summary>
		/// The constructor for the C1ChartDataConverter. This constructor
		/// is used for general array conversion tasks.
		/// </summary>
		/// <param name="d">The set of values as a double array.</param>
		public C1ChartDataConverter(double[] d)
		{
			DoubleValArray = d;
		}

		/// <summary>
		/// The constructor for the C1ChartDataConverter. This constructor
		/// is used for general array conversion tasks.
		/// </summary>
		/// <param name="d">The set of values as a double array.</param>
		/// <param name="defval">Specifies one particular value that should represent
		/// 'undefined', or 'no data' in the data stream.</param>
		public C1ChartDataConverter(double[] d, double defval)
		{
			DoubleValArray = d;
			m_default = defval;
		}

		/// <summary>
		/// The constructor for the C1ChartDataConverter. This constructor
		/// is used when a specific element count in the data stream is required.
		/// </summary>
		/// <param name="d">The set of values as a double array.</param>
		/// <param name="minCount">The minimum count of points in the data stream.  Missing points 
		/// will be added to meet this count.</param>
		public C1ChartDataConverter(double[] d, int minCount)
		{
			DoubleValArray = d;
			m_minCount = minCount;
		}

		/// <summary>
		/// The constructor for the C1ChartDataConverter. This constructor
		/// is used when a specific element count in the data stream is required.
		/// </summary>
		/// <param name="f">The set of values as a double array.</param>
		/// <param name="minCount">The minimum count of points in the data stream.  Missing points 
		/// will be added to meet this count.</param>
		/// <param name="defval">Specifies one particular value that should represent
		/// 'undefined', or 'no data' in the data stream.</param>
		public C1ChartDataConverter(double[] f, int minCount, double defval)
		{
			DoubleValArray = f;
			m_minCount = minCount;
			m_default = defval;
		}

		/// <summary>
		/// The constructor for the C1ChartDataConverter. This constructor takes a
		/// value or an array of a supported .Net type.
		/// </summary>
		/// <param name="o">The value or array of values to convert.</param>
		public C1ChartDataConverter(Object o)
		{
			fromObject(o);
		}
		static internal float _toFloat(double d, bool check, bool except)
		{
			float f;
			if (check)
			{
				if (d > float.MaxValue) 
				{
					if (except) throw(new System.ArgumentException(C1Localizer.GetString("Double value > Single.PositiveInfinity")));
					else f = float.PositiveInfinity;
				}
				else if (d < float.MinValue) 
				{
					if (except) throw(new System.ArgumentException(C1Localizer.GetString("Double value < Single.NegativeInfinity")));
					else f = float.NegativeInfinity;
				}
				else if (d > 0 && d < (float.Epsilon)) f = 0;
				else if (d < 0 && d > (float.Epsilon*-1)) f = 0;
				else f = (float)d;
			}
			else f = (float)d;	
			return(f);
		}

		static internal double _fromFloat(float f, bool check, bool except)
		{
			double d;
			if (check)
			{
				if (float.IsInfinity(f))
				{
					if (float.IsNegativeInfinity(f)) d = double.NegativeInfinity;
					else d = double.PositiveInfinity;
				}
				else if (float.IsNaN(f)) d = double.NaN;
				else d = f;
			}
			else d = f;	
			return(d);
		}

		static internal int _toInt32(double d, bool check, bool except)
		{
			int i = 0;
			if (check)
			{
				if (double.IsInfinity(d)) 
				{
					if (except) throw(new System.ArgumentException(C1Localizer.GetString("Infinite value encountered")));
					else if (double.IsNegativeInfinity(d)) i = int.MinValue;
					else i = int.MaxValue;
				}
				else if (double.IsNaN(d))
				{
					if (except) throw(new System.ArgumentException(C1Localizer.GetString("Undefined value encountered")));
					else return(0);
				}
				double r = Math.Round(d);
				if (r > Int32.MaxValue) 
				{
					if (except) throw(new System.ArgumentException(C1Localizer.GetString("Largest Int32 value exceeded")));
					else i = Int32.MaxValue;
				}
				else if (r < Int32.MinValue)
				{
					if (except) throw(new System.ArgumentException(C1Localizer.GetString("Smallest Int32 value exceeded")));
					else i = Int32.MinValue;
				}
				else i = (int)r;
			}
			else i = (int)d;	
			return(i);
		}

		static internal double _fromInt32(int i, bool check, bool except)
		{
			double d = i;
			return(d);
		}

		static internal long _toInt64(double d, bool check, bool except)
		{
			long l = 0;
			if (check)
			{
				if (double.IsInfinity(d)) 
				{
					if (except) throw(new System.ArgumentException(C1Localizer.GetString("Infinite value encountered")));
					else if (double.IsNegativeInfinity(d)) l = Int64.MinValue;
					else l = Int64.MaxValue;
				}
				else if (double.IsNaN(d))
				{
					if (except) throw(new System.ArgumentException(C1Localizer.GetString("Undefined value encountered")));
					else return(0);
				}
				double r = Math.Round(d);
				if (r > Int64.MaxValue) 
				{
					if (except) throw(new System.ArgumentException(C1Localizer.GetString("Largest Int64 value exceeded")));
					else l = Int64.MaxValue;
				}
				else if (r < Int64.MinValue)
				{
					if (except) throw(new System.ArgumentException(C1Localizer.GetString("Smallest Int64 value exceeded")));
					else l = Int64.MinValue;
				}
				else if(r == Int64.MaxValue) l = Int64.MaxValue;
				else if(r == Int64.MinValue) l = Int64.MinValue;
				else l = (long)r;
			}
			else l = (long)d;	
			return(l);
		}

		static internal double _fromInt64(long i, bool check, bool except)
		{
			double d = i;
			return(d);
		}

		internal static double DblMinOADate = -657435d;
		internal static double DblMaxOADate = 2958466d;

		static internal System.DateTime _toDateTime(double d, bool check, bool except)
		{
			System.DateTime dt = System.DateTime.MinValue;

			if (check)
			{
				if (double.IsInfinity(d)) 
				{
					if (except) throw new ArgumentException(C1Localizer.GetString("Infinite value encountered"));
					else if (double.IsNegativeInfinity(d)) dt = System.DateTime.MinValue;
					else dt = System.DateTime.MaxValue;
				}
				else if (double.IsNaN(d))
				{
					if (except)  throw(new ArgumentException(C1Localizer.GetString("Undefined value encountered")));
					else dt = System.DateTime.MinValue;
				}
				else if (d > DblMaxOADate) 
				{
					if (except) throw(new ArgumentException(C1Localizer.GetString("Largest DateTime value exceeded")));
					else dt = System.DateTime.MaxValue;
				}
				else if (d < DblMinOADate) 
				{
					if (except) throw(new ArgumentException(C1Localizer.GetString("Smallest DateTime value exceeded")));
					else dt = System.DateTime.MinValue;
				}
				else dt = CFDateTime.FromOADate(d);
			}
			else dt = CFDateTime.FromOADate(d);
			return(dt);
		}

		static internal double _fromDateTime(System.DateTime dt, bool check, bool except)
		{
			double d = CFDateTime.ToOADate(dt);
			return(d);
		}

		static internal decimal _toDecimal(double d, bool check, bool except)
		{
			decimal dc = Decimal.MinValue;
			if (check)
			{
				if (double.IsInfinity(d)) 
				{
					if (except) throw new ArgumentException(C1Localizer.GetString("Infinite value encountered"));
					else if (double.IsNegativeInfinity(d)) dc = Decimal.MinValue;
					else dc = Decimal.MaxValue;
				}
				else if (double.IsNaN(d)) 
				{
					if (except) throw(new ArgumentException(C1Localizer.GetString("Undefined value encountered")));
					else dc = Decimal.MinValue;
				}
				else if (d >= Decimal.ToDouble(Decimal.MaxValue)) 
				{
					if (except) throw(new ArgumentException(C1Localizer.GetString("Largest decimal value exceeded")));
					else dc = Decimal.MaxValue;
				}
				else if (d <= Decimal.ToDouble(Decimal.MinValue)) 
				{
					if (except) throw(new ArgumentException(C1Localizer.GetString("Smallest decimal value exceeded")));
					else dc = Decimal.MinValue;
				}
				else dc = new decimal(d);
			}
			else dc = new decimal(d);

			return(dc);
		}

		static internal double _fromDecimal(decimal dc, bool check, bool except)
		{
			double d = Decimal.ToDouble(dc);
			return(d);
		}

		private double m_value;
		private double[] m_valueArray;
		internal bool Checked { get { return(m_checked); } set {m_checked = value;} }
		internal bool ErrorException { get { return(m_throw); } set { m_throw = value; } }
		private bool m_checked = true;
		private bool m_throw;
		private int m_minCount = -1;
		private double m_default = float.MaxValue;

		
		/// <summary>
		/// A method to return the current array converted to a .Net array of the 
		/// specified type.
		/// </summary>
		/// <param name="t">The type of the array values to convert to.</param>
		/// <returns>Returns an array of objects of the specified type.</returns>
		internal object toObject(Type t) 
		{
			object o = null;
			
			if(t.IsArray) t = t.GetElementType();
			if (m_valueArray != null)
			{
				if (t.Equals(typeof(float)))
					o = FloatValArray;
				else if (t.Equals(typeof(double)))
					o = DoubleValArray;
				else if (t.Equals(typeof (DateTime)))
					o = DateValArray;
				else if (t.Equals(typeof(int)))
					o = Int32ValArray;
				else if (t.Equals(typeof(Int64)))
					o = Int64ValArray;
				else if(t.Equals(typeof(decimal))) 
					o = DecimalValArray;
				else
					throw(new System.ArgumentException(C1Localizer.GetString("Invalid data array type")));
			}
			else
			{
				if(t.Equals(typeof(float)))
					o = FloatVal;
				else if(t.Equals(typeof(double)))
					o = DoubleVal;
				else if(t.Equals(typeof (DateTime)))
					o = DateVal;
				else if(t.Equals(typeof(int)))
					o = Int32Val;
				else if (t.Equals(typeof(Int64)))
					o = Int64Val;
				else if(t.Equals(typeof(decimal))) 
					o = DecimalVal;
				else
					throw(new System.ArgumentException(C1Localizer.GetString("Invalid data type")));
			}
			
			return(o);
		}

		/// <summary>
		/// A method to create a C1ChartDataConverter from a .Net object type and its
		/// value(s) (can be an array).
		/// </summary>
		/// <param name="o">The .Net object.</param>
		internal void fromObject(Object o) 
		{
			if (o is Array) 
			{
				if(((Array)o).GetLength(0) <= 0) 
					return;
				Type t = o.GetType();
				if (t.Equals(typeof(float[])))
					FloatValArray = (float[])o;
				else if(t.Equals(typeof(double[])))
					DoubleValArray = (double[])o;
				else if(t.Equals(typeof(DateTime[])))
					DateValArray = (DateTime[])o;
				else if(t.Equals(typeof(int[])))
					Int32ValArray = (int[])o;
				else if(t.Equals(typeof(Int64[])))
					Int64ValArray = (Int64[])o;
				else if(t.Equals(typeof(decimal[]))) 
					DecimalValArray = (decimal[])o;
				else
					throw(new System.ArgumentException(C1Localizer.GetString("Invalid data array type")));
			} 
			else 
			{
				Type t = o.GetType();
				if (t.Equals(typeof(float)))
					FloatVal = (float)o;
				else if(t.Equals(typeof(double)))
					DoubleVal = (double)o;
				else if(t.Equals(typeof (DateTime)))
					DateVal = (DateTime)o;
				else if(t.Equals(typeof(int)))
					Int32Val = (int)o;
				else if(t.Equals(typeof(System.Int64)))
					Int64Val = (Int64)o;
				else if(t.Equals(typeof(decimal))) 
					DecimalVal = (decimal)o;
				else
					throw(new System.ArgumentException(C1Localizer.GetString("Invalid data type")));
			}
		}

		/// <summary>
		/// A default value that may be returned if a value is not available.
		/// For example, when extending a shorter data stream with a longer
		/// count of minimum points required, the default value will be used
		/// to return data where the operation cannot take place or the value
		/// is undefined.
		/// </summary>
		public double DefaultValue
		{
			get
			{
				return m_default;
			}
			set
			{
				m_default = value;
			}
		}

		/// <summary>
		/// Returns or sets a single double value.
		/// </summary>
		public double DoubleVal
		{
			get 
			{
				return(m_value);
			}
			set
			{
				m_value = value;
			}
		}

		/// <summary>
		/// Returns or sets a double precision array.
		/// </summary>
		public double[] DoubleValArray
		{
			get 
			{
				if (m_minCount > 0 && (m_valueArray == null || m_valueArray.Length < m_minCount))
				{											// Need to add default values
					double[] t = (double[]) System.Array.CreateInstance(typeof(double), m_minCount);
					if (m_valueArray != null && m_valueArray.Length > 0) m_valueArray.CopyTo(t, 0);
					for(int i = (m_valueArray == null ? 0 : m_valueArray.Length); i < m_minCount; i++) t[i] = m_default;
					return(t);
				}
				else return(m_valueArray);
			}
			set
			{
				if(value == null)
				{
					m_valueArray = null;
					return;
				}
				int l = value.Length;
				double[] t = (double[]) System.Array.CreateInstance(typeof(double), l);
				value.CopyTo(t, 0);
				m_valueArray = t;
			}
		}

		/// <summary>
		/// Returns or sets the single Float value of a C1ChartDataConverter. The double
		/// value will be converted to Float (with or without conversion errors being
		/// trapped as an exception).
		/// </summary>
		public float FloatVal
		{
			get 
			{
				return(toFloat(m_value));
			}
			set
			{
				m_value = fromFloat(value);
			}
		}

		internal float toFloat(double d) {return(_toFloat(d, m_checked, m_throw));}

		internal double fromFloat(float f) {return (_fromFloat(f, m_checked, m_throw));}

		/// <summary>
		/// Returns or sets a float array of values. The double values will be converted
		/// to float (with or without conversion errors being trapped as an exception).
		/// </summary>
		public float[] FloatValArray
		{
			get 
			{
				if(m_valueArray == null) return(null);
				int l = m_valueArray.Length;
				int ts = l;
				if (m_minCount > ts) ts = m_minCount;
				float[] t = (float[]) System.Array.CreateInstance(typeof(float), ts);
				int i;
				for(i = 0; i < l; i++) t[i] = toFloat(m_valueArray[i]);
				if (ts > l) 
				{
					for (i = l; i < ts; i++) t[i] = toFloat(m_default);
				}
				return(t);
			}
			set
			{
				if(value == null)
				{
					m_valueArray = null;
					return;
				}
				int l = value.Length;
				double[] t = (double[]) System.Array.CreateInstance(typeof(double), l);
				for(int i = 0; i < l; i++) t[i] = fromFloat(value[i]);
				m_valueArray = t;
			}
		}

		internal int toInt32(double d) {return(_toInt32(d, m_checked, m_throw));}

		internal double fromInt32(int i) {double d = i; return(d);}

		/// <summary>
		/// Returns or sets the double value as a si=ngle Int32 value. The double will be
		/// converted to an Int32 value (with or without conversion errors being trapped
		/// as an exception).
		/// </summary>
		public int Int32Val
		{
			get 
			{
				return(toInt32(m_value));
			}
			set
			{
				m_value = fromInt32(value);
			}
		}

		/// <summary>
		/// Returns or sets the double-precision data stream as an Int32 array. The double values 
		/// will be converted to Int32 (with or without conversion errors being
		/// trapped as an exception).
		/// </summary>
		public int[] Int32ValArray
		{
			get 
			{
				if(m_valueArray == null) return(null);
				int l = m_valueArray.Length;
				int ts = l;
				if (m_minCount > ts) ts = m_minCount;
				int[] t = (int[]) System.Array.CreateInstance(typeof(int), ts);
				int i;
				for(i = 0; i < l; i++) t[i] = toInt32(m_valueArray[i]);
				if (ts > l) 
				{
					for (i = l; i < ts; i++) t[i] = toInt32(m_default);
				}
				return(t);
			}
			set
			{
				if(value == null)
				{
					m_valueArray = null;
					return;
				}
				int l = value.Length;
				double[] t = (double[]) System.Array.CreateInstance(typeof(double), l);
				for(int i = 0; i < l; i++) t[i] = fromInt32(value[i]);
				m_valueArray = t;
			}
		}

		/// <summary>
		/// Returns or sets the double value as a single Int value. The double will be
		/// converted to an Int32 value (with or without conversion errors being trapped
		/// as an exception).
		/// </summary>
		public int IntVal
		{
			get {return(Int32Val);}
			set {Int32Val = value;}
		}

		/// <summary>
		/// Returns or sets the double-precision data stream as an Int array. The double values 
		/// will be converted to Int32 (with or without conversion errors being
		/// trapped as an exception).
		/// </summary>
		public int[] IntValArray
		{
			get {return(Int32ValArray);}
			set {Int32ValArray = value;}
		}

		internal long toInt64(double d) {return(_toInt64(d, m_checked, m_throw));}

		internal double fromInt64(long i) {double d = i; return(d);}
		/// <summary>
		/// Returns or sets the double value as a si=ngle Int64 value. The double will be
		/// converted to an Int64 value (with or without conversion errors being trapped
		/// as an exception).
		/// </summary>
		public Int64 Int64Val
		{
			get 
			{
				return(toInt64(m_value));
			}
			set
			{
				
				m_value = fromInt64(value);
			}
		}

		/// <summary>
		/// Returns or sets the double-precision data stream as an Int64 array. The double values 
		/// will be converted to Int64 (with or without conversion errors being
		/// trapped as an exception).
		/// </summary>
		public Int64[] Int64ValArray
		{
			get 
			{
				if(m_valueArray == null) return(null);
				int l = m_valueArray.Length;
				int ts = l;
				if (m_minCount > l) l = m_minCount;
				Int64[] t = (Int64[]) System.Array.CreateInstance(typeof(System.Int64), l);
				int i;
				for(i = 0; i < ts; i++) t[i] = toInt64(m_valueArray[i]);
				if (l > ts) 
				{
					for( i = ts; i < l; i++) t[i] = toInt64(m_default);
				}
				return(t);
			}
			set
			{
				if(value == null)
				{
					m_valueArray = null;
					return;
				}
				int l = value.Length;
				double[] t = (double[]) System.Array.CreateInstance(typeof(double), l);
				for(int i = 0; i < l; i++) t[i] = fromInt64(value[i]);
				m_valueArray = t;
			}
		}

		internal System.DateTime toDateTime(double d) {return(_toDateTime(d, m_checked, m_throw));}

		internal double fromDateTime(System.DateTime dt) {double d = CFDateTime.ToOADate(dt); return(d);}

		/// <summary>
		/// Returns or sets the double value as a single DateTime value. The double will be
		/// converted to an DateTime value (with or without conversion errors being trapped
		/// as an exception).
		/// </summary>
		public System.DateTime DateVal
		{
			get 
			{
				return(toDateTime(m_value));
			}
			set
			{
				m_value = fromDateTime(value);
			}
		}

		/// <summary>
		/// Returns or sets the double-precision data stream as a DateTime array. The double values 
		/// will be converted to DateTime (with or without conversion errors being
		/// trapped as an exception).
		/// </summary>
		public DateTime[] DateValArray
		{
			get 
			
			{
				if(m_valueArray == null) return(null);
				int l = m_valueArray.Length;
				int ts = l;
				if (m_minCount > ts) ts = m_minCount;
				DateTime[] t = (DateTime[]) System.Array.CreateInstance(typeof(DateTime), ts);
				int i;
				for(i = 0; i < l; i++) t[i] = toDateTime(m_valueArray[i]);
				if (ts > l) 
				{
					for (i = l; i < ts; i++) t[i] = toDateTime(m_default);
				}
				return(t);
			}
			set
			{
				if(value == null)
				{
					m_valueArray = null;
					return;
				}
				int l = value.Length;
				double[] t = (double[]) System.Array.CreateInstance(typeof(double), l);
				for(int i = 0; i < l; i++) t[i] = fromDateTime(value[i]);
				m_valueArray = t;
			}
		}

		internal decimal toDecimal(double d) {return(_toDecimal(d, m_checked, m_throw));}

		internal double fromDecimal(decimal dc){return((double)Decimal.ToDouble(dc));}

		/// <summary>
		/// Returns or sets the double value as a single decimal value. The double will be
		/// converted to an decimal value (with or without conversion errors being trapped
		/// as an exception).
		/// </summary>
		public decimal DecimalVal
		{
			get 
			{
				return(toDecimal(m_value));
			}
			set
			{
				m_value = fromDecimal(value);
			}
		}

		/// <summary>
		/// Returns or sets the double-precision data stream as a decimal array. The double values 
		/// will be converted to decimal (with or without conversion errors being
		/// trapped as an exception).
		/// </summary>
		public decimal[] DecimalValArray
		{
			get 
			{
				if(m_valueArray == null) return(null);
				int l = m_valueArray.Length;
				int ts = l;
				if (m_minCount > ts) ts = m_minCount;
				decimal[] t = (decimal[]) System.Array.CreateInstance(typeof(decimal), ts);
				int i;
				for(i = 0; i < l; i++) t[i] = toDecimal(m_valueArray[i]);
				if (ts > l) 
				{
					for (i = l; i < ts; i++) t[i] = toDecimal(m_default);
				}
				return(t);
			}
			set
			{
				if(value == null)
				{
					m_valueArray = null;
					return;
				}
				int l = value.Length;
				double[] t = (double[]) System.Array.CreateInstance(typeof(double), l);
				for(int i = 0; i < l; i++) t[i] = fromDecimal(value[i]);
				m_valueArray = t;
			}
		}
	}



	/// <summary>
	/// Provides to define styles for symbols and markers
	/// </summary>
	public class ChartSymbolStyle
	{
		private int m_size = 5;
		internal SymbolShapeEnum m_shape;
		/// <summary>
		/// Size of the symbol (diameter or length of the side) in pixels
		/// </summary>
		[DefaultValue(5), XmlAttribute]
		public int Size
		{
			get 
			{
				return (m_size);
			}
			set 
			{
				if (m_size != value)
				{
					if (value < 0) value = 0;
					m_size = value;
					NotifyChanges ();
				}
			}
		}
		internal System.Drawing.Color m_color = System.Drawing.Color.Empty;
		/// <summary>
		/// Color of the Symbol
		/// </summary>
		[XmlAttribute]
		public System.Drawing.Color Color
		{
			get 
			{
				return (m_color);
			}
			set 
			{
				m_colorModified = true;
				if (m_color != value)
				{
					m_color = value;
					NotifyChanges ();
				}
			}
		}
		/// <summary>
		/// Shape of the symbol
		/// </summary>
		[XmlAttribute]
		[System.ComponentModel.DefaultValue(SymbolShapeEnum.None)]
		public SymbolShapeEnum Shape
		{
			get 
			{
				return (m_shape);
			}
			set 
			{
				m_shapeModified = true;
				if (m_shape != value)
				{
					m_shape = value;
					NotifyChanges ();
				}
			}
		}

		internal iNotifyChanges m_notify;
		internal bool m_colorModified;
		internal bool m_shapeModified;

		/// <summary>
		/// Constructor for symbol
		/// </summary>
		public ChartSymbolStyle ()
		{
			
		}
		
		internal ChartSymbolStyle (iNotifyChanges notify)
		{
			m_notify = notify;
		}

		internal void setNotifyChanges (iNotifyChanges notify)
		{
			m_notify = notify;
		}
		internal virtual void NotifyChanges ()
		{
			if (m_notify != null) m_notify.NotifyChanges ();
		}

		/// <summary>
		/// Serializes the object properties to human-readable string
		/// </summary>
		/// <returns></returns>
		public override string ToString ()
		{
			return (m_shape.ToString () + ", " + m_color.ToString () + ", " + m_size.ToString () + " pixel");
		}

	}


	/// <summary>
	/// C1Chart allows you to view data in the form of a chart. The chart will
	/// be composed with different elements that correspond
	/// with the data, and any user-selected options or features. 
	/// </summary>
	/// <example>
	/// This example demonstrates a simple Line chart displayed in the 
	/// designer.
	/// <img src="LineStyleEX.bmp"/>
	/// </example>
	/// <remarks>
	/// C1Chart is a component you can use to create charts from data.
	/// It abstracts from the data various elements such as baseline and
	/// value labels, and allows you to adjust the various elements and their
	/// colors for user visual preference.
	/// </remarks>
	public class C1Chart : C1.Win.C1ChartBase.baseChart
	{

		#region private members

		private System.ComponentModel.Container components;
		private ChartLabels m_labels;
		private ChartGroups m_groups;

		private int m_unique;

		// Generic properties
		private C1.Win.C1Chart.Style l_style;
		private C1.Win.C1Chart.Title l_header;
		private C1.Win.C1Chart.Title l_footer;
		private C1.Win.C1Chart.Area l_area;
		private C1.Win.C1Chart.Legend l_legend;

		private System.Reflection.Assembly m_callingAssembly = System.Reflection.Assembly.GetCallingAssembly();
		/// <summary>
		/// Returns the first calling assembly for this instance. If created in C#,
		/// returns the assembly the code was created from; if created in VB.NET,
		/// returns the Microsoft.VisualBasic assembly.
		/// </summary>
		/// <returns>Returns an instance of the calling assembly as type Assembly.</returns>
		public override System.Reflection.Assembly GetCallingAssembly()
		{
			return m_callingAssembly;
		}
		#endregion

		/// <summary>
		/// Constructor.  The constructor initializes default properties
		/// to the component, provides default data and allows access to the
		/// different graph elements.
		/// </summary>
		public C1Chart()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			initChart2D();
		}

		/// <summary>
		/// Constructor called with an 'info' value which tells C1.Win.C1ChartBase,
		/// in this case, not to generate or initialize.
		/// </summary>
		/// <param name="info"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
		protected C1Chart(string info) : base(info) 
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            initChart2D();
		}

		#region Chart2D methods

		private void initChart2D()
		{
			// for sanity - start with NULL objects for the top-level properties, leaving them
			// to be initialized on demand
			l_style = null;
			l_header = null;
			l_footer = null;
			l_area = null;
			l_legend = null;
			m_groups = new ChartGroups(this);
			m_chartarea = new ChartArea(m_areaStyle, this);
			m_legend = new ChartLegend(m_legendStyle, this);
			m_labels = new ChartLabels(this);
			m_bag = new Chart2DPropBag(this);
		}

		/// <summary>
		/// Resets the chart to its default value, resetting all settings.
		/// </summary>
		public override void Reset()
		{
			StartBatchUpdate();
			base.Reset ();
			initChart2D();
			m_unique = 0;
			EndBatchUpdate();
		}
		#endregion

		internal string getVersion()
		{
			return "";
		}

		internal int unique()
		{
			return (m_unique++);
		}

		#region internal reference types for data structures

		internal ChartArea _chartarea
		{
			get
			{
				return((ChartArea)base.ChartArea);
			}
		}

		internal virtual C1.Win.C1ChartBase.baseStyleContext StyleContext
		{
			get
			{
				return(m_styles);
			}
			set
			{
				m_styles = value;
				m_ctrlStyle.StyleChanged -= new C1.Win.C1ChartBase.baseChartStyleEventHandler(OnStyleChanged);
				m_ctrlStyle.setStyle(m_styles.GetStyle("Control"));
				m_ctrlStyle.StyleChanged += new C1.Win.C1ChartBase.baseChartStyleEventHandler(OnStyleChanged);
				m_chartarea.replaceContext(m_ctrlStyle);
				m_footer.replaceContext(m_ctrlStyle);
				m_header.replaceContext(m_ctrlStyle);
				m_legend.replaceContext(m_ctrlStyle);
				m_labels.replaceContext(m_ctrlStyle);
			}
		}

		#endregion

		/// <summary>
		/// Method to set that data to Chart for the design time ie. called from C1Chart.Site
		/// </summary>
		protected void SetDefaultData ()
		{					
			m_groups._setDefaultData ();
		}
		
		/// <summary>
		/// Renders the Chart's elements in an in-memory GDI+ graphics container.
		/// </summary>
		/// <param name="g">An in-memory GDI+ graphics container to draw the chart into.</param> 
		/// <param name="r">The position at which to draw the chart, usually the client rectangle of the Chart control.</param>
		public override void Draw(Graphics g, System.Drawing.Rectangle r)
		{
			m_groups.clearCache();
			base.Draw(g, r);
			m_labels.DrawLabels(g, r);	// do draw last; cached data is used!
			
		}

		/// <summary>
		/// Returns an element of type ChartRegionEnum based on a certain pixel location on
		/// the user's mouse click.
		/// </summary>
		/// <param name="XCoord">X pixel location based on user's mouse click.</param>
		/// <param name="YCoord">Y pixel location based on user's mouse click.</param>
		/// <returns>Returns an element in the chart's chart region at the given point.</returns>
		public ChartRegionEnum ChartRegionFromCoord(int XCoord, int YCoord){
			int rCode;
			rCode = m_labels.getRegionCode(XCoord, YCoord);
			if(rCode == 0)
				rCode = getRegionFromCoord(XCoord, YCoord);
			// labels don't count, check base
			return((ChartRegionEnum) rCode);
		}

		/// <summary>
		/// Utility method for freeing up resources programatically at runtime.
		/// </summary>
		public void Dispose() 
		{
			if (components != null)
				components.Dispose();
			base.Dispose();

		}

		private void InitializeComponent()
		{
			this.Size = new System.Drawing.Size(248, 128);
					}

		/// <summary>
		/// Returns or sets the repaint status of the object.  Whenever the object changes (including the addition of labels), it will re-paint if the
		/// Repaint value is True.  Set to False in scenarios where chart elements may change many times and only
		/// require one repaint at the end of the process.
		/// </summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden), System.ComponentModel.DefaultValue(true)]
		public bool Repaint
		{
			get
			{
				return(m_allowInvalidate);
			}
			set
			{
				m_allowInvalidate = value;
				if (value) this.Invalidate();
			}
		}

		#region Generic Properties
		/// <summary>
		/// A Style object allows the user to modify settings related to the
		/// fonts, text colors, and cell styles of a chart. Font and Color setting test are
		/// regulated by the StyleBackground and StyleForeground properties, which control
		/// the Background and Foreground of a chart control respectively. The different Style objects may be
		/// overridden at the control level and returned to their parent settings
		/// via the chart's ClearStyle method (see also Chart.StyleBackground, Chart.StyleforeGround).
		/// </summary>
		/// <seealso cref="C1.Win.C1Chart.Style"/>
		public C1.Win.C1Chart.Style Style
		{
			get
			{
				if(l_style == null) l_style = C1.Win.C1Chart.Style.newStyleFromBaseStyle(m_ctrlStyle);
				return(l_style);
			}
		}
		/// <summary>
		/// Tells whether the Style style specialized or inherited
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeStyle()
		{
			return(m_ctrlStyle.isSpecialized());
		}

		/// <summary>
		/// Clears the Chart's Style style, bringing back the settings from the Style
		/// in the chart's parent form's DefaultStyleSet collection. You can set Styles BackgroundStyle and
		/// ForegroundStyle to alter the colors of the area Style (see also Chart.StyleBackground, Chart.StyleForeground).
		/// </summary>
		public void ResetStyle()
		{
			m_ctrlStyle.clearSpecialization();
		}

		/// <summary>
		/// A Title object is used to hold text within a chart, for the Chart Header and Title items.
		/// </summary>
		/// <seealso cref="C1.Win.C1Chart.Title"/>
		/// <remarks>
		/// This class is used to represent both an Chart Area and Heading. For each title
		/// element, you can alter the text, use Style to change the font, and adjust the Location,
		/// Alignment, and Offset fields.
		/// </remarks>
		public C1.Win.C1Chart.Title Header
		{
			get
			{
				if(l_header == null) l_header = C1.Win.C1Chart.Title.newTitleFromBaseTitle(base.Header);
				return(l_header);
			}
		}

		/// <summary>
		/// A Title object is used to hold text within a chart, for the Chart Header and Title items.
		/// </summary>
		/// <seealso cref="C1.Win.C1Chart.Title"/>
		/// <remarks>
		/// This class is used to represent both an Chart Area and Heading. For each title
		/// element, you can alter the text, use Style to change the font, and adjust the Location,
		/// Alignment, and Offset fields.
		/// </remarks>
		public C1.Win.C1Chart.Title Footer
		{
			get
			{
				if(l_footer == null) l_footer = C1.Win.C1Chart.Title.newTitleFromBaseTitle(base.Footer);
				return(l_footer);
			}
		}

		/// <summary>
		/// A Area object is used to represent the drawing area of a chart,
		/// letting you set color, and border decorations for the area.
		/// </summary>
		/// <seealso cref="C1.Win.C1Chart.Area"/>
		public C1.Win.C1Chart.Area ChartArea
		{
			get
			{
				if(l_area == null) l_area = C1.Win.C1Chart.Area.newAreaFromChartArea((ChartArea)base.ChartArea);
				return(l_area);
			}
		}
		public ChartLabels ChartLabels { get { return(m_labels); } }

		public ChartGroups ChartGroups {get {return(m_groups);}}

		#endregion

		#region Legend

		/// <summary>
		/// Legend - the chart object that displays the Legend headers for each
		/// group.
		/// </summary>
		public C1.Win.C1Chart.Legend Legend
		{
			get
			{
				if(l_legend == null) l_legend = C1.Win.C1Chart.Legend.newLegendFromChartLegend((ChartLegend)base.Legend);
				return(l_legend);
			}
		}


		#endregion

		#region File support

		/// <summary>
		/// Saves the control's settings to a file in XML format.
		/// </summary>
		/// <param name="Filename">A filename as a string.</param>
		public void SaveChartToFile(string Filename)
		{
			m_bag.SaveToFile(Filename);
		}

		/// <summary>
		/// Reads the control's settings from an XML-formatted file.
		/// </summary>
		/// <param name="Filename">A filename as a string.</param>
		public void LoadChartFromFile(string Filename)
		{
			StartBatchUpdate();
			try 
			{
				m_bag.LoadFromFile(Filename);
				
			}
			finally 
			{
				EndBatchUpdate();
			}
		}
		#endregion

		#region String serialization for binary persistance mechanisms
		/// <summary>
		/// Saves the control's settings to an XML-formatted string for use
		/// with persistance mechanisms other than the built-in serialization engine.
		/// </summary>
		/// <returns></returns>
		public override string SaveChartToString()
		{
			return(m_bag.Save());
		}

		/// <summary>
		/// Saves the control's settings to an XML-formatted string for use
		/// with persistance mechanisms other than the built-in serialization engine.
		/// </summary>
		/// <param name="formatting">Set to <b>false</b> to remove any carriage returns
		/// and line feeds from the output string. Useful for saving the data for use
		/// with the HTML client.</param>
		/// <returns></returns>
		public string SaveChartToString(bool formatting)
		{
			return(m_bag.Save(formatting));
		}

		/// <summary>
		/// Loads or deserializes the control's settings from an XML-formatted string.
		/// </summary>
		/// <param name="str"></param>
		public override void LoadChartFromString(string str)
		{
			StartBatchUpdate();
			try 
			{
				m_bag.Load(str, true);
			}
			finally 
			{
				EndBatchUpdate();
			}
		}
		internal void LoadChartGroups(string str)
		{
			StartBatchUpdate();
			Chart2DPropBag myps = m_bag as Chart2DPropBag;
			if (myps != null) myps.LoadChartGroups (str);
			EndBatchUpdate ();
		}

		#endregion


		/// <summary>
		/// Returns a string containing the file version embedded within the
		/// currently executing assembly.
		/// </summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public string AssemblyFileVersionString
		{
			get
			{
				return(getAssemblyFileVersionString());
			}
		}

		/// <summary>
		/// Returns a string containing the product version embedded within the
		/// currently executing assembly.
		/// </summary>
		[C1.Win.C1ChartBase.DesignerSerializationVisibility(C1.Win.C1ChartBase.DesignerSerializationVisibility.Hidden)]
		public string AssemblyVersionString
		{
			get
			{
				return(getAssemblyVersionString());
			}
		}

		#region "Tabledesigner"


		/// <summary>
		/// (Internal) Event that is raised when the text property is changed.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public new event System.EventHandler TextChanged;
		
		/// <summary>
		/// (Internal) Gets or sets the current text property, which is used to store the chart data.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        new public string Text
		{
			get
			{
				return(base.Text);
			}
			set
			{
				base.Text = value;
			}
		}
		#endregion

	}
}

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Provides a type converter to convert C1 Chart objects.
	/// </summary>
	public class c1ChartTypeConverter : TypeConverter 
	{
		/// <summary>
		/// A method that performs the TypeConverter.CanConvertFrom method
		/// </summary>
		/// <remarks>
		/// Determines if a conversion is possible.
		/// </remarks>
		/// <param name="sourceType">
		/// <para>
		/// A Type value indicating the type of the source value.
		/// </para>
		/// </param>
		/// <returns>
		/// A Boolean value indicating whether or not the conversion
		/// is possible.
		/// </returns>
		public bool CanConvertFrom(Type sourceType) 
		{
			return false;
		}

		/// <summary>
		/// A method that performs the TypeConverter.CanConvertTo method
		/// </summary>
		/// <remarks>
		/// <para>
		/// Determines if a conversion is possible.
		/// </para>
		/// </remarks>
		/// <param name="type">
		/// A value of Type indicating the type of the source value.
		/// </param>
		/// <returns>
		/// <para>
		/// A Boolean value indicating whether or not the conversion
		/// is possible.
		/// </para>
		/// </returns>
		public bool CanConvertTo(Type type) 
		{
			return false;
		}
	}
}

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// This attribute specifies a C1 Chart
	/// control for serialization.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This attribute can be applied to
	/// an instance of a C1 Chart control
	/// object to specify that it must be
	/// saved to the PropertyBag.
	/// </para>
	/// </remarks>
	/// <example>
	/// <code>
	/// [PropBag]
	/// bool FloatingStyle;
	/// </code>
	/// </example>
	internal class PropBagAttribute : System.Attribute 
	{
		public PropBagAttribute()
		{
		}
	}
}
namespace C1.Util.Localization {
	/// <summary>
	/// Provides localized strings for descriptions, categories and messages.
	/// </summary>
	internal class C1Localizer
	{
		static private System.Collections.Hashtable _htDesc;
		static private System.Collections.Hashtable _htCat;
		static private System.Collections.Hashtable _htGetStr;
		static private System.Collections.Hashtable _htForms;		
		static internal System.Globalization.CultureInfo CurrentUICulture;

		static C1Localizer() 
		{
			CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;
		}

		/// <summary>
		/// This internal method returns the string for the requested key.
		/// </summary>
		/// <param name="key">The requested key</param>
		/// <returns>A localized string for the requested key as type string </returns>
		static internal string GetStringDescription(string key) 
		{
			if (_htDesc == null) InitTables();
			if (_htDesc != null)
				if (_htDesc.Contains(key))
					return (string)_htDesc[key];
			return null;
		}

		/// <summary>
		/// This internal method returns the string for the requested key.
		/// </summary>
		/// <param name="key">The requested key</param>
		/// <returns>A localized string for the requested key as type string </returns>
		static internal string GetStringCategory(string key) 
		{
			if (_htCat == null) 
				InitTables();
			if (_htCat != null)
				if (_htCat.Contains(key))
					return (string)_htCat[key];
			return null;
		}

		/// <summary>
		/// This internal method returns the string for the requested key.
		/// </summary>
		/// <param name="key">The requested key</param>
		/// <returns>A localized string for the requested key as type string </returns>
		static internal string GetString(string key) 
		{
			if (_htGetStr == null) 
				InitTables();
			if (_htGetStr != null)
				if (_htGetStr.Contains(key))
					return (string)_htGetStr[key];
			return key; // this is the default behavior. Return in invariant language
		}

		static private void InitTables() 
		{
			_htDesc = new System.Collections.Hashtable();
			_htCat = new System.Collections.Hashtable();
			_htGetStr = new System.Collections.Hashtable();
			_htForms = new System.Collections.Hashtable();		
			string strCulture = CurrentUICulture.Name;
            StringTables.InitTables(_htDesc, _htCat, _htGetStr, _htForms, strCulture);
		}
	}
}
