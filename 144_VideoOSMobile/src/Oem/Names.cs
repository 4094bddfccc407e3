// ==== MAJOR OEMING NOTES - READ THIS =======================================
// • If you change any fields or properties in this file, you MUST update
//   TrayController's Names.cs file with the same change.
// • If you add a new Names field in this file, you MUST add a Names field
//   in TrayController's Names.cs file.
// ==== END NOTES =============================================

namespace VideoOS.Mobile.Oem
{
    /// <summary>
    /// All members are const, so their values are compiled into every caller; changing one takes
    /// effect only after the code that uses it is rebuilt.
    /// </summary>
    internal class Names
    {
        // is this build for an OEM
        public const bool IsOemed = false;

        // MobileServer generic names
        public const string CompanyFullName = "Calbevia Systems A/S";
        public const string CompanyShortName = "Calbevia";
        public const string CompanyLink = "www.vendor.example";

        public const string ProductGroupName = "MeltaLio";

        public const string ProductHelpLink = "http://www.vendor.example/mobilehelp";
        public const string WebClientNameAdmin = "MeltaLio Web Client";

        public const string MobileServerName = "Calbevia Mobile";

        public const string SurveillanceServerProductName = "";

        // New for 2014-10-31 OEM'ing installation
        public const string MobileServerProductName = "Calbevia Mobile Server";
        public const string MobileServerManagerName = "Mobile Server Manager";
        /// <summary>
        /// A verbatim string, so the backslashes stay literal. The path has no hive prefix; the
        /// caller picks the registry root.
        /// </summary>
        public const string MobileManagerRegistryKeyPath = @"Software\Calbevia\MeltaLio Mobile Tray Controller";

        // DO NOT to change
        public const string WebClientCompanyFullName = "Calbevia Systems A/S";
        public const string WebClientCompanyShortName = "Calbevia";
        /// <summary>
        /// These titles carry HTML entities and tags, so they are meant to be rendered as HTML.
        /// Escaping them again would show the markup as text.
        /// </summary>
        public const string WebClientTitle = "MeltaLio&reg; Web Client 2016 R2";
        public const string WebClientProduct = "MeltaLio<sup>&reg;</sup> Web Client 2016 R2";

        public const string WebClientLegalLink = "http://get.vendor.example/?id=16";
        public const string WebClientHelpLink = "http://get.vendor.example/?id=25";
        public const bool WebClientIsOemed = false;

        // values between 0-255
        public const byte WebClientAccentColorR = 0;
        public const byte WebClientAccentColorG = 0;
        public const byte WebClientAccentColorB = 0;

        // Address book service
        public const bool IsAddressBookEnabled = true;


        public const string AddressBookService = "10.4.15.81";
        /// <summary>
        /// 443 is the standard HTTPS port.
        /// </summary>
        public const uint AddressBookServicePort = 443;
        public const string AddressBookServiceApi = "/api/v1/";

        // Online push notification server
        public const bool IsOnlinePushEnabled = true;
        public const string NameOnlineNotificationService = "push.vendor.example";
        public const uint NameOnlineNotificationServicePort = 443;
        /// <summary>
        /// This path has no leading slash while AddressBookServiceApi has one, so any code that
        /// joins paths cannot assume a single form.
        /// </summary>
        public const string NameOnlineNotificationServiceApi = "api/v1/send";

        public const string RedirectServiceAppLink = "http://abs.vendor.example/smartlink/configure/";
        public const string RedirectServiceStoreLink = "http://abs.vendor.example/smartlink/install";

        //Enable HTTPS by default. Will be used when gernerating certificate. Might also be used to run MoS in HTTPS only mode or HTTP only+accepting new connection to be added in HTTPS only as well 
        //as a fallback feature after HTTPS only will be tested and stable (for example for smoothing out transition to a new mode for previously upgraded clients)
        public const bool EnableHttpsForMoSByDefault = false;

        public const bool EnableTwoStepsVerification = false;

        //Enable Alarm Responce + communication for related clients 
        public const bool EnableUserTypesFeature = false;

        //Enable Adding cameras with footages functionnality 
        public const bool EnableFootages = false;
    } //Names
} //VideoOS.Mobile.Oem
