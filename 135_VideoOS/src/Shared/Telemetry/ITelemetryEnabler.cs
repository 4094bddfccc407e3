/*
 * Reports whether telemetry may be sent; TelemetryManager reads it once, when it is constructed.
 */
namespace VideoOS.Shared.Telemetry
{
    public interface ITelemetryEnabler
    {
        bool IsTelemetryEnabled { get; }
    }
}
