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
        Narrow,

        // Values the client (240) sets on its embedded, live and smart search timelines.
        LiveIndicationArea,
        PlaybackControlsArea,
        PlaybackOnly
    }
}
