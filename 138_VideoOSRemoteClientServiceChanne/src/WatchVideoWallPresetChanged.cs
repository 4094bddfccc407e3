namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Watch for changed video wall preset message.
	/// </summary>
	public class WatchVideoWallPresetChanged : Watch
	{
		/// <summary>
		/// Watch for changed video wall preset message.
		/// </summary>
		public WatchVideoWallPresetChanged() : base("VideoWallPresetChanged", 
			new WatchDataVideoWallPartChanged("VideoWallPresetChanged")) { }
		/// <summary>
		/// Data for a video wall. Information about and expressions for video wall part.
		/// </summary>
		public new WatchDataVideoWallPartChanged Data { get { return (WatchDataVideoWallPartChanged)base.Data; } }
	}
}
