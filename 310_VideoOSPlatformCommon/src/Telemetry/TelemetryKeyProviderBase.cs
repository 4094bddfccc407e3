using VideoOS.Telemetry;

namespace VideoOS.Platform.Common.Telemetry
{
    /// <summary>
    /// Provides telemetry key
    /// </summary>
    public abstract class TelemetryKeyProviderBase : ITelemetryKeyProvider
    {
        /// <summary>
        /// The telemetry application insights key for production use
        /// </summary>
        protected static string ProductionTelemetryKey { get; private set; } = 
            "InstrumentationKey=<production-instrumentation-key>;IngestionEndpoint=https://westeurope-5.in.applicationinsights.azure.com/;LiveEndpoint=https://westeurope.livediagnostics.monitor.azure.com/";
        /// <summary>
        /// The telemetry application insights key for development use
        /// </summary>
        protected static string DevelopmentTelemetryKey { get; private set; } = 
            "InstrumentationKey=<development-instrumentation-key>;IngestionEndpoint=https://westeurope-5.in.applicationinsights.azure.com/;LiveEndpoint=https://westeurope.livediagnostics.monitor.azure.com/";

        /// <summary>
        /// Retrieves the telemetry key
        /// </summary>
        /// <returns>The telemetry key</returns>
        public abstract string GetKey();
    }
}
