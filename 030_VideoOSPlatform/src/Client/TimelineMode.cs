namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Indicator if the minimal of full timeline interactions should be configure.
    /// </summary>
    public enum TimelineMode
    {
        /// <summary>
        /// Use the minimal interactions for the timeline.
        /// </summary>
        Minimal,
        /// <summary>
        /// Use the full set of interactions for the timeline.
        /// </summary>
        Full
    }
}
