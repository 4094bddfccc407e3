using VideoOS.Telemetry;

namespace VideoOS.RemoteClient.Application.Common.Telemetry
{
    /// <summary>
    /// Telemetry Enabler for the Smart Client.
    /// </summary>
    public class TelemetryEnabler : ITelemetryEnabler
    {
        private readonly bool _isTelemetryEnabled;

        /// <summary>
        /// The constructor for the Telemetry Enabler.
        /// </summary>
        public TelemetryEnabler(bool isOemBuild, bool isOffline, bool serverSideTelemetryEnabled)
        {
            // Telemetry runs only when all three agree: not an OEM build, online, and enabled on
            // the server.
            _isTelemetryEnabled = !isOemBuild && !isOffline && serverSideTelemetryEnabled;
        }

        /// <inheritdoc />
        public bool IsTelemetryEnabled => _isTelemetryEnabled;
    }
}
