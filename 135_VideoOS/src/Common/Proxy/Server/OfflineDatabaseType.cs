namespace VideoOS.Common.Proxy.Server
{
	/// <remarks/>
	public enum OfflineDatabaseType
	{
		/// <remarks/>
		Unknown = 0,

		/// <remarks/>
		MM025 = 1,

		/// <remarks/>
		MediaStorage = 2,

		// A value the desktop client (240) sets on offline sources that hold only sequences (this build's own value).
		SequenceOnly = 3,
    }
}
