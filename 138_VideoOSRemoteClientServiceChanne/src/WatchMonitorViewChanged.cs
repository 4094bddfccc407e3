namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// Class for watching monitor view changed message
    /// </summary>
    public class WatchMonitorViewChanged : Watch
    {
        /// <summary>
        /// Class for watching monitor view changed message
        /// </summary>
        public WatchMonitorViewChanged() : base("MonitorViewChanged",
            new WatchDataVideoWallPartChanged("MonitorViewChanged")) { }
        /// <summary>
        /// Data for a video wall. Information about and expressions for video wall part.
        /// </summary>
        public new WatchDataVideoWallPartChanged Data { get { return (WatchDataVideoWallPartChanged)base.Data; } }
    }

}
