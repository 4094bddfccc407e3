namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Watch MonitorPresetChanged message.
    /// </summary>
    public class WatchMonitorPresetChanged : Watch
    {
        /// <summary>
        /// Watch MonitorPresetChanged message.
        /// </summary>
        public WatchMonitorPresetChanged() : base("MonitorPresetChanged",
            new WatchDataVideoWallPartChanged("MonitorPresetChanged"))
        {
        }

        /// <summary>
        /// Data for a video wall. Information about and expressions for video wall part.
        /// </summary>
        public new WatchDataVideoWallPartChanged Data { get { return (WatchDataVideoWallPartChanged)base.Data; } }
    }

}
