namespace VideoOS.UI.Common.WPF.Timeline
{
    /// <summary>
    /// Defines the selection marker mode
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>
        /// Show and select from and to markers
        /// </summary>
        FromTo,

        /// <summary>
        /// Show from, center and to markers
        /// </summary>
        FromCenterTo
    }
}
