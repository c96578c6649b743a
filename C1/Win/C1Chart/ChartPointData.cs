using System;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// The values of one data series: the X, Y, Y1, Y2 and Y3 arrays, held as doubles
	/// (DateTime as OLE date), with the type each array was last given (m_dataTypes, in the order
	/// X, Y, Y1, Y2, Y3), so values read back in that type.
	/// </summary>
	internal class ChartPointData
	{
		internal enum _arrayIndexEnum
		{
			PointData,
			X,
			Y,
			Y1,
			Y2,
			Y3
		}

		private ChartDataSeries m_series;
		internal double[] m_xData = new double[0];
		internal double[] m_yData = new double[0];
		internal double[] m_y1Data = new double[0];
		internal double[] m_y2Data = new double[0];
		internal double[] m_y3Data = new double[0];
		internal Type[] m_dataTypes = new Type[] {typeof(double), typeof(double), typeof(double), typeof(double), typeof(double)};

		internal ChartPointData(ChartDataSeries series)
		{
			m_series = series;
		}

		private static double[] notNull(double[] a)
		{
			return a == null ? new double[0] : a;
		}

		internal double[] X {get{return notNull(m_xData);}}
		internal double[] Y {get{return notNull(m_yData);}}
		internal double[] Y1 {get{return notNull(m_y1Data);}}
		internal double[] Y2 {get{return notNull(m_y2Data);}}
		internal double[] Y3 {get{return notNull(m_y3Data);}}

		/// <summary>The array of X..Y3 (index 0..4).</summary>
		internal double[] getArray(int i)
		{
			switch (i)
			{
				case 0: return X;
				case 1: return Y;
				case 2: return Y1;
				case 3: return Y2;
				default: return Y3;
			}
		}

		internal void setArray(int i, double[] a)
		{
			switch (i)
			{
				case 0: m_xData = a; break;
				case 1: m_yData = a; break;
				case 2: m_y1Data = a; break;
				case 3: m_y2Data = a; break;
				default: m_y3Data = a; break;
			}
		}

		/// <summary>Number of points: the longer of the X and Y arrays.</summary>
		internal int Count
		{
			get{return Math.Max(X.Length, Y.Length);}
		}

		/// <summary>The values X, Y, Y1, Y2, Y3 of a point (NaN where an array is shorter).</summary>
		internal object this[int index]
		{
			get
			{
				double[] res = new double[5];
				for (int i = 0; i < 5; i++)
				{
					double[] a = getArray(i);
					res[i] = index < a.Length ? a[index] : double.NaN;
				}
				return res;
			}
		}

		/// <summary>How many Y arrays the chart type uses, for the series minimum and maximum.</summary>
		internal int _seriesCountMinMax
		{
			get
			{
				ChartGroup grp = m_series._group;
				if (grp == null)
					return 1;
				switch (grp.ChartType)
				{
					case Chart2DTypeEnum.HiLo: return 2;
					case Chart2DTypeEnum.HiLoOpenClose:
					case Chart2DTypeEnum.Candle: return 4;
				}
				return 1;
			}
		}

		private static bool isHole(double d, object hole)
		{
			if (double.IsNaN(d) || double.IsInfinity(d))
				return true;
			return hole is double && d == (double)hole;
		}

		internal double _maxVal(double[] a, object hole)
		{
			double max = double.NaN;
			foreach (double d in notNull(a))
				if (!isHole(d, hole) && (double.IsNaN(max) || d > max))
					max = d;
			return max;
		}

		internal double _minVal(double[] a, object hole)
		{
			double min = double.NaN;
			foreach (double d in notNull(a))
				if (!isHole(d, hole) && (double.IsNaN(min) || d < min))
					min = d;
			return min;
		}

		/// <summary>All values: [array (X..Y3), point].</summary>
		internal double[,] getDoubleData()
		{
			int n = Count;
			double[,] res = new double[5, n];
			for (int i = 0; i < 5; i++)
			{
				double[] a = getArray(i);
				for (int j = 0; j < n; j++)
					res[i, j] = j < a.Length ? a[j] : double.NaN;
			}
			return res;
		}

		/// <summary>The (X, Y) points, NaN where an array is shorter.</summary>
		internal PointD[] getPoints()
		{
			int n = Count;
			double[] x = X, y = Y;
			PointD[] res = new PointD[n];
			for (int i = 0; i < n; i++)
				res[i] = new PointD(i < x.Length ? x[i] : double.NaN, i < y.Length ? y[i] : double.NaN);
			return res;
		}

		internal PointD[] getXSortedPoints()
		{
			PointD[] pts = getPoints();
			double[] keys = new double[pts.Length];
			for (int i = 0; i < pts.Length; i++)
				keys[i] = pts[i].X;
			Array.Sort(keys, pts);
			return pts;
		}
	}
}
