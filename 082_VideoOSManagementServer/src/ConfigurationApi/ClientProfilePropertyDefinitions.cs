/*
 * Builds the ConfigurationAPI Property objects that describe client profile settings: a read-only
 * default-profile flag, enum, string, image and caller-typed setting values, a lock flag paired
 * with each setting, and a disabled view layouts path list. Each factory returns a new Property
 * with ItemReference and ServerValidation set to false. Display names come either from resources
 * or from the setting specification's localized name. For enum settings, the private converter
 * turns the specification's control elements into the list of allowed choices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Common.SharedComponent.ClientProfile;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class ClientProfilePropertyDefinitions
    {
        public const string IsDefaultProfileKey = "IsDefaultProfile";

        public const string DisabledViewLayoutsKey = "DisabledViewLayouts";

        public static Property IsDefaultProfileProperty(bool isDefault)
        {
            // IsSettable is false, so clients can read this flag but not change it; the bool is
            // converted to its text form by PropertyTypesHelper.GetValue and typed as Tick.
            return new Property(IsDefaultProfileKey, PropertyTypesHelper.GetValue(isDefault))
            {
                ValueType = "Tick",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyIsDefaultProfile,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyIsDefaultProfile",
                UIImportance = UIImportance.Default,
                SortKey = 1
            };
        }

        public static Property GenericEnumProperty(ClientProfileSettingSpecification spec, string defaultValue)
        {
            // The key is the setting's ID, so each setting maps to one property; a null default
            // becomes an empty string here and in the other string-valued setting factories.
            return new Property(spec.ID, defaultValue ?? "")
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = spec.LocalizedName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = string.Empty,
                UIImportance = UIImportance.Default,
                SortKey = 1,
                ValueTypeInfos = ConvertControlEnum(spec.Control)
            };
        }

        public static Property GenericStringProperty(ClientProfileSettingSpecification spec, string defaultValue)
        {
            return new Property(spec.ID, defaultValue ?? "")
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = spec.LocalizedName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = string.Empty,
                UIImportance = UIImportance.Default,
                SortKey = 1
            };
        }

        /// <summary>
        /// The caller supplies the value type and its infos, for settings that the fixed-type
        /// factories here do not describe.
        /// </summary>
        public static Property GenericProperty(ClientProfileSettingSpecification spec, string valueType, ValueTypeInfo[] valueTypeInfos, string defaultValue)
        {
            return new Property(spec.ID, defaultValue ?? "")
            {
                ValueType = valueType,
                IsSettable = true,
                DisplayName = spec.LocalizedName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = string.Empty,
                UIImportance = UIImportance.Default,
                SortKey = 1,
                ValueTypeInfos = valueTypeInfos
            };
        }

        public static Property GenericImageProperty(ClientProfileSettingSpecification spec, string defaultValue)
        {
            Property property = new Property(spec.ID, defaultValue ?? "");
            property.ValueType = "String";
            property.IsSettable = true;
            property.DisplayName = spec.LocalizedName;
            property.ItemReference = false;
            property.ServerValidation = false;
            property.TranslationId = string.Empty;
            property.UIImportance = UIImportance.Default;
            property.SortKey = 1;
            // The single ImageAsBase64 entry with an empty value marks this String-typed property
            // as carrying an image; the stored value itself remains a string.
            property.ValueTypeInfos = new ValueTypeInfo[]
            {
                new ValueTypeInfo(){ Name = "ImageAsBase64", Value = ""}
            };
            return property;
        }

        public static Property LockedProperty(ClientProfileSettingSpecification spec, bool defaultLocked)
        {
            // The key appends "Locked" to the setting ID, so a setting with ID "X" gets a lock
            // flag keyed "XLocked" beside its value property; the display name joins the localized
            // setting name and a resource postfix, using invariant-culture formatting.
            return new Property(spec.ID + "Locked", PropertyTypesHelper.GetValue(defaultLocked))
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", spec.LocalizedName, Properties.ConfigurationApiResources.ClientProfileLockedPropertyPostfix),
                ItemReference = false,
                ServerValidation = false,
                TranslationId = string.Empty,
                UIImportance = UIImportance.Default,
                SortKey = 1
            };
        }

        public static Property ViewLayoutProperty(string pathList)
        {
            // Unlike the setting factories, pathList is not replaced when null; it is passed to
            // the constructor and assigned to Value again below, and SortKey 100 is higher than
            // the 1 used by every other property built here.
            Property property = new Property(DisabledViewLayoutsKey, pathList);
            property.ValueType = "PathList";
            property.IsSettable = true;
            property.DisplayName = Properties.ConfigurationApiResources.PropertyClientProfileDisabledViewLayouts;
            property.UIImportance = UIImportance.Default;
            property.SortKey = 100;
            property.ItemReference = false;
            property.ServerValidation = false;
            property.TranslationId = "PropertyClientProfileDisabledViewLayouts";
            property.ToolTipTranslationId = "PropertyClientProfileDisabledViewLayoutsToolTip";
            property.Value = pathList;
            // The PathItemType entry with value Layout tags the items in this path list as
            // layouts.
            property.ValueTypeInfos = new[]
            {
                new ValueTypeInfo(){ Name = "PathItemType", Value = "Layout"},
            };
            return property;
        }

        private static ValueTypeInfo[] ConvertControlEnum(ClientProfileControlSpecification control)
        {
            List<ValueTypeInfo> list = new List<ValueTypeInfo>();
            // Each control element becomes one choice in the original order, with the localized
            // name as the label and the element ID as the stored value; a control with no elements
            // yields an empty array.
            foreach (ClientProfileControlValueSpecification value in control.Elements)
            {
                list.Add(new ValueTypeInfo
                {
                    Name = value.LocalizedName,
                    Value = value.ID
                });
            }
            return list.ToArray();
        }

    }
}
