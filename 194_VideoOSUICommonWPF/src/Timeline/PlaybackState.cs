namespace VideoOS.UI.Common.WPF.Timeline
{
    /// <summary>
    /// The playback state
    /// </summary>
    public enum PlaybackState
    {
        /// <summary>
        /// Playback has been paused
        /// </summary>
        Stopped = 1,

        /// <summary>
        /// Playback mode is in forward direction and playback position is moving forward
        /// </summary>
        Forward = 2,

        /// <summary>
        /// Playback mode is in backward direction and playback position is moving backward
        /// </summary>
        Backward = 0
    }
}
