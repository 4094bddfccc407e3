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
    }
}
