namespace VideoOS.Shared.ServerAPI
{
	/// <summary>
	/// Information related to the product on a server - Name, Version, Key, as well as information help simplifying determining optional functionalities
	/// </summary>
	public class ServerProductInfo
	{
		/// <summary>
		/// All values are fixed at construction.
		/// </summary>
		public string ProductName { get; }

		/// <summary>
		/// Is actually the ProductVersion - where the ProductName includes version information. This can be used to show to the end user the Calbevia product
		/// </summary>
		public string ProductVersion { get; }

		public string MajorVersion { get; }

		public string MinorVersion { get; }

		public string ServiceVersion { get; }


		/// <summary>
		/// The normal license key.
		/// </summary>
		public string LicenseKey { get; }


		/// <summary>
		/// Zero when no sub type is given.
		/// </summary>
		public int ServerSubType { get; }

		/// <summary>
		/// Creates a new instance of the class
		/// </summary>
		/// <param name="productName">Name of the product</param>
		/// <param name="productVersion">Release string of the product</param>
		/// <param name="majorVersion">Major version of the product</param>
		/// <param name="minorVersion">Minor version of the product</param>
		/// <param name="serviceVersion">Service Version, if any</param>
		/// <param name="licenseKey">The registration key given to the license</param>
		/// <param name="serverSubType">Specific sub type of the product, for using optional functionality, if any</param>
		public ServerProductInfo(string productName = "", string productVersion = "", string majorVersion = "", string minorVersion = "", string serviceVersion = "", string licenseKey = "", int serverSubType = 0)
		{
			// Omitted arguments default to empty strings rather than null, so reads need no null
			// check.
			ProductName = productName;
			ProductVersion = productVersion;
			MajorVersion = majorVersion;
			MinorVersion = minorVersion;
			ServiceVersion = serviceVersion;
			LicenseKey = licenseKey;
			ServerSubType = serverSubType;
		}
	}
}
