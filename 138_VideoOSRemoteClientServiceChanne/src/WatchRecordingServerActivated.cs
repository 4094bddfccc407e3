namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Watch RecordingServerActivated message.
	/// </summary>
	public class WatchRecordingServerActivated : Watch
	{
		/// <summary>
		/// Watch RecordingServerActivated message.
		/// </summary>
		public WatchRecordingServerActivated() : base("RecordingServerActivated",
			new WatchDataConfigItemChanged("RecordingServerActivated")) { }
	}
}
