#region Auto-generated code

namespace VideoOS.EventServer.Shared
{
	/// <summary>
	/// Handles strings that may differ from OEM to OEM
	/// </summary>
	static class OEMProductSpecificConstantsEventServer
	{
		/// <summary>
		/// The company name followed by the long product name.
		/// </summary>
		internal const string CompanyAndLongProductName = "Calbevia MeltaLio Event Server";

		/// <summary>
		/// This is the product name to use in all GUI context.
		/// </summary>
		internal const string LongProductName = "MeltaLio Event Server";

		/// <summary>
		/// This is the shorter version of the product name.
		/// </summary>
		internal const string ShortProductName = "Event Server";
	}
}
#endregion Auto-generated code
