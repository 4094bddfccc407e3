namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Class for watching monitor changed message
	/// </summary>
	public class WatchMonitorChanged : Watch
	{
		/// <summary>
		/// Class for watching monitor changed message
		/// </summary>
		public WatchMonitorChanged() : base("MonitorChanged",
			new WatchDataVideoWallPartChanged("MonitorChanged")) { }
		/// <summary>
		/// Data for a video wall. Information about and expressions for video wall part.
		/// </summary>
		public new WatchDataVideoWallPartChanged Data { get { return (WatchDataVideoWallPartChanged)base.Data; } }
	}
}
