namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Class for watching manual recording state changed message
	/// </summary>
	public class WatchManualRecordingStateChanged : Watch
	{
		/// <summary>
		/// Class for watching manual recording state changed message
		/// </summary>
		public WatchManualRecordingStateChanged() : base("ManualRecordingStateChanged",
			new WatchDataConfigItemChanged("ManualRecordingStateChanged")) { }
	}
}
