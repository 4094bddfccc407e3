namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// TabStyle for TabControl
    /// </summary>
    public enum TabStyle
    {
        /// <summary>
        /// No style
        /// </summary>
        None,

        /// <summary>
        /// Default style
        /// </summary>
        Default,

        /// <summary>
        /// VisualStudio style
        /// </summary>
        VisualStudio,

        /// <summary>
        /// Rounded style
        /// </summary>
        Rounded,

        /// <summary>
        /// Angled style
        /// </summary>
        Angled,

        /// <summary>
        /// Chrome style
        /// </summary>
        Chrome,
    }
}
