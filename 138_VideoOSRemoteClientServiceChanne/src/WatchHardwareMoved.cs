namespace VideoOS.RemoteClient.ServiceChannel
{
	/// <summary>
	/// Watch HardwareMoved message.
	/// </summary>
	public class WatchHardwareMoved : Watch
	{
		/// <summary>
		/// Watch HardwareMoved message.
		/// </summary>
		public WatchHardwareMoved() : base("HardwareMoved",
			new WatchDataConfigItemChanged("HardwareMoved")) { }
	}
}
