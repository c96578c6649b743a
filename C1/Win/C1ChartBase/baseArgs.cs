namespace C1.Win.C1ChartBase
{
	#region Event handlers
	/// <summary>
    /// Handler for events related to a chart rect.
	/// </summary>
    public delegate void baseChartRectEventHandler(object sender, baseChartRectEventArgs e);

	/// <summary>
    /// Handler for events related to a style.
	/// </summary>
    public delegate void baseChartStyleEventHandler(object sender, baseChartStyleEventArgs e);

	/// <summary>
    /// Handler for notifications while a long operation is in progress.
	/// </summary>
    public delegate void LongOpInProgressHandler(object sender, LongOpInProgressArgs e);
	#endregion
}
