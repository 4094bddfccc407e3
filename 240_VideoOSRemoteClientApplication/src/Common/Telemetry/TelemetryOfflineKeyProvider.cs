/*
 * Picks the telemetry key for the offline player: production, unless the static
 * IsDeveloperEnvironment flag was set beforehand. The constructor copies that flag into
 * IsProductionEnvironment and logs it, so setting the developer flag after construction does not
 * change GetKey.
 */
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Common.Telemetry;

namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    internal class TelemetryOfflineKeyProvider : TelemetryKeyProviderBase
    {
        public static bool IsProductionEnvironment { get; private set; } = true;
        public static bool IsDeveloperEnvironment { get; set; } = false;

        /// <summary>
        /// <see cref="TelemetryOfflineKeyProvider"/>
        /// </summary>
        public TelemetryOfflineKeyProvider()
        {
            IsProductionEnvironment = !IsDeveloperEnvironment;
            Application.Logger.LogInformation("[Telemetry.SmartClientPlayer is active:] {IsProductionEnvironment}", IsProductionEnvironment);
        }

        /// <inheritdoc />
        public override string GetKey()
        {
            return IsProductionEnvironment ? ProductionTelemetryKey : DevelopmentTelemetryKey;
        }
    }
}
