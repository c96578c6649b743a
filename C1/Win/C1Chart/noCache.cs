/*
 * Provides an iPlotCache that holds no computed screen geometry. Coordinate conversions and
 * position lookups return the nopoint or nopointd sentinels, nearest-point search reports failure,
 * and no 3D polygons exist, so subclasses give real answers by overriding the virtual members.
 * getChartDataPoint reads values straight from the group's series list and filters out bad
 * indices, undisplayed series and holes. getRectFromDataIndex builds a symbol-sized square around
 * whatever getChartDataPointPosition returns, so overriding that method also yields hit
 * rectangles. Stacked points collect in a list created on first use.
 */
using System;

namespace C1.Win.C1Chart
{
	internal abstract class noCache: iPlotCache
	{
		#region fields
		/// <summary>
		/// Null until the first addStackedPoint call; isStacked tests exactly this.
		/// </summary>
		protected stPoints m_stacks; // 3D
		internal ChartGroup m_group;
		internal ChartPlot m_plotarea;
		#endregion

		#region constructors
		internal noCache(ChartPlot plotarea, ChartGroup group)
		{
			m_plotarea = plotarea;
			m_group = group;
		}
		#endregion

		#region helper public properties
		/// <summary>
		/// Resolved through m_group on every access, so it follows whatever ChartData the group
		/// holds at that moment.
		/// </summary>
		internal ChartData _data { get { return m_group.ChartData; } }
		internal ChartDataSeriesCollection _seriesList { get { return _data.SeriesList; } }
		#endregion

		#region helper methods
		internal ChartDataSeries getChartSeries(int seriesIndex)
		{
			return _seriesList[seriesIndex];
		}
		internal bool isPoint(System.Drawing.Point p)
		{
			return PointD.isPoint(p);
		}
		internal bool isPoint(PointD pd)
		{
			return PointD.isPoint(pd);
		}
		internal System.Drawing.Point nopoint
		{
			get{return PointD.nopoint;}
		}
		internal PointD nopointd
		{
			get{return PointD.nopointd;}
		}

		internal int intDiv(int num, int dvr)
		{
			return C1.Win.C1ChartBase.baseChartUtils.IntDiv(num, dvr);
		}
		internal int asInt(float fval) 
		{
			return C1.Win.C1ChartBase.baseChartUtils.AsInt(fval);
		}
		internal int asInt(double fval) 
		{
			return C1.Win.C1ChartBase.baseChartUtils.AsInt(fval);
		}
		internal int half(int num)
		{
			return C1.Win.C1ChartBase.baseChartUtils.Half(num);
		}
		internal C1.Win.C1Chart.PointF asPointF(System.Drawing.Point p)
		{
			return new C1.Win.C1Chart.PointF(p.X, p.Y);
		}
		internal bool isDisplayedSeries(ChartDataSeries s)
		{
			// Only Show and ExcludeHoles count as displayed; any other Display value makes
			// getChartDataPoint return nopointd.
			return s.Display == SeriesDisplayEnum.Show ||
				s.Display == SeriesDisplayEnum.ExcludeHoles;
		}

		protected virtual bool isStacked
		{
			get{return m_stacks != null;}
		}

		public void addStackedPoint(int series, PointD pd)
		{
			if (m_stacks == null)
				m_stacks = new stPoints();
			m_stacks.Add(new stackedPoint(series, pd));
		}

		#endregion

		#region iPlotCache methods

		public virtual PointD getChartDataPoint(int seriesIndex, int pointIndex)
		{
			PointD pd = nopointd;
			// The series index is checked before the collection is indexed, so an out-of-range
			// index yields nopointd instead of reaching the indexer.
			if (seriesIndex < 0 || seriesIndex >= _seriesList.Count)
				return pd;
			ChartDataSeries s = getChartSeries(seriesIndex);
			if (isDisplayedSeries(s) && pointIndex >= 0 && pointIndex < s.PointData.Length)
			{
				// The first two entries of the extended point data are taken as X and Y; a hole in
				// either coordinate turns the whole point into nopointd.
				double[] dbl = s.getExtendedPointData(pointIndex);
				pd = new PointD(dbl[0], dbl[1]);
				if (s.IsHole(pd.X) || s.IsHole(pd.Y))
					pd = nopointd;
			}
			return pd;
		}
		public virtual System.Drawing.Point getCoordFromDataCoord(double x, double y)
		{
			return nopoint;
		}
		public virtual PointD getDataCoordFromCoord(int x, int y)
		{
			return nopointd;
		}
		public virtual System.Drawing.Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			return nopoint;
		}
		public virtual PointD getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			return nopointd;
		}

		public virtual PointD getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			return nopointd;
		}

		public virtual bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, out int seriesIndex, out int pointIndex, out int distance)
		{
			// All three outputs are set to -1 and false is returned, meaning no point was found.
			seriesIndex = pointIndex = distance = -1;
			return false;
		}
		public virtual System.Drawing.Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			System.Drawing.Rectangle rect = System.Drawing.Rectangle.Empty;
			System.Drawing.Point pt = getChartDataPointPosition(seriesIndex, pointIndex);
			if(isPoint(pt))
			{
				int size = m_group.ChartData.SeriesList[seriesIndex].SymbolStyle.Size;
				// The box is centred with integer halving: size 7 at (100, 50) gives X 97, Y 47,
				// width and height 7.
				rect =  new System.Drawing.Rectangle(pt.X- size/2, pt.Y-size/2, size, size);
			}
			return rect;
		}
		#endregion

		public class stackedPoint
		{
			public int s;
			public double X;
			public double Y;
			
			private void _init(int series, double xval, double yval)
			{
				s = series;
				X = xval;
				Y = yval;
			}
			public stackedPoint(){}
			public stackedPoint(int series, double xval, double yval)
			{
				_init(series, xval, yval);
			}
			public stackedPoint(int series, C1.Win.C1Chart.PointF pf)
			{
				_init(series, pf.X, pf.Y);
			}
			public stackedPoint(int series, PointD pf)
			{
				_init(series, pf.X, pf.Y);
			}
		}

		public class stPoints: System.Collections.ArrayList
		{
			/// <summary>
			/// Hides ArrayList's indexer with a read-only typed one that casts each entry, so every
			/// entry must be a stackedPoint, which is what addStackedPoint adds.
			/// </summary>
			public new stackedPoint this[int index]{get{return (stackedPoint)base[index];}}
		}

		public static PointD getUnitOffsets(double xFrom, double yFrom, double xTo, double yTo)
		{
			// Divides the difference vector by its length: from (0, 0) to (3, 4) the length is 5
			// and the result is (0.6, 0.8). Coincident points give length 0 and NaN components.
			PointD p = new PointD(xTo - xFrom, yTo - yFrom);
			double mag = System.Math.Sqrt(p.X * p.X + p.Y * p.Y);
			p.X /= mag;
			p.Y /= mag;
			return p;
		}

		public virtual PointD getChartDataPointPositionD(int seriesIndex, int pointIndex)
		{
			return new PointD(getChartDataPointPosition(seriesIndex, pointIndex));
		}
		
		public double minDistanceToSegment(double x1, double y1, double x2, double y2, double xp, double yp)
		{
			return C1.Win.C1ChartBase.baseChartUtils.MinDistanceToSegment(x1, y1, x2, y2, xp, yp);
		}

		/// <summary>
		/// No 3D polygons are reported here: the count is 0, the index is empty and the polygon
		/// array is null.
		/// </summary>
		public virtual int get3DPolyCount()
		{
			return 0;
		}
		public virtual System.Drawing.Point get3DPolyDataIndex(int i)
		{
			return System.Drawing.Point.Empty;
		}
		public virtual PointF[] get3DPoly(int i)
		{
			return null;
		}
	}
}
