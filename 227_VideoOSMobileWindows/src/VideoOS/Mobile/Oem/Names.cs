namespace VideoOS.Mobile.Oem
{
    /// <summary>
    /// This class holds constant strings that are used variously throughout the server source as well as the managers.
    /// The way the oem process works are to scan through the code replacing company related strings with
    /// oem strings.
    /// </summary>
    internal class Names
    {
		/// <summary>
		/// Determines if this version is oemized. Generally by oemizing a version we replace Names with OEM names and as such 
		/// this is a manual process. Since we keep on adding more strings to the scope of the oem process it is also important
		/// that that we look at all replaced names.
		/// </summary>
        public const bool IsOemed = false;
		
		/// <summary>
		/// The company full name
		/// </summary>
		public const string CompanyFullName = "Contoso Vision Ltd";

		/// <summary>
		/// Company Short Name
		/// </summary>
		public const string CompanyShortName ="Contoso";

		/// <summary>
		/// The Company Link
		/// </summary>
		public const string CompanyLink = "www.contoso.example";

       /// <summary>
       /// The Mobile Server Product Group Name
        /// </summary>
        public const string ProductGroupName = "MeltaLio";

        /// <summary>
        /// The Mobile Server Product Help Link
        /// </summary>
        public const string ProductHelpLink = "http://www.contoso.example/mobilehelp";

       /// <summary>
       /// The name of the web client on the admin
        /// </summary>
        public const string WebClientNameAdmin = "MeltaLio Web Client";

        /// <summary>
        /// The Mobile Server Name
        /// </summary>
        public const string MobileServerName = "Contoso Mobile";

		// Parent App Constants	
		/// <summary>
		/// Server Product Name
		/// </summary>
		public const string SurveillanceServerProductName = "";
		/// <summary>
		/// Mobile Server Product Name
		/// </summary>
		public const string MobileServerProductName = "Contoso Mobile Server";
		/// <summary>
		/// Mobile Server Manager System Tray Name
		/// </summary>
		public const string MobileServerManagerName = "Mobile Server Manager";

		/// <summary>
		/// Mobile server registry key Path 
		/// </summary>
		public const string MobileManagerRegistryKeyPath = @"Software\Calbevia\MeltaLio Mobile Tray Controller";

        /// <summary>
        /// The Webclient company full Name
        /// </summary>
        public const string WebClientCompanyFullName = "Contoso Vision Ltd";

        /// <summary>
        /// The Webclient company short Name
        /// </summary>
        public const string WebClientCompanyShortName = "Contoso";

        /// <summary>
        /// The Webclient title
        /// </summary>
        public const string WebClientTitle = "MeltaLio&reg; Web Client 2016 R2";

        /// <summary>
        /// The Webclient product title
        /// </summary>
        public const string WebClientProduct = "MeltaLio<sup>&reg;</sup> Web Client 2016 R2";

        /// <summary>
        /// The Webclient legal link
        /// </summary>
        public const string WebClientLegalLink = "http://get.contoso.example/?id=16";

        /// <summary>
        /// The Webclient help link
        /// </summary>
        public const string WebClientHelpLink = "http://get.contoso.example/?id=25";

        /// <summary>
        /// Gets a value indicating whether webclient is oemed.
        /// </summary>
        /// <value>
        /// <c>true</c> if webclient is oemed; otherwise, <c>false</c>.
        /// </value>
        public const bool WebClientIsOemed = false;

        /// <summary>
        /// RGB Color for the accent color
        /// </summary>
        public const byte WebClientAccentColorR = 0;

        /// <summary>
        /// RGB Color for the accent color
        /// </summary>
        public const byte WebClientAccentColorG = 0;

        /// <summary>
        /// RGB Color for the accent color
        /// </summary>
        public const byte WebClientAccentColorB = 0;

        // Services
        /// <summary>
        /// Whether use addressbook feature
        /// </summary>
        public const bool IsAddressBookEnabled = true;

        /// <summary>
        /// The address book service host
        /// </summary>
        public const string AddressBookService = "10.4.15.81";

        /// <summary>
        /// The address book service https port
        /// </summary>
        public const uint AddressBookServicePort = 443;

        /// <summary>
        /// The address book service api
        /// </summary>
        public const string AddressBookServiceApi = "/api/v1/";

        /// <summary>
        /// Whether use online notification
        /// </summary>
        public const bool IsOnlinePushEnabled = true;

        /// <summary>
        /// The online notification service host
        /// </summary>
        public const string NameOnlineNotificationService = "push.contoso.example";

        /// <summary>
        /// The online notification service https port
        /// </summary>
        public const uint NameOnlineNotificationServicePort = 443;

        /// <summary>
        /// The online notification service api
        /// </summary>
        public const string NameOnlineNotificationServiceApi = "api/v1/send";
        
        /// <summary>
        /// The redirect service info link
        /// </summary>
        public const string RedirectServiceAppLink = "http://abs.contoso.example/smartlink/configure/";

        /// <summary>
        /// The redirect service store link
        /// </summary>
        public const string RedirectServiceStoreLink = "http://abs.contoso.example/smartlink/install";

        /// <summary>
        /// Constant flags; being const, their values are built into every caller when that caller
        /// is compiled.
        /// </summary>
        public const bool EnableHttpsForMoSByDefault = false;

        /// control user type and two step verification
        public const bool EnableTwoStepsVerification = false;
        public const bool EnableUserTypesFeature = false;
        public const bool EnableFootages = false; // always false on the mobile server

        public Names() { }
    }
}
