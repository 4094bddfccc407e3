using System;

namespace VideoOS.Event.Server.Config
{
	/// <summary>
    /// Part of built in configuration 
	/// </summary>
    static internal class EventRetentionGroupIds
    {
		/// <summary>
		/// Fixed identifiers that must match the built-in configuration. Changing them breaks
		/// lookups of existing data.
		/// </summary>
		public static Guid LPRServer = new Guid("6530AFE1-BD9D-447C-A796-380CBAD2D11C");
		public static Guid LicensePlateMatchLists = new Guid("1D3E945C-ECF3-49EB-85B2-3F79B8A14927");

	}
}
