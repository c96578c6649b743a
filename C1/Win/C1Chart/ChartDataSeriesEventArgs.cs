using System;

namespace C1.Win.C1Chart
{
	#region entities

	/// <summary>
	/// Provides data for chart data series events.
	/// </summary>
	public class ChartDataSeriesEventArgs : System.EventArgs
	{
	}
	#endregion
}
