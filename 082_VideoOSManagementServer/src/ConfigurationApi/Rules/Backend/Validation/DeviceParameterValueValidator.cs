/*
 * Validates a device id in two stages. First, the device must exist and its DeviceType must map,
 * through the first matching DeviceTypeRelation entry, to the expected item type. Then the
 * injected filter validator receives the device and the rule parameters for further checks.
 * GetDeviceWithItemType does the single lookup and returns the item type and the device together,
 * so Validate and GetItemType share one query path.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class DeviceParameterValueValidator : IValueValidator
    {
        private readonly IDeviceProxy _deviceProxy;
        /// <summary>
        /// Filter checks run only in Validate, after the type match; GetItemType ignores them.
        /// </summary>
        private readonly ISpecialValidator<Device> _filtersValidator;

        public DeviceParameterValueValidator(IDeviceProxy deviceProxy, ISpecialValidator<Device> deviceFilterValidator)
        {
            _deviceProxy = deviceProxy;
            _filtersValidator = deviceFilterValidator;
        }

        public string GetItemType(IGeminiRequestContext requestContext, string itemId, IDictionary<string, RuleParameter> parameters)
        {
            var device = GetDeviceWithItemType(requestContext, itemId);
            return device?.Item1;
        }

        public bool Validate<T>(IGeminiRequestContext requestContext, T value, string expectedType, IDictionary<string, RuleParameter> parameters)
        {
            // A null expectedType is not rejected up front here; it is only tested at the
            // string.Equals check against the mapped item type.
            var device = GetDeviceWithItemType(requestContext, value.ToString());
            if (device == null)
                return false;
            if (!string.Equals(device.Item1, expectedType, StringComparison.OrdinalIgnoreCase))
                return false;
            // Reached only for an existing device whose mapped type matches, so the filters see a
            // real device.
            return _filtersValidator.Validate(device.Item2, parameters);
        }

        private Tuple<string, Device> GetDeviceWithItemType(IGeminiRequestContext requestContext, string itemId)
        {
            var device = _deviceProxy.QueryDeviceById(requestContext, itemId);
            if (device == null)
                return null;
            // Item1 holds the item type and Item2 the device itself, which the filter validator
            // needs.
            return new Tuple<string, Device>(DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == device.DeviceType).ItemType, device);
        }
    }
}
