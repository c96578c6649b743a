using System;
using C1.Win.C1Chart;

namespace C1.Win.C1Chart
{
	#region iPlotCache
    /// <summary>
    /// Interface used internally for speed optimizations.
    /// </summary>
    internal interface iPlotCache
	{
        /// <summary>
        /// Gets the data value of a point in a series.
        /// </summary>
        /// <param name="seriesIndex">Index of the series.</param>
        /// <param name="pointIndex">Index of the point in the series.</param>
        /// <returns>PointD holding the data value.</returns>
		PointD getChartDataPoint(int seriesIndex, int pointIndex);
		
		System.Drawing.Point getCoordFromDataCoord(double x, double y);
		PointD getDataCoordFromCoord(int x, int y);
		System.Drawing.Point getChartDataPointPosition(int seriesIndex, int pointIndex);
		PointD getUnitRadialOffsets(int series, int pointIndex);
		PointD getUnitOrthogonalOffsets(int series, int pointIndex);
		bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, out int seriesIndex, out int pointIndex, out int distance);
		System.Drawing.Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex);

		int get3DPolyCount();
		System.Drawing.Point get3DPolyDataIndex(int i);
		PointF[] get3DPoly(int i);
    }
	#endregion
}
