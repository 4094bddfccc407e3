using System;
using System.ServiceModel;

namespace VideoOS.Mobile.TrayController.Common.Interfaces
{
    public class Helpers
    {
        /// <summary>
        /// Endpoint base for the local named-pipe channel to the service.
        /// </summary>
        public const string MobileBaseAddress = @"net.pipe://localhost/VideoOS/Mobile/";
        public const string NamedPipeName = "TrayIconService";
        public const string MobileNamedPipeName = "TrayIconService";
        [Flags]
        public enum MobilePortNumbers
        {
            /// <summary>
            /// Used as indexes 0 and 1, not as bit values, despite the Flags attribute.
            /// </summary>
            Http = 0,       // The Web port that the service will be mapped to
            Https = 1       // The Https port that the service will be mapped to

        }
    }

}
