/*
 * Checks a device-settings value against every device a rule targets. Device ids are collected
 * from the DeviceIds parameter and from each group listed in DeviceGroupIds, which the device
 * proxy expands to devices of all types. The settings proxy then validates the value for each
 * collected id. A failed group query makes the whole value invalid, and GetItemType has no item
 * type to report, so it returns null.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class DeviceSettingsParameterValueValidator : IValueValidator
    {
        private readonly IDeviceProxy _deviceProxy;
        private readonly IDeviceSettingsProxy _deviceSettingsProxy;

        public DeviceSettingsParameterValueValidator(IDeviceProxy deviceProxy, IDeviceSettingsProxy deviceSettingsProxy)
        {
            _deviceProxy = deviceProxy;
            _deviceSettingsProxy = deviceSettingsProxy;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            var deviceIdsToCheck = new List<string>();
            try
            {
                // Each parameter is read only when it is present and non-empty, so a rule with
                // neither yields an empty list.
                if (parameters.Any(p => p.Key == "DeviceIds") && !parameters["DeviceIds"].IsEmpty)
                {
                    deviceIdsToCheck.AddRange(parameters["DeviceIds"].Values);
                }

                if (parameters.Any(p => p.Key == "DeviceGroupIds") && !parameters["DeviceGroupIds"].IsEmpty)
                {
                    foreach (var deviceGroupId in parameters["DeviceGroupIds"].Values)
                    {
                        deviceIdsToCheck.AddRange(_deviceProxy.QueryDeviceIdsByDeviceGroup(requestContext, deviceGroupId, DeviceTypeSearch.All));
                    }
                }
            }
            catch (DeviceQueryByDeviceGroupException)
            {
                // A failure to expand any group rejects the value instead of checking only the ids
                // gathered so far.
                return false;
            }

            // All is true for an empty list, so with no target devices the value passes.
            // Otherwise, the first device that rejects the value stops the checks, and an id
            // listed both directly and through a group is checked again.
            return deviceIdsToCheck.All(deviceId => _deviceSettingsProxy.Validate(requestContext, deviceId, value.ToString()));
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            return null;
        }
    }
}
