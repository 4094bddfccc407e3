namespace VideoOS.Mobile.Oem
{
    /// <summary>
    /// The branding constants.
    /// </summary>
    internal class Names
    {
        /// <summary>
        /// Whether this product is oemed.
        /// </summary>
        public const bool IsOemed = false;
        /// <summary>
        /// The full name of the company.
        /// </summary>
        public const string CompanyFullName = @"Contoso Ltd";
        /// <summary>
        /// The short name of the company.
        /// </summary>
        public const string CompanyShortName = @"Contoso";
        /// <summary>
        /// The site of the company.
        /// </summary>
        public const string CompanyLink = @"www.contoso.example";
        /// <summary>
        /// The product group name.
        /// </summary>
        public const string ProductGroupName = @"MeltaLio";
        /// <summary>
        /// The help link to the product.
        /// </summary>
        public const string ProductHelpLink = @"http://www.contoso.example/mobilehelp";

        /// <summary>
        /// Related the MeltaLio Web Client in Admin's terminology.
        /// </summary>
        public const string WebClientNameAdmin = @"MeltaLio Web Client";
        /// <summary>
        /// Related the MeltaLio Mobile Server in Admin's terminology.
        /// </summary>
        public const string MobileServerName = @"Contoso Mobile";
        ///<summary>
        /// The name of the Surveillance Server product as it should be displayed on forms.
        ///</summary>
        public const string SurveillanceServerProductName = @"";
        ///<summary>
        /// The name of the Mobile Server product as it should be displayed on forms.
        ///</summary>
        public const string MobileServerProductName = @"Contoso Mobile Server";
        ///<summary>
        /// The name of the Mobile Server manager control.
        ///</summary>
        public const string MobileServerManagerName = @"Mobile Server Manager";
        /// <summary>
        /// The registry path of the Mobile Server Manager
        /// </summary>
        public const string MobileManagerRegistryKeyPath = @"Software\Contoso\MeltaLio Mobile Tray Controller";
        /// <summary>
        /// The full name of the company.
        /// </summary>
        public const string WebClientCompanyFullName = @"Contoso Ltd";
        /// <summary>
        /// The short name of the company.
        /// </summary>
        public const string WebClientCompanyShortName = @"Contoso";
        /// <summary>
        /// The title displayed in the HTML-pages.
        /// </summary>
        public const string WebClientTitle = @"MeltaLio&reg; Web Client 2016 R2";
        /// <summary>
        /// The product displayed in OtherGuyLogin page.
        /// </summary>
        public const string WebClientProduct = @"MeltaLio<sup>&reg;</sup> Web Client 2016 R2";
        /// <summary>
        /// The link to the company aimed at the management client's 'Legal Notices'.
        /// </summary>
        public const string WebClientLegalLink = @"http://get.contoso.example/?id=16";
        /// <summary>
        /// The link to the company aimed at the management client's 'Learn More' button.
        /// </summary>
        public const string WebClientHelpLink = @"http://get.contoso.example/?id=25";
        /// <summary>
        /// Whether the Web Client's 'compatibility logo' is changed or not.
        /// </summary>
        public const bool WebClientIsOemed = false;
        /// <summary>
        /// The colors changed through the compatibility logo color picker.
        /// R part of the accent color.
        /// </summary>
        public const byte WebClientAccentColorR = 0;
        /// <summary>
        /// The colors changed through the compatibility logo color picker.
        /// G part of the accent color.
        /// </summary>
        public const byte WebClientAccentColorG = 0;
        /// <summary>
        /// The colors changed through the compatibility logo color picker.
        /// B part of the accent color.
        /// </summary>
        public const byte WebClientAccentColorB = 0;
        
        /// <summary>
        /// Defines if the Mobile SDK Address Book SaaS Server check is enabled or disabled.
        /// </summary>
        public const bool IsAddressBookEnabled = true;
        /// <summary>
        /// The address for the Address Book SaaS Service.
        /// </summary>
         public const string AddressBookService = "10.4.15.81";
        /// <summary>
        /// The port number that Address Book Service is listening to.
        /// </summary>
         public const uint AddressBookServicePort = 443;
        /// <summary>
        /// The url for the Address Book SaaS Service API.
        /// </summary>
         public const string AddressBookServiceApi = "/api/v1/";
        /// <summary>
        /// Defines if the Online Push Notification service is enabled or disabled.
        /// </summary>
        public const bool IsOnlinePushEnabled = true;
        /// <summary>
        /// The host for the Online Notification Service.
        /// </summary>
         public const string NameOnlineNotificationService = "push.contoso.example";
        /// <summary>
        /// The port number that Online Notification Service is listening to.
        /// </summary>
         public const uint NameOnlineNotificationServicePort = 443;
        /// <summary>
        /// The url for the Online Notification Service API.
        /// </summary>
         public const string NameOnlineNotificationServiceApi = "api/v1/send";

        /// <summary>
        /// The link for the Redirect Service 'Application' button.
        /// </summary>
        public const string RedirectServiceAppLink = @"http://abs.contoso.example/smartlink/configure/";
        /// <summary>
        /// The link for the Redirect Service 'Get it on Store' button.
        /// </summary>
        public const string RedirectServiceStoreLink = @"http://abs.contoso.example/smartlink/install";

        /// <summary>
        /// A flag to indicate whether this product should enable HTTPS by default.
        /// </summary>
        public const bool EnableHttpsForMoSByDefault = false;

        /// <summary>
        /// A flag to indicate whether this product should enable two steps verification.
        /// </summary>
        public const bool EnableTwoStepsVerification = false;

        /// <summary>
        /// A flag to indicate whether this product should enable user type grouping feature.
        /// </summary>
        public const bool EnableUserTypesFeature = false;

        /// <summary>
        /// A flag to indicate whether enabling footages or not.
        /// </summary>
        public const bool EnableFootages = false;
    }
}
