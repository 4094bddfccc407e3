using System;

namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    /// <summary>
    /// TelemetryOfflinePermission - smart client telemetry settings to be saved in file within temp directory.
    /// </summary>
    public class TelemetryOfflinePermission
    {
        /// <summary>
        /// OfflineTelemetryEnabled - should we collect offline data and send it later.
        /// </summary>
        public bool OfflineTelemetryEnabled { get; set; }

        /// <summary>
        /// DateOfAnswering - permission validation is based on this property.
        /// </summary>
        public DateTime DateOfAnswering { get; set; }
    }
}
