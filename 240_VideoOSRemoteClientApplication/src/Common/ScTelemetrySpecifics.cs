/*
 * Supplies string values for telemetry: the license code and SKU from the license info, a version
 * string, the OS description, the primary screen's working-area size and the monitor count. If the
 * license info is null, the license values become empty strings. If the version object is null,
 * the version becomes "1.0.0". Screen values are read from Windows Forms on every access and
 * formatted with the invariant culture, so a 1920 by 1040 working area yields "1920X1040".
 */
using System.Globalization;
using System.Runtime.InteropServices;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.Telemetry;
using Screen = System.Windows.Forms.Screen;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// SmartClient telemetry specifics
    /// </summary>
    public class SCTelemetrySpecifics : ISCTelemetrySpecifics
    {
        /// <summary>
        /// May be null, in which case SLC and SKU return empty strings instead of throwing.
        /// </summary>
        private SystemLicenseInfo _systemLicenseInfo;
        /// <summary>
        /// May be null, in which case ProductDisplayVersion reports "1.0.0".
        /// </summary>
        private readonly SmartClientVersion _smartClientVersion;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="systemLicenseInfo">SystemLicenseInfo object</param>
        /// <param name="smartClientVersion">SmartClientVersion object</param>
        public SCTelemetrySpecifics(SystemLicenseInfo systemLicenseInfo, SmartClientVersion smartClientVersion)
        {
            // Both arguments are stored without null checks because the properties handle null
            // themselves.
            _systemLicenseInfo = systemLicenseInfo;
            _smartClientVersion = smartClientVersion;
        }

        /// <summary>
        /// SLC
        /// </summary>
        public string SLC => _systemLicenseInfo != null ? _systemLicenseInfo.SLC : string.Empty;

        /// <summary>
        /// SKU
        /// </summary>
        public string SKU => _systemLicenseInfo != null ? _systemLicenseInfo.ProductSku : string.Empty;

        /// <summary>
        /// OS description
        /// </summary>
        public string OSFullName => RuntimeInformation.OSDescription;

        /// <summary>
        /// ProductDisplayVersion
        /// </summary>
        public string ProductDisplayVersion => _smartClientVersion != null ? _smartClientVersion.BinaryVersion.ToString() : "1.0.0";

        /// <summary>
        /// Size of primary screen
        /// </summary>
        public string Resolution => string.Format(CultureInfo.InvariantCulture, "{0}X{1}", Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);

        /// <summary>
        /// Number of screens
        /// </summary>
        public string NumberOfMonitors => Screen.AllScreens.Length.ToString(CultureInfo.InvariantCulture);
    }
}
