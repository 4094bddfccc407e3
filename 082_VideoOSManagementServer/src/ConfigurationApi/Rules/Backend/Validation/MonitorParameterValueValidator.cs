/*
 * Accepts a monitor id when the monitor proxy finds it. GetItemType returns "Monitor" for a found
 * monitor and null otherwise, and Validate compares that result with the expected type, ignoring
 * case.
 */
using System;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class MonitorParameterValueValidator : IValueValidator
    {
        private readonly IMonitorProxy _monitorProxy;

        public MonitorParameterValueValidator(IMonitorProxy monitorProxy)
        {
            _monitorProxy = monitorProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters = null)
        {
            var monitor = _monitorProxy.QueryMonitor(requestContext, itemId);
            return monitor != null ? "Monitor" : null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters = null)
        {
            // A null expected type fails here. The parameters default to null because the monitor
            // lookup needs only the id, which lets Validate call GetItemType with two arguments.
            if (expectedType == null)
                return false;

            return string.Equals(GetItemType(requestContext, value.ToString()), expectedType, StringComparison.OrdinalIgnoreCase);
        }
    }
}
