namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Watch for changed retrieval task message
	/// </summary>
	public class WatchRetrievalTaskChanged : Watch
	{
		/// <summary>
		/// Watch for changed retrieval task message
		/// </summary>
		public WatchRetrievalTaskChanged() : base("RetrievalTaskChanged",
			new WatchDataConfigItemChanged("RetrievalTaskChanged")) { }
	}
}
