/*
 * Builds the Configuration API properties that describe one patrolling profile entry: its order, a
 * preset id, speeds, transition times and a wait time, plus the end-preset variants and a flag for
 * customized transitions. Each public method wraps a single value in a settable,
 * non-item-reference Property whose key comes from a constant in this class. Numbers are formatted
 * with invariant culture, so the text does not depend on the server's locale. Most properties use
 * SortKey 100. The End and Init variants reuse the tooltip translation ids of their base
 * properties, so they share help text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class PatrollingProfileDefinition
    {
        internal const string OrderKey = "Order";
        /// <summary>
        /// Integer position of the entry; for example 3 becomes "3".
        /// </summary>
        public static Property OrderProperty(int order)
        {
            return new Property(OrderKey, order.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPatrollingEntryOrder,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPatrollingEntryOrder",
                ToolTipTranslationId = "PropertyPatrollingEntryOrderToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        internal const string SpeedKey = "Speed";
        /// <summary>
        /// The speed is written with invariant culture, so 0.5 becomes "0.5" rather than "0,5". The
        /// ValueTypeInfos range marks 0 to 1 as the accepted span.
        /// </summary>
        public static Property SpeedProperty(double d)
        {
            return new Property(SpeedKey, d.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPatrollingSpeed,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPatrollingSpeed",
                ToolTipTranslationId = "PropertyPatrollingSpeedToolTip",
                UIImportance = UIImportance.Default,
                ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(0, 1),
                SortKey = 100
            };
        }

        /// <summary>
        /// Same shape and 0 to 1 range as SpeedProperty, but keyed by EndSpeedKey. It still uses
        /// the shared speed tooltip id.
        /// </summary>
        public static Property EndSpeedProperty(double d)
        {
            return new Property(EndSpeedKey, d.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPatrollingEndSpeed,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPatrollingEndSpeed",
                ToolTipTranslationId = "PropertyPatrollingSpeedToolTip",
                UIImportance = UIImportance.Default,
                ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(0, 1),
                SortKey = 100
            };
        }

        /// <summary>
        /// Same as SpeedProperty under InitSpeedKey, also with the 0 to 1 range and the shared
        /// speed tooltip.
        /// </summary>
        public static Property InitSpeedProperty(double d)
        {
            return new Property(InitSpeedKey, d.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPatrollingInitSpeed,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPatrollingInitSpeed",
                ToolTipTranslationId = "PropertyPatrollingSpeedToolTip",
                UIImportance = UIImportance.Default,
                ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(0, 1),
                SortKey = 100
            };
        }

        internal const string TransitionTimeKey = "TransitionTime";
        /// <summary>
        /// Takes an integer and declares the value type "Double", so a value of 2 is stored as the
        /// text "2".
        /// </summary>
        public static Property TransitionTimeProperty(int seconds)
        {
            return new Property(TransitionTimeKey, seconds.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPatrollingTransitionTime,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPatrollingTransitionTime",
                ToolTipTranslationId = "PropertyPatrollingTransitionTimeToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Transition-time property keyed by EndTransitionTimeKey. It reuses the transition-time
        /// tooltip id.
        /// </summary>
        public static Property EndTransitionTimeProperty(int seconds)
        {
            return new Property(EndTransitionTimeKey, seconds.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPatrollingEndTransitionTime,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPatrollingEndTransitionTime",
                ToolTipTranslationId = "PropertyPatrollingTransitionTimeToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Transition-time property keyed by InitTransitionTimeKey, with the shared transition-time
        /// tooltip.
        /// </summary>
        public static Property InitTransitionTimeProperty(int seconds)
        {
            return new Property(InitTransitionTimeKey, seconds.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPatrollingInitTransitionTime,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPatrollingInitTransitionTime",
                ToolTipTranslationId = "PropertyPatrollingTransitionTimeToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        internal const string WaitTimeKey = "WaitTime";
        public static Property WaitTimeProperty(int? seconds)
        {
            // A null input falls back to 3000, so WaitTimeProperty(null) produces "3000" and
            // WaitTimeProperty(10) produces "10".
            return new Property(WaitTimeKey, (seconds ?? 3000).ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Double",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPatrollingWaitTime,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPatrollingWaitTime",
                ToolTipTranslationId = "PropertyPatrollingWaitTimeToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        internal const string PresetIdKey = "PresetId";
        /// <summary>
        /// Delegates to the shared enum-property builder with presets as the choices. The current
        /// id is normalized first: null becomes an empty string and letters are lower-cased with
        /// invariant rules, so "Preset-A" is passed as "preset-a".
        /// </summary>
        public static Property PresetIdProperty(string presetId, Dictionary<string, string> presets)
        {
            return GeneralPropertyDefinitions.GetEnumProperty(PresetIdKey,
                                                              (presetId ?? "").ToLowerInvariant(),
                                                              ConfigurationApiResources.PropertyPatrollingPresetId,
                                                              "PropertyPatrollingPresetId",
                                                              "",
                                                              presets);
        }

        internal const string CustomizeTransitionsKey = "CustomizeTransitions";
        public static Property CustomizeTransitionsProperty(bool customizeTransitions)
        {
            // bool formats as "True" or "False"; the "Tick" value type presents it as a check box.
            return new Property(CustomizeTransitionsKey, customizeTransitions.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPatrollingCustomizeTransitions,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPatrollingCustomizeTransitions",
                ToolTipTranslationId = "PropertyPatrollingCustomizeTransitionsToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// These keys are const, so the builders above can use them even though they are declared
        /// further down in the class.
        /// </summary>
        internal const string EndSpeedKey = "EndSpeed";
        internal const string EndTransitionTimeKey = "EndTransitionTime";
        internal const string EndPresetIdKey = "EndPresetId";

        internal const string InitSpeedKey = "InitSpeed";
        internal const string InitTransitionTimeKey = "InitTransitionTime";

        /// <summary>
        /// Works like PresetIdProperty, with the same null-to-empty and lower-casing of the current
        /// id, but under EndPresetIdKey and its own display text.
        /// </summary>
        public static Property EndPresetIdProperty(string presetId, Dictionary<string, string> presets)
        {
            return GeneralPropertyDefinitions.GetEnumProperty(EndPresetIdKey,
                                                              (presetId ?? "").ToLowerInvariant(),
                                                              ConfigurationApiResources.PropertyPatrollingEndPresetId,
                                                              "PropertyPatrollingEndPresetId",
                                                              "",
                                                              presets);
        }
    }
}
