/*
 * Supplies the telemetry connection string, choosing between two fixed strings by the environment
 * flag passed at construction.
 */
using VideoOS.Telemetry;

namespace VideoOS.Management.Server.Telemetry
{
    internal class TelemetryKeyProvider : ITelemetryKeyProvider
    {
        private readonly bool _isProductionEnv;
        protected static string ProductionTelemetryKey { get; private set; } = "InstrumentationKey=<production-instrumentation-key>;IngestionEndpoint=https://westeurope-5.in.applicationinsights.azure.com/;LiveEndpoint=https://westeurope.livediagnostics.monitor.azure.com/";
        protected static string DevelopmentTelemetryKey { get; private set; } = "InstrumentationKey=<development-instrumentation-key>;IngestionEndpoint=https://westeurope-5.in.applicationinsights.azure.com/;LiveEndpoint=https://westeurope.livediagnostics.monitor.azure.com/";

        public TelemetryKeyProvider(bool isProductionEnv)
        {
            _isProductionEnv = isProductionEnv;
        }

        /// <summary>
        /// A false flag gives the development string and only a true flag gives the production one;
        /// the flag is readonly, so every call on one provider returns the same string.
        /// </summary>
        public string GetKey()
        {
            if (!_isProductionEnv)
            {
                return DevelopmentTelemetryKey;
            }

            return ProductionTelemetryKey;
        }
    }
}
