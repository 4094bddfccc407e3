namespace VideoOS.Common.Integration.Threading
{
	/// <summary>
	/// Contains thread configuration options.
	/// </summary>
	public static class ThreadConfiguration
	{
		/// <summary>
		/// Default max stack size.
		/// </summary>
		public const int DefaultMaxStackSize			= 0;
		
		/// <summary>
		/// 256 K max stack size.
		/// </summary>
		public const int MaxStackSize256K				= 256 * 1024;
	}
}
