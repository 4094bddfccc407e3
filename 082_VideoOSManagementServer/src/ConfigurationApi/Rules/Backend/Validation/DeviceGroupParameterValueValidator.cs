/*
 * Validates a device group id by fetching the group and mapping its DeviceType to an item type
 * through DeviceGroupConfigurationApi. The same group id therefore checks out only against the
 * item type of the kind of devices the group holds. A missing group gives a null type.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class DeviceGroupParameterValueValidator : IValueValidator
    {
        private readonly IDeviceProxy _deviceProxy;

        public DeviceGroupParameterValueValidator(IDeviceProxy deviceProxy)
        {
            _deviceProxy = deviceProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            var deviceGroup = _deviceProxy.QueryDeviceGroupById(requestContext, itemId);
            // The item type comes from the group's DeviceType, not from a fixed string, so groups
            // of different device kinds report different types.
            return deviceGroup != null ? DeviceGroupConfigurationApi.ConvertDeviceTypeToItemType(deviceGroup.DeviceType) : null;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;
            var valueItemType = GetItemType(requestContext, value.ToString(), parameters);
            // The comparison ignores case; a null item type from a missing group never equals a
            // non-null expected type.
            return expectedType.Equals(valueItemType, StringComparison.OrdinalIgnoreCase);
        }
    }
}
