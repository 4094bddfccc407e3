/*
 * GetKey's result becomes the Application Insights connection string when the client is first
 * created.
 */
namespace VideoOS.Telemetry
{
  public interface ITelemetryKeyProvider
  {
    string GetKey();
  }
}
