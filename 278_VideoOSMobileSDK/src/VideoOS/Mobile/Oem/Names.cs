/*
 * Holds compile-time constants for branding, web client appearance, address book and push
 * notification endpoints, smart client redirect links and feature switches, grouped into regions.
 * Every member is const, so the compiler inlines each value where it is used, and changing one
 * takes a rebuild of the code that reads it.
 */
namespace VideoOS.Mobile.Oem
{
    internal class Names
    {
        #region General settings
        /// <summary>
        /// Branding flag for the general settings; the web client has its own flag, so the two can
        /// be set independently.
        /// </summary>
        public const bool IsOemed = false;
        public const string CompanyFullName = "Calbevia Systems A/S";
        public const string CompanyShortName = "Calbevia";
        public const string CompanyLink = "www.solronix.com";
        public const string ProductGroupName = "MeltaLio";
        public const string ProductHelpLink = @"http://www.solronix.com/mobilehelp";
        public const string WebClientNameAdmin = "MeltaLio Web Client";
        public const string MobileServerName = "Calbevia Mobile";
        public const string SurveillanceServerProductName = "";
        public const string MobileServerProductName = @"Calbevia Mobile Server";
        public const string MobileServerManagerName = @"Mobile Server Manager";
        public const string MobileManagerRegistryKeyPath = @"Software\Calbevia\MeltaLio Mobile Tray Controller";
        #endregion

        #region Web Client settings
        public const string WebClientCompanyFullName = "Calbevia Systems A/S";
        public const string WebClientCompanyShortName = "Calbevia";
        /// <summary>
        /// These strings contain an HTML entity, and the product string also has superscript tags,
        /// so they display correctly only where they are rendered as HTML.
        /// </summary>
        public const string WebClientTitle = @"MeltaLio&reg; Web Client 2016 R2";
        public const string WebClientProduct = "MeltaLio<sup>&reg;</sup> Web Client 2016 R2";
        public const string WebClientLegalLink = @"http://get.solronix.com/?id=16";
        public const string WebClientHelpLink = @"http://get.solronix.com/?id=25";
        public const bool WebClientIsOemed = false;
        /// <summary>
        /// Red, green and blue channels of the web client accent colour, each a byte from 0 to 255;
        /// with all three at 0 the colour is black.
        /// </summary>
        public const byte WebClientAccentColorR = 0;
        public const byte WebClientAccentColorG = 0;
        public const byte WebClientAccentColorB = 0;
        #endregion

        #region AddressBook settings
        public const bool IsAddressBookEnabled = true;
        /// <summary>
        /// Host, port and API path are stored separately. This path starts and ends with a slash,
        /// while the push path below has no leading slash.
        /// </summary>
        public const string AddressBookService = "10.4.15.81";
        public const uint AddressBookServicePort = 443;
        public const string AddressBookServiceApi = "/api/v1/";
        #endregion

        #region Online push settings
        public const bool IsOnlinePushEnabled = true;
        public const string NameOnlineNotificationService = "push.solronix.com";
        public const uint NameOnlineNotificationServicePort = 443;
        public const string NameOnlineNotificationServiceApi = "api/v1/send";
        #endregion

        #region SmartClient integration settings
        public const string RedirectServiceAppLink = "http://abs.solronix.com/smartlink/configure/";
        public const string RedirectServiceStoreLink = "http://abs.solronix.com/smartlink/install";
        #endregion

        #region Feature settings
        /// <summary>
        /// Feature switches, all turned off here.
        /// </summary>
        public const bool EnableHttpsForMoSByDefault = false;
        public const bool EnableTwoStepsVerification = false;
        public const bool EnableUserTypesFeature = false;
        public const bool EnableFootages = false;
        #endregion
    }
}
