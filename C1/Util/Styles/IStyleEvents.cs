using System.Drawing.Drawing2D;
using C1.Win.C1Chart;

namespace C1.Util.Styles {
    /// <summary>
    /// Style-based event handler.
    /// </summary>
    public delegate void StyleEventHandler(object sender, StyleEventArgs e);
}
