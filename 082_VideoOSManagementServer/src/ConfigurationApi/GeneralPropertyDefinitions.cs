/*
 * Builds the ConfigurationAPI property descriptors that configuration items expose. Each factory
 * sets a key, a string value, a value type tag, a localized display name, a translation id,
 * whether the property can be set and its UI importance. Many factories go through the private
 * GetProperty, which fixes ItemReference and ServerValidation to false and SortKey to 100. The
 * device, list, path and enum factories build Property objects directly so they can add tooltips,
 * ranges or ValueTypeInfo arrays. Short overloads parse or default one argument and forward to a
 * fuller overload, and the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Static factory class for the general and device properties. The display names come from
    /// ConfigurationApiResources, and the matching resource key is passed along as the translation
    /// id so clients can localize the same text.
    /// </summary>
    internal static class GeneralPropertyDefinitions
    {
        /// <summary>
        /// The keys of the general properties (as GetNameProperty and GetDescriptionProperty write them).
        /// </summary>
        internal static class PropertyNames
        {
            public const string Name = "Name";
            public const string Description = "Description";
            public const string Path = "Path";
        }

        /// <summary>
        /// Aliases of the PropertyNames keys, so callers can refer to the Name and Description keys
        /// without naming the nested class.
        /// </summary>
        public const string NamePropertyKey = PropertyNames.Name;
        public const string DescriptionPropertyKey = PropertyNames.Description;

        public static VideoOS.ConfigurationAPI.Property GetIdPropertyGuid(string id)
        {
            // The Guid constructor accepts only a well-formed GUID string; a null or malformed id
            // throws before any property is built.
            return GetIdPropertyGuid(new Guid(id));
        }

        public static VideoOS.ConfigurationAPI.Property GetIdPropertyGuid(Guid id)
        {
            // Defaults the Id to not UI-visible and not settable.
            return GetIdPropertyGuid(id, false);
        }

        public static VideoOS.ConfigurationAPI.Property GetIdPropertyGuid(Guid id, bool uiVisible, bool isSettable = false)
        {
            // The Guid is turned into its string form by PropertyTypesHelper.GetValue. UI
            // importance is 2 when uiVisible is set and 1 otherwise, and the value type tag is
            // "String" even though the source is a Guid.
            return GetProperty("String", "Id", ConfigurationApiResources.PropertyGeneralId,
                PropertyTypesHelper.GetValue(id), "PropertyGeneralId", isSettable, uiVisible ? 2 : 1);
        }

        public static VideoOS.ConfigurationAPI.Property GetIdPropertyInt(string id)
        {
            // Parses with the invariant culture, so the result does not depend on the server
            // locale. For example, "42" becomes 42. A non-numeric string throws FormatException, a
            // value outside the Int32 range throws OverflowException, and a null string yields 0.
            return GetIdPropertyInt(Convert.ToInt32(id, CultureInfo.InvariantCulture));
        }

        public static VideoOS.ConfigurationAPI.Property GetIdPropertyInt(int id)
        {
            return GetIdPropertyInt(id, false);
        }

        public static VideoOS.ConfigurationAPI.Property GetIdPropertyInt(int id, bool uiVisible, bool isSettable = false)
        {
            // Same layout as the Guid Id overload, including the "Id" key and the 2-or-1
            // importance rule, but tagged "Int".
            return GetProperty("Int", "Id", ConfigurationApiResources.PropertyGeneralId, PropertyTypesHelper.GetValue(id),
                "PropertyGeneralId", isSettable, uiVisible ? 2 : 1);
        }

        public static VideoOS.ConfigurationAPI.Property GetNameProperty(string value, bool isSettable)
        {
            // Name is a plain string property with importance 2, set by GetStringProperty.
            return GetStringProperty("Name", value, ConfigurationApiResources.PropertyGeneralName,
                "PropertyGeneralName", isSettable);
        }

        public static VideoOS.ConfigurationAPI.Property GetVersionProperty(string value)
        {
            // Version is always read-only.
            return GetStringProperty("Version", value, ConfigurationApiResources.PropertyGeneralVersion,
                "PropertyGeneralVersion", false);
        }

        public static VideoOS.ConfigurationAPI.Property GetNameProperty(string name)
        {
            // A name is settable unless the two-argument overload is used with false.
            return GetNameProperty(name, true);
        }

        public static VideoOS.ConfigurationAPI.Property GetDescriptionProperty(string description, bool isSettable)
        {
            // Unlike Name, Description is built with UI importance 0.
            return GetProperty("String", "Description", ConfigurationApiResources.PropertyGeneralDescription, description, "PropertyGeneralDescription",
                isSettable, 0);
        }

        public static VideoOS.ConfigurationAPI.Property GetDescriptionProperty(string description)
        {
            // A description is settable by default, like the name.
            return GetDescriptionProperty(description, true);
        }

        public static VideoOS.ConfigurationAPI.Property GetLastModifiedProperty(DateTime lastModified)
        {
            // LastModified and CreatedDate are read-only, with importance 0. The DateTime is
            // converted to text by PropertyTypesHelper.GetValue, not by the caller.
            return GetProperty("DateTime", "LastModified", ConfigurationApiResources.PropertyGeneralLastModified,
                PropertyTypesHelper.GetValue(lastModified), "PropertyGeneralLastModified", false, 0);
        }

        public static VideoOS.ConfigurationAPI.Property GetCreatedDateProperty(DateTime createdDate)
        {
            return GetProperty("DateTime", "CreatedDate", ConfigurationApiResources.PropertyGeneralCreatedDate,
                PropertyTypesHelper.GetValue(createdDate), "PropertyGeneralCreatedDate", false, 0);
        }

        public static VideoOS.ConfigurationAPI.Property GetTimeProperty(string name, string displayName, string value, string translationId, bool isSettable)
        {
            // Time, Int and Tick properties take their value already formatted as a string. Their
            // importance is UIImportance.Default instead of a numeric literal.
            return GetProperty("Time", name, displayName, value, translationId, isSettable, UIImportance.Default);
        }

        public static VideoOS.ConfigurationAPI.Property GetIntProperty(string name, string displayName, string value, string translationId, bool isSettable)
        {
            return GetProperty("Int", name, displayName, value, translationId, isSettable, UIImportance.Default);
        }

        /// <summary>
        /// Shared by the Name and Version properties and by other callers. Every string property
        /// made here has importance 2.
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property GetStringProperty(string name, string value, string displayName, string translationId, bool isSettable)
        {
            return GetProperty("String", name, displayName, value, translationId, isSettable, 2);
        }

        /// <summary>
        /// A read-only string property (what its callers show: an event type's generator, a task's type).
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property GetStringProperty(string name, string value, string displayName, string translationId)
        {
            // Fixes isSettable to false.
            return GetStringProperty(name, value, displayName, translationId, false);
        }

        public static VideoOS.ConfigurationAPI.Property GetTickProperty(string name, string displayName, string value, string translationId, bool isSettable)
        {
            return GetProperty("Tick", name, displayName, value, translationId, isSettable, UIImportance.Default);
        }

        /// <summary>
        /// A read-only tick property (what its callers show: an event type's built-in and global flags).
        /// </summary>
        public static VideoOS.ConfigurationAPI.Property GetTickProperty(string name, string displayName, string value, string translationId)
        {
            // Fixes isSettable to false.
            return GetTickProperty(name, displayName, value, translationId, false);
        }

        public static VideoOS.ConfigurationAPI.Property GetPathProperty(string name, string displayName, string value, IEnumerable<string> itemTypes, string translationId, bool isSettable)
        {
            // Starts from a plain "Path" property with importance 2, then turns it into an item
            // reference.
            var _result = GetProperty("Path", name, displayName, value, translationId, isSettable, 2);
            // Sets Key to the property name explicitly after GetProperty has constructed the
            // object.
            _result.Key = name;
            // ItemReference is set to true here, unlike GetPathSelectionProperty, which leaves it
            // false.
            _result.ItemReference = true;
            // Each allowed item type becomes one ValueTypeInfo named "PathItemType". For example,
            // the types {"Camera","Microphone"} give two entries. An empty sequence gives an empty
            // array, and a null sequence throws from Select.
            _result.ValueTypeInfos = itemTypes.Select(s => new ValueTypeInfo { Name = "PathItemType", Value = s }).ToArray();
            return _result;
        }

        public static VideoOS.ConfigurationAPI.EnablePropertyInfo GetEnabledProperty(bool enabled, bool uiFollowsEnabled)
        {
            // Returns an EnablePropertyInfo rather than a Property, so the enabled flag is carried
            // separately from the property list. UIToFollowEnabled passes the caller's choice
            // through.
            return new VideoOS.ConfigurationAPI.EnablePropertyInfo
                {
                    Enabled = enabled,
                    DisplayName = ConfigurationApiResources.PropertyGeneralEnabled,
                    UIToFollowEnabled = uiFollowsEnabled,
                    TranslationId = "PropertyGeneralEnabled"
                };
        }

        public static VideoOS.ConfigurationAPI.Property GetChannelProperty(int index, int sort)
        {
            // The channel index is written with the invariant culture, and the caller supplies the
            // sort key instead of the fixed 100. The property is always read-only.
            return new VideoOS.ConfigurationAPI.Property("Channel", index.ToString(CultureInfo.InvariantCulture))
                {
                    DisplayName = ConfigurationApiResources.PropertyDeviceChannel,
                    ValueType = "Int",
                    TranslationId = "PropertyDeviceChannel",
                    SortKey = sort,
                    UIImportance = UIImportance.Default,
                    IsSettable = false
                };
        }

        public static VideoOS.ConfigurationAPI.Property GetGisPointProperty(string gisPoint)
        {
            // The GIS point, short name, icon and coverage properties are all settable and use
            // UIImportance.Default. They skip server validation and carry their own tooltip
            // translation ids.
            return new VideoOS.ConfigurationAPI.Property("GisPoint", gisPoint)
            {
                DisplayName = ConfigurationApiResources.PropertyDeviceGisPoint,
                ValueType = "String",
                TranslationId = "PropertyDeviceGisPoint",
                UIImportance = UIImportance.Default,
                IsSettable = true,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyDeviceGisPointToolTip"
            };
        }

        public static VideoOS.ConfigurationAPI.Property GetShortNameProperty(string shortName)
        {
            return new VideoOS.ConfigurationAPI.Property("ShortName", shortName)
            {
                DisplayName = ConfigurationApiResources.PropertyDeviceShortName,
                ValueType = "String",
                TranslationId = "PropertyDeviceShortName",
                UIImportance = UIImportance.Default,
                IsSettable = true,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyDeviceShortNameTooltip"
            };
        }

        public static VideoOS.ConfigurationAPI.Property GetIconProperty(int icon)
        {
            // The icon is an Int value constrained by an integer range from 0 to int.MaxValue, so
            // negative values fall outside the advertised range.
            return new VideoOS.ConfigurationAPI.Property("Icon", icon.ToString(CultureInfo.InvariantCulture))
            {
                DisplayName = ConfigurationApiResources.PropertyDeviceIcon,
                ValueType = "Int",
                TranslationId = "PropertyDeviceIcon",
                UIImportance = UIImportance.Default,
                IsSettable = true,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyDeviceIconTooltip",
                ValueTypeInfos = PropertyTypesHelper.GetIntegerRange(0, int.MaxValue)
            };
        }

        public static VideoOS.ConfigurationAPI.Property GetCoverageDirectionProperty(double coverageDirection)
        {
            // The invariant culture keeps the decimal point fixed. For example, 12.5 is written as
            // "12.5" even on a server whose culture would format it as "12,5". No range is
            // attached to the direction.
            return new VideoOS.ConfigurationAPI.Property("CoverageDirection", coverageDirection.ToString(CultureInfo.InvariantCulture))
            {
                DisplayName = ConfigurationApiResources.PropertyDeviceCoverageDirection,
                ValueType = "Double",
                TranslationId = "PropertyDeviceCoverageDirection",
                UIImportance = UIImportance.Default,
                IsSettable = true,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyDeviceCoverageDirectionTooltip"
            };
        }

        public static VideoOS.ConfigurationAPI.Property GetCoverageDepthProperty(double coverageDepth)
        {
            // Depth is the only coverage property given a range, from 0.0 up to double.MaxValue.
            return new VideoOS.ConfigurationAPI.Property("CoverageDepth", coverageDepth.ToString(CultureInfo.InvariantCulture))
            {
                DisplayName = ConfigurationApiResources.PropertyDeviceCoverageDepth,
                ValueType = "Double",
                TranslationId = "PropertyDeviceCoverageDepth",
                UIImportance = UIImportance.Default,
                IsSettable = true,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyDeviceCoverageDepthTooltip",
                ValueTypeInfos = PropertyTypesHelper.GetDoubleRange(0.0, double.MaxValue)
            };
        }

        public static VideoOS.ConfigurationAPI.Property GetCoverageFieldOfViewProperty(double coverageFieldOfView)
        {
            // Field of view is formatted like the direction and has no range.
            return new VideoOS.ConfigurationAPI.Property("CoverageFieldOfView", coverageFieldOfView.ToString(CultureInfo.InvariantCulture))
            {
                DisplayName = ConfigurationApiResources.PropertyDeviceCoverageFieldOfView,
                ValueType = "Double",
                TranslationId = "PropertyDeviceCoverageFieldOfView",
                UIImportance = UIImportance.Default,
                IsSettable = true,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyDeviceCoverageFieldOfViewTooltip"
            };
        }

        public static VideoOS.ConfigurationAPI.Property GetListProperty(string semicolonSeparatedItems, string name, string displayName, string translationId, bool isSettable)
        {
            // A "Separator" list holds all of its items in one semicolon-separated string value.
            // It uses Summary importance and has no ValueTypeInfos.
            return new VideoOS.ConfigurationAPI.Property(name, semicolonSeparatedItems)
            {
                ValueType = "Separator",
                DisplayName = displayName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = translationId,
                UIImportance = UIImportance.Summary,
                SortKey = 100,
                IsSettable = isSettable
            };
        }

        public static VideoOS.ConfigurationAPI.Property GetListProperty(string semicolonSeparatedItems, string name, string displayName, string translationId, bool isSettable, IDictionary<string, string> valueTypeInfos)
        {
            // Defaults serverValidation to false.
            return GetListProperty(semicolonSeparatedItems, name, displayName, translationId, isSettable, valueTypeInfos, false);
        }

        public static VideoOS.ConfigurationAPI.Property GetListProperty(string semicolonSeparatedItems, string name, string displayName, string translationId, bool isSettable, IDictionary<string, string> valueTypeInfos, bool serverValidation)
        {
            // The dictionary is mapped inverted: each key becomes a ValueTypeInfo's Value and each
            // dictionary value becomes its Name. Pairs with a null value are dropped. For example,
            // {"1":"One","2":null} yields a single entry with Name "One" and Value "1".
            return new VideoOS.ConfigurationAPI.Property(name, semicolonSeparatedItems)
            {
                ValueType = "Separator",
                DisplayName = displayName,
                ItemReference = false,
                ServerValidation = serverValidation,
                TranslationId = translationId,
                UIImportance = UIImportance.Summary,
                SortKey = 100,
                IsSettable = isSettable,
                ValueTypeInfos = valueTypeInfos.Where(pair => pair.Value != null).Select(pair => new ValueTypeInfo
                {
                    Name = pair.Value,
                    Value = pair.Key
                }).ToArray()
            };
        }

        public static VideoOS.ConfigurationAPI.Property GetPathListProperty(string name, string value, string displayName, string translationId, IEnumerable<string> itemTypes)
        {
            // A "PathList" is always settable and marked as an item reference. Allowed item types
            // are listed as "PathItemType" entries, as in GetPathProperty.
            return new VideoOS.ConfigurationAPI.Property(name, value)
            {
                ValueType = "PathList",
                IsSettable = true,
                DisplayName = displayName,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = translationId,
                UIImportance = UIImportance.Summary,
                SortKey = 100,
                ValueTypeInfos = itemTypes.Select(s => new ValueTypeInfo { Name = "PathItemType", Value = s }).ToArray()
            };
        }

        public static string ConvertFromItemTypeToChildItemType(string parentItemType)
        {
            // Any input not matched below is returned unchanged, including types that are not
            // folders and null.
            var result = parentItemType;
            // The seven listed folder types map to the item type they contain. For example,
            // "CameraFolder" becomes "Camera", while "Camera" stays "Camera".
            switch (parentItemType)
            {
                case "CameraFolder":
                    result = "Camera";
                    break;
                case "MicrophoneFolder":
                    result = "Microphone";
                    break;
                case "SpeakerFolder":
                    result = "Speaker";
                    break;
                case "InputEventFolder":
                    result = "InputEvent";
                    break;
                case "OutputFolder":
                    result = "Output";
                    break;
                case "MetadataFolder":
                    result = "Metadata";
                    break;
                case "RuleFolder":
                    result = "Rule";
                    break;
            }
            return result;
        }

        public static VideoOS.ConfigurationAPI.Property GetPathSelectionProperty(string itemType, string propertyName, string displayName)
        {
            // The folder type is translated first, so a selector created for "RuleFolder" offers
            // "Rule" items rather than folders.
            var childItemType = ConvertFromItemTypeToChildItemType(itemType);

            // The property starts with an empty value and an empty translation id, and is not
            // marked as an item reference. The single allowed path item type is the child type.
            return new VideoOS.ConfigurationAPI.Property(propertyName, "")
            {
                ValueType = "Path",
                IsSettable = true,
                DisplayName = displayName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = new[] { new VideoOS.ConfigurationAPI.ValueTypeInfo { Name = "PathItemType", Value = childItemType } }
            };
        }

        public static VideoOS.ConfigurationAPI.Property GetEnumProperty(string propertyName, string value, string displayName, string translationId, string tooltipTranslationId, IDictionary<string, string> members)
        {
            // Defaults serverValidation to false.
            return GetEnumProperty(propertyName, value, displayName, translationId, tooltipTranslationId, members, false);
        }

        public static VideoOS.ConfigurationAPI.Property GetEnumProperty(string propertyName, string value, string displayName, string translationId, string tooltipTranslationId, IDictionary<string, string> members, bool serverValidation)
        {
            // Enum properties are always settable. The allowed members are converted by
            // GetEnumValues, so the same key-to-Value and value-to-Name mapping and the null
            // filtering apply here.
            return new VideoOS.ConfigurationAPI.Property(propertyName, value)
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = displayName,
                ItemReference = false,
                ServerValidation = serverValidation,
                TranslationId = translationId,
                ToolTipTranslationId = tooltipTranslationId,
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = GetEnumValues(members)
            };
        }

        public static VideoOS.ConfigurationAPI.ValueTypeInfo[] GetEnumValuesFromType(Type enumType)
        {
            // The type is checked with NullCheck before IsEnum is read.
            enumType.NullCheck();
            if (!enumType.IsEnum)
            {
                // The message includes the type's full name to show which type was rejected.
                throw new ArgumentException("Not an enum type: " + enumType.FullName);
            }
            // Each enum member's name serves as both the dictionary key and the display name. For
            // example, DayOfWeek yields entries such as Value "Monday", Name "Monday".
            return GetEnumValues(Enum.GetValues(enumType).Cast<object>().Select(s => s.ToString()).ToDictionary(s => s, s => s));
        }

        public static VideoOS.ConfigurationAPI.ValueTypeInfo[] GetEnumValues(IDictionary<string, string> members)
        {
            // The members dictionary is checked with NullCheck before it is enumerated.
            members.NullCheck();
            // Entries with a null display name are left out. The rest become ValueTypeInfos with
            // an empty translation id, Value taken from the key and Name from the dictionary
            // value.
            return members.Where(pair => pair.Value != null).Select(pair => new ValueTypeInfo
            {
                TranslationId = "",
                Value = pair.Key,
                Name = pair.Value
            }).ToArray();
        }

        private static VideoOS.ConfigurationAPI.Property GetProperty(string valueType, string name, string displayName, string value, string translationId,
            bool isSettable, int uiImportance)
        {
            // Shared builder: the caller supplies only the value type, texts, settability and
            // importance. Every result has SortKey 100, no item reference and no server
            // validation.
            return new VideoOS.ConfigurationAPI.Property(name, value)
            {
                ValueType = valueType,
                IsSettable = isSettable,
                DisplayName = displayName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = translationId,
                UIImportance = uiImportance,
                SortKey = 100
            };
        }
    }
}
