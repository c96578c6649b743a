using System.Drawing;

namespace C1.Win.C1ChartBase
{
	#region Chart Rect Interface
	/// <summary>
	/// Interface to support common functionality amongst several types of chart rects.
	/// </summary>
	public interface iChartRect
	{
		/// <summary>
        /// Location of the rect.
		/// </summary>
		Point Location{get;set;}
		/// <summary>
        /// Size of the rect.
		/// </summary>
		Size Size{get;set;}
		/// <summary>
        /// A string to describe the rect.
		/// </summary>
		string Text{get;set;}
		/// <summary>
		/// True if this Rect is active (visible).
		/// </summary>
		bool Visible{get;set;}
		/// <summary>
        /// Notes that the rect needs to be redrawn.
		/// </summary>
		void Invalidate();
		/// <summary>
        /// Notes that an area within the rect needs to be redrawn.
		/// </summary>
        /// <param name="r">Area to redraw.</param>
		void Invalidate(System.Drawing.Rectangle r);
		/// <summary>
        /// Draws the rect.
		/// </summary>
		void Draw(Graphics g, Rectangle r);
	}
	#endregion

	#region IChartSeriesInfo
    /// <summary>
    /// Specifies a common interface for display and creation of series information.
    /// </summary>
	public interface IChartSeriesInfo
	{
        /// <summary>
        /// Count of series that known to be in the current dataset.
        /// </summary>
		int Count{get;}

        /// <summary>
        /// Get the Labels for a legend or others of the current series table.
        /// </summary>
        /// <returns>Labels</returns>
		string[] GetLabels();

        /// <summary>
        /// Get the Labels for a legend or others of the current series table.
        /// </summary>
        /// <returns>Labels that are unique (if they were or not to start with).</returns>
        string[] GetLabelsUnique();
        void SetSeriesRect(int series, Rectangle rect);

    }
	#endregion

	#region IOnLongOpInProgressProvider
    /// <summary>
    /// Provides notification while a long operation is in progress.
    /// </summary>
    public interface IOnLongOpInProgressProvider
    {
        /// <summary>
        /// Called while a long operation is in progress; allows it to be cancelled.
        /// </summary>
        void OnLongOpInProgress(out bool cancel);

        /// <summary>
        /// Called while a long operation is in progress.
        /// </summary>
        void OnLongOpInProgress();
    }
	#endregion
}
