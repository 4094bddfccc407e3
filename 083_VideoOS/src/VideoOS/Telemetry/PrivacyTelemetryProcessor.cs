using System;

using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.Implementation;

namespace VideoOS.Telemetry
{
  /// <summary>
  /// Application Insights telemetry processor that cleans privacy-impacting fields from the telemetry context
  /// before data is sent. It clears the RoleInstance and NodeName fields and replaces the Ip field
  /// with "0.0.0.0".
  /// 
  /// Code to add a new TelemetryProcessor instance into the telemetry client:
  ///    TelemetryConfiguration telemetryConfiguration = new TelemetryConfiguration();
  ///   telemetryConfiguration.ConnectionString = connection string;
  ///
  ///   telemetryConfiguration.DefaultTelemetrySink.TelemetryProcessorChainBuilder.Use(next => new PrivacyTelemetryProcessor(next));
  ///    telemetryConfiguration.DefaultTelemetrySink.TelemetryProcessorChainBuilder.Build();
  ///    _telemetryClient = new TelemetryClient(telemetryConfiguration);
  /// </summary>
  public class PrivacyTelemetryProcessor : ITelemetryProcessor
  {
    private readonly ITelemetryProcessor _next;

    /// <summary>
    /// Initializes a new instance of the <see cref="PrivacyTelemetryProcessor"/> class.
    /// </summary>
    /// <param name="next">Next telemetry processor in chain (from telemetry client)</param>
    public PrivacyTelemetryProcessor(ITelemetryProcessor next)
    {
      // A null next processor would only fail later inside Process, so it is rejected at
      // construction time.
      _next = next ?? throw new ArgumentNullException(nameof(next));
    }

    /// <summary>
    /// Process and clean telemetry elements that may impact privacy.
    /// </summary>
    /// <param name="item">the telemetry being processed.</param>
    public void Process(ITelemetry item)
    {
      // A null item is still forwarded so the rest of the chain decides how to handle it.
      if (item != null)
      {
        // Role instance and node name can carry the machine name, so both are blanked before
        // sending.
        item.Context.Cloud.RoleInstance = string.Empty;
        item.Context.GetInternalContext().NodeName = string.Empty;
        // A fixed address is set so the client does not report the caller's IP.
        item.Context.Location.Ip = "0.0.0.0";
      }
      // Always forwards, including for null items, so that no telemetry is silently dropped by
      // this processor.
      _next.Process(item);
    }
  }
}
