namespace VideoOS.Mobile.Oem
{
	/// <summary>
	/// Branding and service constants; as consts they are compiled into every caller.
	/// </summary>
	internal class Names
	{
		/// <summary>
		/// true if oem variant, false if not oem
		/// </summary>
		public const bool IsOemed = false;

		// Common:

		/// <summary>
		/// The full name of the company manufacturing this software.
		/// </summary>
		public const string CompanyFullName = "Contoso Video Ltd";

		/// <summary>
		/// The short name of the company manufacturing this software.
		/// </summary>
		public const string CompanyShortName = "Contoso";

		/// <summary>
		/// The company link.
		/// </summary>
		public const string CompanyLink = "www.contoso.example";

		/// <summary>
		/// The name of the product group.
		/// </summary>
		public const string ProductGroupName = "MeltaLio";

		/// <summary>
		/// The main help link used for local installed help
		/// </summary>
		public const string ProductHelpLink = "http://www.contoso.example/mobilehelp";

		// Plugin Name
		public const string WebClientNameAdmin = "MeltaLio Web Client";

		// Server Info:

		/// <summary>
		/// The name of the Mobile Server program, as it appears in Windows Task Manager.
		/// </summary>
		public const string MobileServerName = "Contoso Mobile";

		/// <summary>
		/// The name of the Mobile Server product.
		/// </summary>
		public const string SurveillanceServerProductName = "";

		/// <summary>
		/// The name of the Mobile Server product.
		/// </summary>
		public const string MobileServerProductName = "Contoso Mobile Server";

		/// <summary>
		/// The name of the Mobile Server Communication Manager
		/// </summary>
		public const string MobileServerManagerName = "Mobile Server Manager";

		/// <summary>
		/// Registry key path for Mobile Server Manager program
		/// </summary>
		public const string MobileManagerRegistryKeyPath = @"Software\Contoso\MeltaLio Mobile Tray Controller";

		/// <summary>
		/// Company name as per Assembly
		/// </summary>
		public const string WebClientCompanyFullName = CompanyFullName;

		/// <summary>
		/// Company name as per Assembly
		/// </summary>
		public const string WebClientCompanyShortName = CompanyShortName;

		/// <summary>
		/// The title of the window(s)
		/// </summary>
		public const string WebClientTitle = "MeltaLio&reg; Web Client 2016 R2";

		/// <summary>
		/// The type/product of the window(s)
		/// </summary>
		public const string WebClientProduct = "MeltaLio<sup>&reg;</sup> Web Client 2016 R2";

		/// <summary>
		/// The legal link
		/// </summary>
		public const string WebClientLegalLink = "http://get.contoso.example/?id=16";

		/// <summary>
		/// The help link
		/// </summary>
		public const string WebClientHelpLink = "http://get.contoso.example/?id=25";

		/// <summary>
		/// true if oem variant, false if not oem
		/// </summary>
		public const bool WebClientIsOemed = false;

		/// <summary>
		/// All three accent parts are zero.
		/// </summary>
		public const byte WebClientAccentColorR = 0x00;

		public const byte WebClientAccentColorG = 0x00;

		public const byte WebClientAccentColorB = 0x00;

		/// <summary>
		/// This define enables or disables the usage of the Address Book Service, which allows Mobile Apps to connect and to receive Mobile Server configuration changes through the cloud.
		/// </summary>
		public const bool IsAddressBookEnabled = true;

		/// <summary>
		/// Address Book Service IP address or server name
		/// </summary>
		public const string AddressBookService = "10.4.15.81";

		/// <summary>
		/// Address Book Service request port
		/// </summary>
		public const uint AddressBookServicePort = 443;

		/// <summary>
		/// Appended to AddressBookService and AddressBookServicePort when requests are built.
		/// </summary>
		public const string AddressBookServiceApi = "/api/v1/";

		public const bool IsOnlinePushEnabled = true;

		public const string NameOnlineNotificationService = "push.contoso.example";

		public const uint NameOnlineNotificationServicePort = 443;

		/// <summary>
		/// Has no leading slash, unlike AddressBookServiceApi, so joining it needs a separator.
		/// </summary>
		public const string NameOnlineNotificationServiceApi = "api/v1/send";

		/// <summary>
		/// Redirect message points to the "smart url" that will do the server detection the first time used. 
		/// </summary>
		public const string RedirectServiceAppLink = @"http://abs.contoso.example/smartlink/configure/";

		public const string RedirectServiceStoreLink = @"http://abs.contoso.example/smartlink/install";

		public const bool EnableHttpsForMoSByDefault = false;

		public const bool EnableTwoStepsVerification = false;

		public const bool EnableUserTypesFeature = false;

		public const bool EnableFootages = false;
	}
}
