using System;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// One array of a data series (X, Y, Y1, Y2, Y3), or its points (PointData: X and Y as
	/// PointF). Values are read back in the type last written. It works before the series is
	/// added to a chart.
	/// </summary>
	public class ChartDataArray
	{
		private ChartDataSeries m_series;
		private ChartPointData._arrayIndexEnum m_index;

		internal ChartDataArray(ChartDataSeries series, ChartPointData._arrayIndexEnum index)
		{
			m_series = series;
			m_index = index;
		}

		private ChartPointData _data {get{return m_series.m_cpdata;}}
		private bool isPointData {get{return m_index == ChartPointData._arrayIndexEnum.PointData;}}
		private int arrayIndex {get{return (int)m_index - 1;}}

		/// <summary>Number of values (points for PointData).</summary>
		public int Length
		{
			get{return isPointData ? _data.Count : _data.getArray(arrayIndex).Length;}
		}

		/// <summary>The type of the values.</summary>
		public Type DataType
		{
			get{return isPointData ? typeof(PointF) : _data.m_dataTypes[arrayIndex];}
		}

		/// <summary>The hole value of the series' data (NaN before the series is in a chart).</summary>
		public object Hole
		{
			get{return m_series.m_dataParent == null ? double.NaN : m_series.m_dataParent.Hole;}
			set{if (m_series.m_dataParent != null) m_series.m_dataParent.Hole = toDouble(value);}
		}

		private static double toDouble(object o)
		{
			if (o is DateTime)
				return C1.Win.C1ChartBase.CFDateTime.ToOADate((DateTime)o);
			return Convert.ToDouble(o);
		}

		private object fromDouble(double d, Type t)
		{
			if (t == typeof(double))
				return d;
			return new C1ChartDataConverter(d).toObject(t);
		}

		private static void setAt(ref double[] a, int index, double val)
		{
			if (index >= a.Length)
			{
				double[] b = new double[index + 1];
				a.CopyTo(b, 0);
				for (int i = a.Length; i < index; i++)
					b[i] = double.NaN;
				a = b;
			}
			a[index] = val;
		}

		/// <summary>A value (a PointF for PointData).</summary>
		public object this[int index]
		{
			get
			{
				if (isPointData)
				{
					double[] v = (double[])_data[index];
					return new PointF((float)v[0], (float)v[1]);
				}
				double[] a = _data.getArray(arrayIndex);
				if (index < 0 || index >= a.Length)
					throw new IndexOutOfRangeException();
				return fromDouble(a[index], _data.m_dataTypes[arrayIndex]);
			}
			set
			{
				if (index < 0)
					throw new IndexOutOfRangeException();
				if (isPointData)
				{
					float x, y;
					getPointF(value, out x, out y);
					double[] ax = _data.X, ay = _data.Y;
					setAt(ref ax, index, x);
					setAt(ref ay, index, y);
					_data.m_xData = ax;
					_data.m_yData = ay;
					_data.m_dataTypes[0] = typeof(float);
					_data.m_dataTypes[1] = typeof(float);
				}
				else
				{
					double[] a = _data.getArray(arrayIndex);
					setAt(ref a, index, toDouble(value));
					_data.setArray(arrayIndex, a);
					_data.m_dataTypes[arrayIndex] = value.GetType();
				}
				m_series.NotifyChanges();
			}
		}

		private static void getPointF(object o, out float x, out float y)
		{
			if (o is PointF)
			{
				x = ((PointF)o).X;
				y = ((PointF)o).Y;
			}
			else if (o is System.Drawing.PointF)
			{
				x = ((System.Drawing.PointF)o).X;
				y = ((System.Drawing.PointF)o).Y;
			}
			else
				throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("PointF required"));
		}

		/// <summary>
		/// Replaces the values with an array (numbers or DateTime; PointF for PointData, either
		/// the chart's or System.Drawing's).
		/// </summary>
		public void CopyDataIn(object data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			if (isPointData)
			{
				Array pa = data as Array;
				if (pa == null)
					throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("PointF array required"));
				double[] ax = new double[pa.Length], ay = new double[pa.Length];
				for (int i = 0; i < pa.Length; i++)
				{
					float x, y;
					getPointF(pa.GetValue(i), out x, out y);
					ax[i] = x;
					ay[i] = y;
				}
				_data.m_xData = ax;
				_data.m_yData = ay;
				_data.m_dataTypes[0] = typeof(float);
				_data.m_dataTypes[1] = typeof(float);
			}
			else
			{
				if (!(data is Array))
					throw new ArgumentException(C1.Util.Localization.C1Localizer.GetString("An array is required"));
				double[] a;
				if (((Array)data).Length == 0)
					a = new double[0];
				else
				{
					a = new C1ChartDataConverter(data).DoubleValArray;
				}
				_data.setArray(arrayIndex, a);
				_data.m_dataTypes[arrayIndex] = data.GetType().GetElementType();
			}
			m_series.NotifyChanges();
		}

		/// <summary>
		/// The values as an array of the given type (an array type or its element type).
		/// For PointData: PointF[] (the chart's, or System.Drawing's when asked for).
		/// </summary>
		public object CopyDataOut(Type type)
		{
			Type et = type.IsArray ? type.GetElementType() : type;
			if (isPointData)
			{
				PointD[] pts = CopyDataOutPD();
				if (et == typeof(System.Drawing.PointF))
				{
					System.Drawing.PointF[] res = new System.Drawing.PointF[pts.Length];
					for (int i = 0; i < pts.Length; i++)
						res[i] = new System.Drawing.PointF((float)pts[i].X, (float)pts[i].Y);
					return res;
				}
				PointF[] resf = new PointF[pts.Length];
				for (int i = 0; i < pts.Length; i++)
					resf[i] = pts[i].ToPointF();
				return resf;
			}
			double[] a = _data.getArray(arrayIndex);
			if (a.Length == 0)
				return Array.CreateInstance(et, 0);
			return new C1ChartDataConverter(a).toObject(et);
		}

		/// <summary>The values in the type they were last given.</summary>
		public object CopyDataOut()
		{
			return CopyDataOut(DataType);
		}

		internal PointD[] CopyDataOutPD()
		{
			return _data.getPoints();
		}

		internal PointD[] CopyDataOutPDXSorted()
		{
			return _data.getXSortedPoints();
		}

		/// <summary>A value as a double.</summary>
		public double GetElementAsDouble(int index)
		{
			if (isPointData)
				return ((double[])_data[index])[1];
			return _data.getArray(arrayIndex)[index];
		}

		/// <summary>True if the value is the hole value (or not a number).</summary>
		public bool IsHole(object value)
		{
			if (value == null)
				return true;
			double d;
			if (value is PointF)
				d = ((PointF)value).Y;
			else if (value is System.Drawing.PointF)
				d = ((System.Drawing.PointF)value).Y;
			else
				d = toDouble(value);
			object hole = Hole;
			return double.IsNaN(d) || double.IsInfinity(d) || (hole is double && d == (double)hole);
		}
	}
}
