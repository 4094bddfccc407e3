/*
 * Lets the telemetry manager skip every Track call while this is false.
 */
namespace VideoOS.Telemetry
{
  public interface ITelemetryEnabler
  {
    bool IsTelemetryEnabled { get; }
  }
}
