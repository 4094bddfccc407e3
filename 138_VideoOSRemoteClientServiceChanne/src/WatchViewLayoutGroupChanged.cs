namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Channel for watching contents of a 'ViewLayoutGroupChanged' message
	/// </summary>
	public class WatchViewLayoutGroupChanged : Watch
	{
		/// <summary>
		/// Channel for watching contents of an 'ViewLayoutGroupChanged' message
		/// </summary>
		public WatchViewLayoutGroupChanged() : base("ViewLayoutGroupChanged",
			new WatchDataConfigItemChanged("ViewLayoutGroupChanged")) { }
		/// <summary>
		/// Information about and expressions for event data.
		/// </summary>
		public new WatchDataConfigItemChanged Data { get { return (WatchDataConfigItemChanged)base.Data; } }
	}
}
