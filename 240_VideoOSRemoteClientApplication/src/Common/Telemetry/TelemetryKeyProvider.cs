/*
 * Chooses the telemetry key from license data. A null license, or one with a non-empty
 * SLCEnvironment, selects the development key; otherwise the production key is used. The choice is
 * held in a static flag that each construction overwrites and that TelemetrySettings also reads.
 */
using VideoOS.Platform.Common.Telemetry;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    internal class TelemetryKeyProvider : TelemetryKeyProviderBase
    {
        private readonly SystemLicenseInfo _systemLicenseInfo;
        public static bool IsProductionEnvironment { get; private set; } = true;
        
        public TelemetryKeyProvider(SystemLicenseInfo systemLicenseInfo)
        {
            _systemLicenseInfo = systemLicenseInfo;

            if (_systemLicenseInfo == null)
            {
                IsProductionEnvironment = false;
                return;
            }

            IsProductionEnvironment = string.IsNullOrEmpty(_systemLicenseInfo.SLCEnvironment);
        }

        public override string GetKey()
        {
            return IsProductionEnvironment ? ProductionTelemetryKey : DevelopmentTelemetryKey;
        }
    }
}
