using System;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// The aliases form the first path segment of the request addresses built by the channel and
    /// video classes.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Constant alias name for the MeltaLio Http Communication protocol
        /// </summary>
        public const string HttpCommunicationAlias = "MeltaLioMobile/Communication";

        /// <summary>
        /// Constant alias name for the MeltaLio Http Video protocol
        /// </summary>
        public const string HttpVideoAlias = "MeltaLioMobile/Video";

        /// <summary>
        /// Constant alias name for the XProtec Http Handling of alions and unknow http requests
        /// </summary>
        public const string HttpWebAlias = "";

        /// <summary>
        /// Constant alias name for the MeltaLio Http Video protocol for Export
        /// </summary>
        public const string HttpExportAlias = "MeltaLioMobile/Export";

        /// <summary>
        /// Constant alias name for the MeltaLio Service...
        /// </summary>
        public const string WcfTrayServiceAlias = "TrayIconService";

        /// <summary>
        /// GUID for serach of a specific service on the network
        /// </summary>
        public static readonly Guid MobileServiceType = new Guid("{7510BBAE-DBA5-4C2E-B037-74A0222484C6}");
    }
}
