using System.Drawing.Drawing2D;

namespace C1.Win.C1Chart
{
	#region iNotifyChanges
    /// <summary>
    /// Interface to support centralizing common code between Baseformats and C1Axis ticklabels.
    /// </summary>
	public interface iNotifyChanges
	{
        /// <summary>
        /// Typically called when the ticklabel settings change and are made valid again in the
        /// owning axis/baseformat.
        /// </summary>
		void NotifyChanges();
	}
	#endregion
}
