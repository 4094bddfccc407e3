using System;

using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.Implementation;

namespace VideoOS.Shared.Telemetry
{
    public class PrivacyTelemetryProcessor : ITelemetryProcessor
    {
        private readonly ITelemetryProcessor _next;


        public PrivacyTelemetryProcessor(ITelemetryProcessor next)
        {
            _next = next ?? throw new ArgumentNullException(nameof(next));
        }

        public void Process(ITelemetry item)
        {
            if (item != null)
            {
                item.Context.Cloud.RoleInstance = String.Empty;
                item.Context.GetInternalContext().NodeName = String.Empty;
                item.Context.Location.Ip = "0.0.0.0";
            }
            // Null items are passed on unchanged.
            _next.Process(item);
        }
    }
}
