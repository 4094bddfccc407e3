/*
 * Holds fixed GUID strings that identify individual product installers, plus an obsolete helper
 * that lists them.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// Contains GUID for Basic Setups
    /// </summary>
    public static class ProductInstallerIds
    {
        /// <summary>
        /// Uppercase GUID strings without braces. As const fields, their values are compiled into
        /// every assembly that references them, so changing one needs those callers rebuilt.
        /// </summary>
        public const string MainProduct = "B8D7003E-3AD5-433C-8CE2-3077D50D51C9";
        public const string RecordingServer = "73EC26F2-DD4C-41C4-B3DA-11BC015BC637";
        public const string ManagementClient = "04F65585-AA46-46D2-9D75-0C2C037411D1";
        public const string SmartClient64 = "2DAA8349-5698-4F3F-B634-F31AE3159CC6";
        public const string EventServer = "0E672E09-1D0E-4E72-AA8C-235CC5AB8FF6";
        public const string MobileServer = "85EC2E87-AA87-419C-B916-6D162C709A40";
        public const string DLNAServer = "044A1C75-BAA5-4DF9-8BCE-EBB606850FCF";
        public const string OnvifServer = "C2E0A95E-432F-4E81-BF2F-76574D53D104";
        public const string LPRServer = "0811DC0D-7EE0-4F33-9EED-938683780E76";
        public const string GatewayService = "6BDAD892-E5E2-4FBF-B774-527425C0C9D4";
        public const string SafeKit = "6CC1DA5E-431A-4D05-B2B0-53179EC5534B";

        [Obsolete("Set InstallerConfig/InstallerSettings/UseSharedInstallPath in the product installer's InstallerConfig.xml to true")]
        public static IEnumerable<string> ProductsWithSharedInstallFolder()
        {
            // Builds a new list on each call holding all eleven constants, so a caller may modify
            // it without affecting later calls.
            return new List<string>
            {
                MainProduct,
                RecordingServer,
                ManagementClient,
                SmartClient64,
                EventServer,
                MobileServer,
                DLNAServer,
                OnvifServer,
                LPRServer,
                SafeKit,
                GatewayService
            };
        }
    }
}
