namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Channel for watching contents of a 'ViewLayoutChanged' message
	/// </summary>
	public class WatchViewLayoutChanged : Watch
	{
		/// <summary>
		/// Channel for watching contents of an 'ViewLayoutChanged' message
		/// </summary>
		public WatchViewLayoutChanged() : base("ViewLayoutChanged",
			new WatchDataConfigItemChanged("ViewLayoutChanged")) { }
		/// <summary>
		/// Information about and expressions for event data.
		/// </summary>
		public new WatchDataConfigItemChanged Data { get { return (WatchDataConfigItemChanged)base.Data; } }
	}
}
