/*
 * Checks a device against the filter names listed in the "__Filters" rule parameter, and passes it
 * only when every filter in the table holds for that device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class DeviceFilterValidator : ISpecialValidator<Device>
    {
        private readonly IDictionary<string, Func<Device, bool>> _filterValidators;

        public DeviceFilterValidator()
        {
            _filterValidators = new Dictionary<string, Func<Device, bool>>
            {
                { "Ptz", (Device device) => device.SettingUtilities.IsPtzEnabled },
                { "EdgeStorage", (Device device) => device.SettingUtilities.IsEdgeStorageSupported }
            };
        }

        public bool Validate(Device model, IDictionary<string, RuleParameter> parameters)
        {
            // A null dictionary, a missing "__Filters" entry or an empty one means no filtering is
            // requested, so any device passes.
            if (parameters == null || !parameters.TryGetValue("__Filters", out var parameterFilter) || parameterFilter.IsEmpty)
            {
                return true;
            }

            // Unknown filter names are skipped rather than failing. For example, filters {"Ptz",
            // "Foo"} pass a device when IsPtzEnabled is true.
            return parameterFilter.Values.All(filter => !_filterValidators.TryGetValue(filter, out var validator) || validator(model));
        }
    }
}
