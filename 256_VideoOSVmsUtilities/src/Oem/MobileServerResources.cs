namespace VideoOS.Vms.Utilities.Oem
{
    using VideoOS.Utilities.OemResource;

    /// <summary>
    /// Reads mobile and web client naming resources from the shared package; each getter throws if
    /// its key is missing.
    /// </summary>
    public class MobileServerResources : ApplicationResources
    {
    	internal MobileServerResources(OemResourcePackage resourcePackage)
			: base(resourcePackage)
		{
		}


    	/// <summary>
		/// Gets a <see cref="string"/> which is the short ApplicationName of the
		/// MobileServer application.
		/// </summary>
		public string MobileServerName
		{
			get{ return GetResourceString("MobileServerApplicationNameShort");}
		}

		/// <summary>
		/// Gets a <see cref="string"/> which is the short ProductName of the
		/// Mobile products (Server, Client, ...) .
		/// </summary>
		public string MobileProductName
		{
			get{ return GetResourceString("MobileProductName");}
		}

		/// <summary>
		/// Gets a <see cref="string"/> that is the simple ProductName of the
		/// MobileClient application, that is, the ApplicationName without the
		/// CompanyName.
		/// </summary>
		public string MobileClientNameShort
		{
			get{ return GetResourceString("MobileClientProductNameShort");}
		}

		/// <summary>
		/// Gets a <see cref="string"/> that is the simple ProductName of the
		/// WebClient application, that is, the ApplicationName without the
		/// CompanyName.
		/// </summary>
		public string WebClientName
		{
			get{ return GetResourceString("WebClientProductName");}
		}

		/// <summary>
		/// Short name of the web client; the key differs from WebClientName only by the Short
		/// suffix.
		/// </summary>
		public string WebClientNameShort
		{
			get { return GetResourceString("WebClientProductNameShort"); }
		}
    }
}
