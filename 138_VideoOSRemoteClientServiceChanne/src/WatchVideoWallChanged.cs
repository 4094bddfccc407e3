namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Watch for changed video wall message.
	/// </summary>
	public class WatchVideoWallChanged : Watch
	{
		/// <summary>
		/// Watch for changed video wall message.
		/// </summary>
		public WatchVideoWallChanged() : base("VideoWallChanged",
			new WatchDataConfigItemChanged("VideoWallChanged")) { }
		/// <summary>
		/// Information about and expressions for event data.
		/// </summary>
		public new WatchDataConfigItemChanged Data { get { return (WatchDataConfigItemChanged)base.Data; } }
	}
}
