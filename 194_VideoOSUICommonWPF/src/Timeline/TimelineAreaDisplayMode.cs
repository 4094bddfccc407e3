namespace VideoOS.UI.Common.WPF.Timeline
{
    /// <summary>
    /// Specifies the timeline area display mode
    /// </summary>
    public enum TimelineAreaDisplayMode
    {
        /// <summary>
        /// Full size
        /// </summary>
        Normal,

        /// <summary>
        /// Narrow size of left and right panels
        /// </summary>
        Narrow
    }
}
