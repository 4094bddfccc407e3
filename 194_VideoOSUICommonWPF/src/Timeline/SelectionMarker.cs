namespace VideoOS.UI.Common.WPF.Timeline
{
    /// <summary>
    /// Specifies the type of selection marker
    /// </summary>
    public enum SelectionMarker
    {
        /// <summary>
        /// No marker
        /// </summary>
        None,

        /// <summary>
        /// Selection mode FromTo, from marker
        /// </summary>
        From,

        /// <summary>
        /// Selection mode FromCenterTo, center marker
        /// </summary>
        Center,

        /// <summary>
        /// Selection mode FromTo, to marker
        /// </summary>
        To
    }
}
