namespace VideoOS.RemoteClient.Data.VideoWall
{
    /// <summary>
    /// Mode a monitor is in
    /// </summary>
    public enum MonitorMode
    {
        /// <summary>
        /// Cannot determine in which mode the monitor is
        /// </summary>
        Unknown,

        /// <summary>
        /// Monitor is in Live mode
        /// </summary>
        Live,

        /// <summary>
        /// Monitor is in Playback mode
        /// </summary>
        Playback
    }

}
