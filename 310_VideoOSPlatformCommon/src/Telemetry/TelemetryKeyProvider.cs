/*
 * Picks one of the two connection strings defined by the base class, based on the license
 * manager's ProductionEnvironment value.
 */
using VideoOS.Platform.License;

namespace VideoOS.Platform.Common.Telemetry
{
    /// <summary>
    /// Provides telemetry key
    /// </summary>
    public class TelemetryKeyProvider : TelemetryKeyProviderBase
    {
        LicenseManager licenseManager = EnvironmentManager.Instance.LicenseManager;

        /// <summary>
        /// Provides telemetry key
        /// </summary>
        /// <returns></returns>
        public override string GetKey()
        {
            // A null or empty ProductionEnvironment selects the production key, and any other
            // value selects the development key.
            return string.IsNullOrEmpty(licenseManager.ProductionEnvironment)
                ? ProductionTelemetryKey
                : DevelopmentTelemetryKey;
        }
    }
}
