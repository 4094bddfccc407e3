namespace VideoOS.Platform.Client
{
    /// <summary>
    /// OverlayPlacement - what the placement of an overlay follows.
    /// </summary>
    public enum OverlayPlacement
    {
        /// <summary>
        /// Follow the placement of the image viewport.
        /// </summary>
        FollowImageViewport,

        /// <summary>
        /// Follows the viewport placement of the digital zoom frame.
        /// It is always set to FollowImageViewport in non-zoom mode.
        /// </summary>
        FollowDigitalZoom,

        /// <summary>
        /// Follows the window placement.
        /// </summary>
        FollowWindow
    }
}
