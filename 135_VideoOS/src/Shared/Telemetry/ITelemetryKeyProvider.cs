/*
 * Supplies the value that TelemetryManager sets as its Application Insights connection string.
 */
namespace VideoOS.Shared.Telemetry
{
    public interface ITelemetryKeyProvider
    {
        string GetKey();
    }
}
