/*
 * Builds the Property descriptors for the fields of a schedule item: three enum fields whose value
 * is the member's name and whose allowed values are generated from the enum type, three integer
 * fields declared as 0 to int.MaxValue, and two time-of-day doubles declared as 0 to 86399. Every
 * property is settable, has SortKey 100, default UI importance and ServerValidation false, so the
 * ranges travel as metadata rather than being checked here.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using ConfigurationAPI;

    using Management.Common;

    using Properties;

    /// <summary>
    /// Stateless; each call returns a new Property built only from its argument and fixed metadata.
    /// </summary>
    internal static class SchedulePropertyDefinition
    {
        public static Property FrequencyTypeProperty(FrequencyType frequencyType)
        {
            // Enum.ToString gives the member's name, which must match one of the names
            // GetPropertyValueInfoItems lists for the same type; a value with no named member
            // would come out as its number instead.
            return new Property("FrequencyType", frequencyType.ToString())
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyScheduleFrequencyType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyScheduleFrequencyType",
                ToolTipTranslationId = "PropertyScheduleFrequencyTypeToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(FrequencyType))
            };
        }

        /// <summary>
        /// Zero lies inside the declared range; negative values fall outside it, though nothing
        /// here rejects them.
        /// </summary>
        public static Property FrequencyRecurrenceFactorProperty(int frequencyRecurrenceFactor)
        {
            return new Property("FrequencyRecurrenceFactor", PropertyTypesHelper.GetValue(frequencyRecurrenceFactor))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyScheduleFrequencyRecurrenceFactor,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyScheduleFrequencyRecurrenceFactor",
                ToolTipTranslationId = "PropertyScheduleFrequencyRecurrenceFactorToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetIntegerRange(0, int.MaxValue)
            };
        }

        /// <summary>
        /// The int is converted with PropertyTypesHelper.GetValue, as are the other integer and
        /// double fields, while the enum fields use ToString.
        /// </summary>
        public static Property FrequencyIntervalProperty(int frequencyInterval)
        {
            // Accepted range matches the other integer schedule fields.
            return new Property("FrequencyInterval", PropertyTypesHelper.GetValue(frequencyInterval))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyScheduleFrequencyInterval,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyScheduleFrequencyInterval",
                ToolTipTranslationId = "PropertyScheduleFrequencyIntervalToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetIntegerRange(0, int.MaxValue)
            };
        }

        /// <summary>
        /// Same pattern as FrequencyTypeProperty, with the allowed values taken from
        /// FrequencyRelativeInterval.
        /// </summary>
        public static Property FrequencyRelativeIntervalProperty(FrequencyRelativeInterval frequencyRelativeInterval)
        {
            return new Property("FrequencyRelativeInterval", frequencyRelativeInterval.ToString())
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyScheduleFrequencyRelativeInterval,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyScheduleFrequencyRelativeInterval",
                ToolTipTranslationId = "PropertyScheduleFrequencyRelativeIntervalToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(FrequencyRelativeInterval))
            };
        }

        /// <summary>
        /// Same pattern as the other enum fields, with the allowed values taken from
        /// FrequencySubDayType.
        /// </summary>
        public static Property FrequencySubDayTypeProperty(FrequencySubDayType frequencySubDayType)
        {
            return new Property("FrequencySubDayType", frequencySubDayType.ToString())
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyScheduleFrequencySubDayType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyScheduleFrequencySubDayType",
                ToolTipTranslationId = "PropertyScheduleFrequencySubDayTypeToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(FrequencySubDayType))
            };
        }

        /// <summary>
        /// Declared with the same 0 to int.MaxValue range as the other integer schedule fields, so
        /// zero is allowed.
        /// </summary>
        public static Property FrequencySubDayIntervalProperty(int frequencySubDayInterval)
        {
            return new Property("FrequencySubDayInterval", PropertyTypesHelper.GetValue(frequencySubDayInterval))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyScheduleFrequencySubDayInterval,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyScheduleFrequencySubDayInterval",
                ToolTipTranslationId = "PropertyScheduleFrequencySubDayIntervalToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetIntegerRange(0, int.MaxValue)
            };
        }

        /// <summary>
        /// Taking the value in seconds as the parameter name states, 86399 is 24 × 3600 − 1, the
        /// last whole second of a day; e.g. 08:30 is 8 × 3600 + 30 × 60 = 30600.
        /// </summary>
        public static Property ActiveStartTimeOfDayProperty(double activeStartTimeOfDayInSeconds)
        {
            return new Property("ActiveStartTimeOfDay", PropertyTypesHelper.GetValue(activeStartTimeOfDayInSeconds))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyScheduleActiveStartTimeOfDay,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyScheduleActiveStartTimeOfDay",
                ToolTipTranslationId = "PropertyScheduleActiveStartTimeOfDayToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(0, 86399)
            };
        }

        /// <summary>
        /// Same range as the start time; nothing here checks that the end comes after the start.
        /// </summary>
        public static Property ActiveEndTimeOfDayProperty(double activeEndTimeOfDayInSeconds)
        {
            return new Property("ActiveEndTimeOfDay", PropertyTypesHelper.GetValue(activeEndTimeOfDayInSeconds))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyScheduleActiveEndTimeOfDay,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyScheduleActiveEndTimeOfDay",
                ToolTipTranslationId = "PropertyScheduleActiveEndTimeOfDayToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(0, 86399)
            };
        }
    }
}
