/*
 * Validates a patrolling profile id for a rule on a specific device. The DeviceId parameter must
 * be present and name a device that the device proxy finds. Then the profile id must be found by
 * the patrolling profile proxy, and its type "PatrollingProfile" must match the expected type,
 * ignoring case. The profile lookup itself uses only the profile id.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class PatrollingProfileParameterValueValidator : IValueValidator
    {
        private readonly IDeviceProxy _deviceProxy;
        private readonly IPatrollingProfileProxy _patrollingProfileProxy;

        public PatrollingProfileParameterValueValidator(IPatrollingProfileProxy patrollingProfileProxy, IDeviceProxy deviceProxy)
        {
            _patrollingProfileProxy = patrollingProfileProxy;
            _deviceProxy = deviceProxy;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters = null)
        {
            if (expectedType == null)
                return false;

            // Indexing the dictionary throws KeyNotFoundException when DeviceId is absent, and a
            // null dictionary throws too, so callers must supply parameters despite the null
            // default.
            var deviceId = parameters["DeviceId"].Value;
            if (deviceId == null)
                return false;

            // The device is only checked for existence; it is not passed to the profile lookup
            // below.
            var device = _deviceProxy.QueryDeviceById(requestContext, deviceId);
            if (device == null)
                return false;

            return string.Equals(GetItemType(requestContext, value.ToString(), parameters), expectedType, StringComparison.OrdinalIgnoreCase);
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters = null)
        {
            var patrollingProfile = _patrollingProfileProxy.QueryPatrollingProfile(requestContext, itemId);
            return patrollingProfile != null ? "PatrollingProfile" : null;
        }
    }
}
