namespace C1.Win
{
    /// <summary>
    /// Provides support information for a control.
    /// </summary>
    internal interface IC1CompactSupportInfo
    {
        /// <summary>
        /// Gets or sets the support information.
        /// </summary>
        string SupportInfo { get; set; }
    }
}
