/*
 * Validates a PTZ preset id against the presets of the device named by the DeviceId rule
 * parameter. The value passes only when that device's preset list contains a preset whose Id
 * equals the value parsed as a GUID, and the expected type is "PtzPreset", ignoring case.
 */
using System;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using System.Linq;
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class PtzPresetParameterValueValidator : IValueValidator
    {
        private readonly IDeviceProxy _deviceProxy;

        public PtzPresetParameterValueValidator(IDeviceProxy deviceProxy)
        {
            _deviceProxy = deviceProxy;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            // Requires a parameters dictionary holding DeviceId; the preset id alone is not enough
            // to find its device.
            var deviceId = parameters["DeviceId"].Value;
            try
            {
                var presets = _deviceProxy.QueryDevicePtzPresets(requestContext, deviceId);
                // The ?. together with != true treats a null preset list like a list with no
                // match. new Guid(itemId) throws FormatException for a non-GUID id and is
                // evaluated once per preset checked.
                if (presets?.Any(p => p.Id == new Guid(itemId)) != true)
                    return null;
            }
            catch (DeviceNotFoundException)
            {
                // An unknown device means no preset can match, so the id gets no type.
                return null;
            }

            return "PtzPreset";
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            if (expectedType == null)
                return false;

            return string.Equals(GetItemType(requestContext, value.ToString(), parameters), expectedType, StringComparison.OrdinalIgnoreCase);
        }
    }
}
