namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// List of keys to VideoOS resources mentioned in VideoOSResourceDictionary and used in PRIBEZO.GUI.
    /// </summary>
    public enum VideoOSStaticResourceKeys
    {
        /// <summary>
        /// Tool tip ToolTipStyle key.
        /// </summary>
        ToolTipStyleKey,

        /// <summary>
        /// Tool tip ToolTipWithBorderStyle key.
        /// </summary>
        ToolTipWithBorderStyleKey,

        /// <summary>
        /// Scroll bar ScrollBarStyle key.
        /// </summary>
        ScrollBarStyleKey,

        /// <summary>
        /// Scroll bar ScrollBarWithContentBorderStyle key.
        /// </summary>
        ScrollBarWithContentBorderStyleKey,

        /// <summary>
        /// Scroll viewer ScrollViewerStyle key.
        /// </summary>
        ScrollViewerStyleKey,

        /// <summary>
        /// Scroll viewer ScrollViewerWithContentBorderStyle key.
        /// </summary>
        ScrollViewerWithContentBorderStyleKey
    }
}
