/*
 * Turns telemetry on only when the application is not offline and the server side allows it; the
 * result is fixed once the object is constructed.
 */
namespace VideoOS.Shared.Telemetry
{
    public class TelemetryEnabler : ITelemetryEnabler
    {
        private readonly bool _isTelemetryEnabled;

        public TelemetryEnabler(bool isOffline, bool serverSideTelemetryEnabled)
        {
            _isTelemetryEnabled = !isOffline && serverSideTelemetryEnabled;
        }

        public bool IsTelemetryEnabled => _isTelemetryEnabled;
    }
}
