using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The class contains the Configuration API  specific properties for the AlarmDefinition item
    /// </summary>
    internal static class AlarmDefinitionProperties
    {

        /// <summary>
        /// KeyName for Priority property
        /// </summary>
        public const string PriorityKey = @"Priority";

        /// <summary>
        /// KeyName for SourceList property
        /// </summary>
        public const string SourceListKey = @"SourceList";

        /// <summary>
        /// KeyName for RelatedCameraList property
        /// </summary>
        public const string RelatedCameraListKey = @"RelatedCameraList";

        /// <summary>
        /// KeyName for Owner property
        /// </summary>
        public const string OwnerKey = @"Owner";

        /// <summary>
        /// KeyName for ManagementTimeoutTime property
        /// </summary>
        public const string ManagementTimeoutTimeKey = @"ManagementTimeoutTime";

        /// <summary>
        /// KeyName for ManagementTimeoutEventList property
        /// </summary>
        public const string ManagementTimeoutEventListKey = @"ManagementTimeoutEventList";

        /// <summary>
        /// KeyName for TimeProfile property
        /// </summary>
        public const string TimeProfileKey = @"TimeProfile";

        /// <summary>
        /// KeyName for EventType property
        /// </summary>
        public const string EventTypeKey = @"EventType";

        /// <summary>
        /// KeyName for EnableRule property
        /// </summary>
        public const string EnableRuleKey = @"EnableRule";

        /// <summary>
        /// KeyName for DisableEventList property
        /// </summary>
        public const string DisableEventListKey = @"DisableEventList";

        /// <summary>
        /// KeyName for AlarmCategory property
        /// </summary>
        public const string CategoryKey = @"Category";

        /// <summary>
        /// KeyName for AutoClose property
        /// </summary>
        public const string AutoCloseKey = @"AutoClose";

        /// <summary>
        /// KeyName for EnableEventList property
        /// </summary>
        public const string EnableEventListKey = @"EnableEventList";

        /// <summary>
        /// KeyName for TriggerEventList property
        /// </summary>
        public const string TriggerEventListKey = @"TriggerEventlist";

        /// <summary>
        /// KeyName for RelatedMap property
        /// </summary>
        public const string RelatedMapKey = @"RelatedMap";

        /// <summary>
        /// KeyName for EventTypeGroup property
        /// </summary>
        public const string EventTypeGroupKey = @"EventTypeGroup";

        /// <summary>
        /// KeyName for MapType property
        /// </summary>
        public const string MapTypeKey = @"MapType";

        /// <summary>
        /// KeyName for AssignableToAdmins property
        /// </summary>
        public const string AssignableToAdminsKey = @"AssignableToAdmins";

        /// <summary>
        /// KeyName for RequireReasonOnClose property
        /// </summary>
        public const string RequireReasonOnCloseKey = @"RequireReasonOnClose";

        /// <summary>
        /// KeyName for RequireCommentOnClose property
        /// </summary>
        public const string RequireCommentOnCloseKey = @"RequireCommentOnClose";

        /// <summary>
        /// Create the EventTypeGroup property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <param name="eventTypeGroups">Set of all event type groups - from which to build the valid entries.</param>
        /// <returns>The EventTypeGroup property</returns>
        public static Property EventTypeGroupProperty(Guid val, bool isSettable, IEnumerable<EventServer.Communication.Configuration.EventTypeGroup> eventTypeGroups)
        {
            // Guid.ToString() uses the default hyphenated format. The option values below are
            // built with the same call on each group ID, so a stored value and its option compare
            // as equal strings.
            var property = new Property(EventTypeGroupKey, val.ToString())
            {
                ValueType = @"Enum",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionEventTypeGroup,
                ItemReference = false,
                ServerValidation = true,
                TranslationId = @"PropertyAlarmDefinitionEventTypeGroup",
                ToolTipTranslationId = @"PropertyAlarmDefinitionEventTypeGroupTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = isSettable ? (from @group in eventTypeGroups select new ValueTypeInfo { Name = @group.Name, Value = @group.ID.ToString() }).ToArray() : new ValueTypeInfo[] { },
            };
            return property;
        }
        /// <summary>
        /// Create the EventType property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <param name="eventTypes">The set of event types to build valid entries from.</param>
        /// <returns>The EventType property</returns>
        public static Property EventTypeProperty(string val, bool isSettable, IEnumerable<EventServer.Communication.Configuration.EventType> eventTypes)
        {
            // An empty list stays empty for a read-only property, and it produces an empty array
            // rather than null.
            List<ValueTypeInfo> valueTypes = new List<ValueTypeInfo>();

            // The options are built only for a settable property, so eventTypes is not enumerated
            // when isSettable is false.
            if (isSettable)
            {
                foreach (var evenType in eventTypes)
                {
                    // Each option shows the event type's Message as its name and stores the ID as
                    // text.
                    valueTypes.Add(new ValueTypeInfo { Name = evenType.Message, Value = evenType.ID.ToString() });
                }
            }
            var property = new Property(EventTypeKey, val)
            {
                ValueType = @"Enum",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionEventType,
                ItemReference = false,
                ServerValidation = true,
                TranslationId = @"PropertyAlarmDefinitionEventType",
                ToolTipTranslationId = @"PropertyAlarmDefinitionEventTypeTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = valueTypes.ToArray()
            };
            return property;
        }
        /// <summary>
        /// Create the SourceList property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <param name="itemTypes">The set of all usable items types.</param>
        /// <param name="allowAll">Flag that AllowAllItemType Value Type should be included in ValueTypeInfos.</param>
        /// <returns>The SourceList property</returns>
        public static Property SourceListProperty(string val, bool isSettable, IEnumerable<string> itemTypes, bool allowAll)
        {
            // Every item type becomes a PathItemType entry, in the order the sequence yields them.
            List<ValueTypeInfo> valueTypes = new List<ValueTypeInfo>();

            // Unlike the other list builders, this loop runs whether or not the property is
            // settable. Because of that, itemTypes is always enumerated and must not be null.
            foreach (var itemType in itemTypes)
            {
                valueTypes.Add(new ValueTypeInfo { Name = @"PathItemType", Value = itemType });
            }

            if (allowAll)
            {
                // The allow-all entry is appended after every item type and carries an empty
                // value. It is added only when allowAll is set.
                valueTypes.Add(new ValueTypeInfo { Name = @"PathAllowAllItemType", Value = "" });
            }

            var property = new Property(SourceListKey, val)
            {
                ValueType = @"PathList",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionSourceList,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionSourceList",
                ToolTipTranslationId = @"PropertyAlarmDefinitionSourceListTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = valueTypes.ToArray()
            };
            return property;
        }
        /// <summary>
        /// Create the Priority property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <param name="alarmPriorities">All alarm priorities that exists in the system.</param>
        /// <returns>The Property</returns>
        public static Property PriorityProperty(string val, bool isSettable, IEnumerable<EventServer.Communication.Configuration.AlarmPriority> alarmPriorities)
        {
            // Every option stores the priority Id as text, so the stored val must use the same
            // text form to match.
            List<ValueTypeInfo> valueTypes = new List<ValueTypeInfo>();

            // Priorities are listed only for a settable property. A read-only one gets no options,
            // and alarmPriorities is not enumerated.
            if (isSettable)
            {                
                foreach (var alarmPriority in alarmPriorities)
                {
                    valueTypes.Add(new ValueTypeInfo {Name = alarmPriority.Name, Value=alarmPriority.Id.ToString() });
                }
            }

            var property = new Property(PriorityKey, val)
            {
                ValueType = @"Enum",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionPriority,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionPriority",
                ToolTipTranslationId = @"PropertyAlarmDefinitionPriorityTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = valueTypes.ToArray()
            };
            return property;
        }

        /// <summary>
        /// Create the General.AlarmCategory property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <param name="alarmCategories">All categorys that exists in the system.</param>
        /// <returns>The Property</returns>
        public static Property AlarmCategoryProperty(Guid val, bool isSettable, IEnumerable<EventServer.Communication.Configuration.AlarmCategory> alarmCategories)
        {
            // The category is passed in as a Guid and converted with ToString(), so it has the
            // same format as the option values.
            List<ValueTypeInfo> valueTypes = new List<ValueTypeInfo>();

            // Categories are listed only for a settable property, and alarmCategories is not
            // enumerated otherwise.
            if (isSettable)
            {
                // A leading entry with an empty name and Guid.Empty as its value stands for no
                // category. It makes a definition whose category is Guid.Empty match an option,
                // because val.ToString() produces the same text as this value.
                valueTypes.Add(new ValueTypeInfo { Name = "", Value = Guid.Empty.ToString() });
                foreach (var alarmCategory in alarmCategories)
                {
                    valueTypes.Add(new ValueTypeInfo { Name = alarmCategory.Name, Value = alarmCategory.Id.ToString() });
                }
            }


            // Guid.Empty as val selects the blank leading entry when the property is settable.
            var property = new Property(CategoryKey, val.ToString())
            {
                ValueType = @"Enum",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionCategory,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionCategory",
                ToolTipTranslationId = @"PropertyAlarmDefinitionCategoryTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = valueTypes.ToArray()
            };
            return property;
        }

        /// <summary>
        /// Create the Owner property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Owner</returns>
        public static Property OwnerProperty(string val, bool isSettable)
        {
            // The owner is free text, so no option list is attached.
            var property = new Property(OwnerKey, val)
            {
                ValueType = @"String",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionOwner,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionOwner",
                ToolTipTranslationId = @"PropertyAlarmDefinitionOwnerTip",
                UIImportance = UIImportance.Summary,
                SortKey=100
            };
            return property;
        }

        /// <summary>
        /// Create the RelatedMap property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <param name="mapData">The maps to build valid entries from.</param>
        /// <returns>The Related MAP</returns>
        public static Property RelatedMapProperty(string val, bool isSettable, Dictionary<string, MapUpdateData> mapData)
        {
            // val is stored as given. To select the blank entry it must equal
            // Guid.Empty.ToString().
            List<ValueTypeInfo> valueTypes = new List<ValueTypeInfo>();

            // The maps are listed only for a settable property, and mapData is not touched
            // otherwise.
            if (isSettable)
            {
                // A leading entry with an empty name and Guid.Empty as its value stands for no
                // related map. It is always first in the list, before any real map.
                valueTypes.Add(new ValueTypeInfo { Name = "", Value = Guid.Empty.ToString() });
                foreach (var selectedMapData in mapData.Values)
                {
                    // Map ids are already strings and are used as given. The order of the entries
                    // follows the dictionary's value order, and the dictionary keys are not used.
                    valueTypes.Add(new ValueTypeInfo { Name = selectedMapData.Name, Value = selectedMapData.Id });
                }
            }

            var property = new Property(RelatedMapKey, val)
            {
                ValueType = @"Enum",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionRelatedMap,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionRelatedMap",
                ToolTipTranslationId = @"PropertyAlarmDefinitionRelatedMapTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = valueTypes.ToArray()
            };
            return property;
        }

        /// <summary>
        /// Create the MapType property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Map Type</returns>
        public static Property MapTypeProperty(int val, bool isSettable)
        {
            List<ValueTypeInfo> valueTypes = new List<ValueTypeInfo>();

            if (isSettable)
            {
                // Option values are the integer map type as text. The stored value must be one of
                // these for the client to show a selection, and the list is filled only when the
                // property is settable.
                valueTypes.Add(new ValueTypeInfo { Name = @"None", Value = "0" });
                valueTypes.Add(new ValueTypeInfo { Name = @"Map", Value = "1" });
                valueTypes.Add(new ValueTypeInfo { Name = @"Smart Map", Value = "2" });
            }

            // The invariant culture keeps the stored digits in the same form as the "0", "1" and
            // "2" option values. For example, 2 is stored as "2" and selects Smart Map.
            var property = new Property(MapTypeKey, val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = @"Enum",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionMapType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionMapType",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = valueTypes.ToArray()
            };
            return property;
        }

        /// <summary>
        /// Create the EnableRule
        /// </summary>
        /// <param name="val">the value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Enable Rule</returns>
        public static Property EnableRuleProperty(EventServer.Communication.Configuration.EnableRule val, bool isSettable)
        {
            // The options are filled only for a settable property. A read-only one returns an
            // empty array.
            var valueTypes = new List<ValueTypeInfo>();
            if (isSettable)
            {
                valueTypes = new List<ValueTypeInfo>();
                valueTypes.Add(new ValueTypeInfo { Name = @"Always", Value = "0" });
                // The option name reuses TimeProfileKey, so renaming that key also changes the
                // name shown for this choice.
                valueTypes.Add(new ValueTypeInfo { Name = TimeProfileKey, Value = "1" });
                valueTypes.Add(new ValueTypeInfo { Name = @"EventTriggered", Value = "2" });
            }

            // The enum is cast to its underlying integer and written with the invariant culture so
            // the stored text has the same form as the "0", "1" and "2" option values below. For
            // example, an EnableRule whose underlying value is 1 is stored as "1" and selects the
            // TimeProfile entry. If the enum's numbering and these option values drift apart, the
            // current value no longer matches any option.
            var property = new Property(EnableRuleKey, ((int)val).ToString(CultureInfo.InvariantCulture))
            {
                ValueType = @"Enum",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionEnableRule,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionEnableRule",
                ToolTipTranslationId = @"PropertyAlarmDefinitionEnableRuleTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = valueTypes.ToArray()
            };

            return property;
        }

        /// <summary>
        /// Create the EnableEventList property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Enable Event List</returns>
        public static Property EnableEventListProperty(string val, bool isSettable)
        {
            // Only user-defined events and input events are offered as path item types for
            // enabling the alarm. The list is the same whether or not the property is settable.
            var property = new Property(EnableEventListKey, val)
            {
                ValueType = @"PathList",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionEnableEventList,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionEnableEventList",
                ToolTipTranslationId = @"PropertyAlarmDefinitionEnableEventListTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = new[]
                {
                    new ValueTypeInfo { Name = @"PathItemType", Value = @"UserDefinedEvent" },
                    new ValueTypeInfo { Name = @"PathItemType", Value = @"InputEvent" }
                }

            };

            return property;
        }

        /// <summary>
        /// Create the RelatedCameraList property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Related Cameras</returns>
        public static Property RelatedCameraListProperty(string val, bool isSettable)
        {
            // Only cameras can be chosen as related items.
            var property = new Property(RelatedCameraListKey, val)
            {
                ValueType = @"PathList",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionRelatedCameraList,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionRelatedCameraList",
                ToolTipTranslationId = @"PropertyAlarmDefinitionRelatedCameraListTip",
                UIImportance = UIImportance.Summary,
                SortKey = 100,
                ValueTypeInfos = new[]
                {
                    new ValueTypeInfo { Name = @"PathItemType", Value = @"Camera" },
                }

            };

            return property;
        }

        /// <summary>
        /// Create the DisableEventList property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Disable Event List</returns>
        public static Property DisableEventListProperty(string val, bool isSettable)
        {
            // These are the same two path item types offered for the enable list, so an event kind
            // that can enable an alarm can also disable it.
            var property = new Property(DisableEventListKey, val)
            {
                ValueType = @"PathList",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionDisableEventList,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionDisableEventList",
                ToolTipTranslationId = @"PropertyAlarmDefinitionDisableEventListTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = new[]
                {
                    new ValueTypeInfo { Name = @"PathItemType", Value = @"UserDefinedEvent" },
                    new ValueTypeInfo { Name = @"PathItemType", Value = @"InputEvent" }
                }

            };

            return property;
        }

        /// <summary>
        /// Create the Management Timeout Time property
        /// </summary>
        /// <param name="timeSpan">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Management Timeout Time </returns>
        public static Property TimeLimitProperty(TimeSpan timeSpan, bool isSettable)
        {
            // TimeSpan.ToString() uses the culture-independent constant format. For example, 1
            // hour 30 minutes becomes "01:30:00", and 1 day 2 hours becomes "1.02:00:00". Whatever
            // reads this property back must parse that format.
            var property = new Property(ManagementTimeoutTimeKey, timeSpan.ToString())
            {
                ValueType = @"String",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionManagementTimeoutTime,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionManagementTimeoutTime",
                ToolTipTranslationId = @"PropertyAlarmDefinitionManagementTimeoutTimeTip",
                UIImportance = UIImportance.Summary,
                SortKey=121
            };
            return property;
        }

        /// <summary>
        /// Create the ManagementTimeOutEventList property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Management Time Out Event List</returns>
        public static Property ManagementTimeOutEventListProperty(string val, bool isSettable)
        {
            // This list offers user-defined events and outputs, unlike the enable and disable
            // lists, which offer inputs.
            var property = new Property(ManagementTimeoutEventListKey, val)
            {
                ValueType = @"PathList",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionManagementTimeOutEventList,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionManagementTimeOutEventList",
                ToolTipTranslationId = @"PropertyAlarmDefinitionManagementTimeOutEventListTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = new[]
                {
                    new ValueTypeInfo { Name = @"PathItemType", Value = @"UserDefinedEvent" },
                    new ValueTypeInfo { Name = @"PathItemType", Value = @"Output" }
                }

            };

            return property;
        }

        /// <summary>
        /// Create the TriggerEventList property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Trigger Event List</returns>
        public static Property TriggerEventListProperty(string val, bool isSettable)
        {
            // Trigger events offer the same item types as the management timeout list.
            var property = new Property(TriggerEventListKey, val)
            {
                ValueType = @"PathList",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionTriggerEventList,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionTriggerEventList",
                ToolTipTranslationId = @"PropertyAlarmDefinitionTriggerEventListTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = new[]
                {
                    new ValueTypeInfo { Name = @"PathItemType", Value = @"UserDefinedEvent" },
                    new ValueTypeInfo { Name = @"PathItemType", Value = @"Output" }
                }

            };

            return property;
        }

        /// <summary>
        /// Create the TimeProfileKey property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Time Profile</returns>
        public static Property TimeProfileProperty(string val, bool isSettable)
        {
            // An empty or null value is passed through unchanged, so an unset time profile stays
            // empty instead of becoming a path with no identifier. Only a non-empty identifier is
            // wrapped into a TimeProfile item path, because the property is a Path and the client
            // expects path text rather than a bare id.
            if (!string.IsNullOrEmpty(val))
                val = ConfigurationItemPath.CreateItemPath(TimeProfileKey, val).Text;

            // ValueType Path holds a single item, unlike the PathList properties, which hold
            // several.
            var property = new Property(TimeProfileKey, val)
            {
                ValueType = @"Path",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionTimeProfile,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionTimeProfile",
                ToolTipTranslationId = @"PropertyAlarmDefinitionTimeProfileTip",
                UIImportance = UIImportance.Summary,
                SortKey=100,
                ValueTypeInfos = new[]
                {
                    new ValueTypeInfo { Name = @"PathItemType", Value = TimeProfileKey }
                }

            };

            return property;
        }

        /// <summary>
        /// Create the AutoCloseKey property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <param name="messageName">The name inserted into the display name.</param>
        /// <returns>The Auto Close Property</returns>
        public static Property AutoCloseProperty(bool val, bool isSettable, string messageName)
        {
            // bool.ToString gives "True" or "False", which is the text stored for this Tick
            // property.
            var property = new Property(AutoCloseKey, val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = @"Tick",
                IsSettable = isSettable,
                DisplayName =
                    String.Format(Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionAutoClose, messageName),
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionAutoClose",
                ToolTipTranslationId = @"PropertyAlarmDefinitionAutoCloseTip",
                UIImportance = UIImportance.Summary,
                SortKey=100
            };
            return property;
        }

        /// <summary>
        /// Create the AssignableToAdmins property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Assignable To Admins Property</returns>
        public static Property AssignableToAdminsProperty(bool val, bool isSettable)
        {
            // The flag is stored as "True" or "False".
            var property = new Property(AssignableToAdminsKey, val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = @"Tick",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionAssignableToAdmins,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionAssignableToAdmins",
                ToolTipTranslationId = @"PropertyAlarmDefinitionAssignableToAdminsTip",
                UIImportance = UIImportance.Summary,
                SortKey=100
            };
            return property;
        }

        /// <summary>
        /// Create the RequireReasonOnCloseKey property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Require Reason On Close Property</returns>
        public static Property RequireReasonOnCloseProperty(bool val, bool isSettable)
        {
            // The flag is stored as "True" or "False".
            var property = new Property(RequireReasonOnCloseKey, val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = @"Tick",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionRequireReasonOnClose,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionRequireReasonOnClose",
                ToolTipTranslationId = @"PropertyAlarmDefinitionRequireReasonOnCloseTip",
                UIImportance = UIImportance.Summary,
                SortKey=100
            };
            return property;
        }

        /// <summary>
        /// Create the RequireCommentOnCloseKey property
        /// </summary>
        /// <param name="val">The value to return. This is what will actually be stored in the configuration.</param>
        /// <param name="isSettable">Boolean indicating that the property is writeable.</param>
        /// <returns>The Require Comment On Close Property</returns>
        public static Property RequireCommentOnCloseProperty(bool val, bool isSettable)
        {
            // The flag is stored as "True" or "False".
            var property = new Property(RequireCommentOnCloseKey, val.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = @"Tick",
                IsSettable = isSettable,
                DisplayName = Server.Properties.ConfigurationApiResources.PropertyAlarmDefinitionRequireCommentOnClose,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = @"PropertyAlarmDefinitionRequireCommentOnClose",
                ToolTipTranslationId = @"PropertyAlarmDefinitionRequireCommentOnCloseTip",
                UIImportance = UIImportance.Summary,
                SortKey=100
            };
            return property;
        }
    }
}
