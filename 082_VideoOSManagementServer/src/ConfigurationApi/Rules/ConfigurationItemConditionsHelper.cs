/*
 * Builds a list property for picking days of the week, pairing each DayOfWeek value's name with
 * its localized text from the shared map below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules
{
	internal static class ConfigurationItemConditionsHelper
	{
        public static readonly Dictionary<DayOfWeek, string> _daysOfWeekNamesByValue = new Dictionary<DayOfWeek, string>
        {
            { DayOfWeek.Monday, ConfigurationApiResources.PropertyDayTypeEnumMonday},
            { DayOfWeek.Tuesday, ConfigurationApiResources.PropertyDayTypeEnumTuesday},
            { DayOfWeek.Wednesday, ConfigurationApiResources.PropertyDayTypeEnumWednesday},
            { DayOfWeek.Thursday, ConfigurationApiResources.PropertyDayTypeEnumThursday},
            { DayOfWeek.Friday, ConfigurationApiResources.PropertyDayTypeEnumFriday},
            { DayOfWeek.Saturday, ConfigurationApiResources.PropertyDayTypeEnumSaturday},
            { DayOfWeek.Sunday, ConfigurationApiResources.PropertyDayTypeEnumSunday},
        };

        public static Property GetDaysOfWeekConditionProperty(string propertyName, string displayName, string translationId, string values)
        {
            // Enum.GetValues yields all seven days, so each one needs an entry in the map or the
            // indexer throws KeyNotFoundException. The keys are enum names such as "Monday", and
            // the values are the display text.
            var valueTypeInfos = Enum
                .GetValues(typeof(DayOfWeek))
                .Cast<DayOfWeek>()
                .ToDictionary(t => t.ToString(), t => _daysOfWeekNamesByValue[t]);
            return GeneralPropertyDefinitions.GetListProperty(values, propertyName, displayName, translationId, true, valueTypeInfos);
        } 
	}
}
