namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Watch for a edge job updated.
	/// </summary>
	public class WatchEdgeJobUpdated : Watch
	{
		/// <summary>
		/// Watch for a edge job updated.
		/// </summary>
		public WatchEdgeJobUpdated() : base("EdgeJobUpdated", 
			new WatchDataConfigItemChanged("EdgeJobUpdated")) { }
	}
}
