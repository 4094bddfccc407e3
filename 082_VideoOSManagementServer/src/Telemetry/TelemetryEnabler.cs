/*
 * Reports whether telemetry collection is switched on by reading the CollectTelemetryEnabled
 * system setting through the request context it was constructed with.
 */
using VideoOS.Telemetry;

namespace VideoOS.Management.Server.Telemetry
{
    public class TelemetryEnabler : ITelemetryEnabler
    {
        private readonly IGeminiRequestContext requestContext;

        internal TelemetryEnabler(IGeminiRequestContext requestContext)
        {
            this.requestContext = requestContext;
        }
        public bool IsTelemetryEnabled
        {
            get
            {
                bool isTelemetryEnabled;
                // Only text that bool.TryParse reads as true gives true; an empty, null or
                // unparsable setting gives false.
                return bool.TryParse(SystemSetting.GetSystemSetting(requestContext, "CollectTelemetryEnabled"), out isTelemetryEnabled) && isTelemetryEnabled;
            }
        }
    }
}
