namespace VideoOS.Mobile.Oem
{
    internal class Names
    {
        public const bool IsOemed = false;
        public const string CompanyFullName = "Sample Company Ltd";
        public const string CompanyShortName = "Sample";
        public const string CompanyLink = "www.vendor.example";
        public const string ProductGroupName = "MeltaLio";
        public const string ProductHelpLink = "http://www.vendor.example/mobilehelp";
        public const string WebClientNameAdmin = "MeltaLio Web Client";
        public const string MobileServerName = "Sample Mobile";
        public const string SurveillanceServerProductName = "";
        public const string MobileServerProductName = "Sample Mobile Server";
        public const string MobileServerManagerName = "Mobile Server Manager";
        public const string MobileManagerRegistryKeyPath = "Software\\Sample\\MeltaLio Mobile Tray Controller";

        //  WebClient
        public const string WebClientCompanyFullName = "Sample Company Ltd";
        public const string WebClientCompanyShortName = "Sample";
        public const string WebClientTitle = "MeltaLio&reg; Web Client 2016 R2";
        public const string WebClientProduct = "MeltaLio<sup>&reg;</sup> Web Client 2016 R2";
        public const string WebClientLegalLink = "http://get.vendor.example/?id=16";
        public const string WebClientHelpLink = "http://get.vendor.example/?id=25";
        public const bool WebClientIsOemed = false;
        public const byte WebClientAccentColorR = 0;
        public const byte WebClientAccentColorG = 0;
        public const byte WebClientAccentColorB = 0;

        public const bool IsAddressBookEnabled = true;

#if DEBUG
        public const string AddressBookService = "10.4.15.81";
        public const uint AddressBookServicePort = 443;
#else
        public const string AddressBookService = "push.vendor.example";
        public const uint AddressBookServicePort = 443;
#endif
        public const string AddressBookServiceApi = "/api/v1/";

        public const bool IsOnlinePushEnabled = true;
        public const string NameOnlineNotificationService = "push.vendor.example";
        public const uint NameOnlineNotificationServicePort = 443;
        public const string NameOnlineNotificationServiceApi = "api/v1/send";

        public const string RedirectServiceAppLink = "http://abs.vendor.example/smartlink/configure/";
        public const string RedirectServiceStoreLink = "http://abs.vendor.example/smartlink/install";

        public const bool EnableHttpsForMoSByDefault = false;

        public const bool EnableTwoStepsVerification = false;

        public const bool EnableUserTypesFeature = false;

        public const bool EnableFootages = false;
    }
}
