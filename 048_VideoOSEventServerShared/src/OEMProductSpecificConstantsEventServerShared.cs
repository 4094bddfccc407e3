#region Auto-generated code

namespace VideoOS.EventServer.Shared
{
	/// <summary>
	/// Handles strings that may differ from OEM to OEM
	/// </summary>
	static class OEMProductSpecificConstantsEventServerShared
	{
		/// <summary>
		/// The company name followed by the long product name.
		/// </summary>
		internal const string CompanyAndLongProductName = "Calbevia MeltaLio Event Server Shared";

		/// <summary>
		/// This is the product name to use in all GUI context.
		/// </summary>
		internal const string LongProductName = "MeltaLio Event Server Shared";
	}
}
#endregion Auto-generated code
