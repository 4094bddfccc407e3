/*
 * Builds the Property descriptors the owner information item and its method forms show, and
 * converts between record ids and property keys. Stored tags become string properties keyed
 * "[id]/fullKey" with a localized "group - name" display name, and UnformatKey reverses that
 * format for ids of 36 characters. The add form uses a TagType choice list and a plain value
 * field, and the remove form lists every stored record as a choice under "ItemSelection".
 */
using System.Collections.Generic;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    // For each property in the configuration item a description (Property) is needed
    // ValueType - valid value Enum (values in ValueTypeInfos) or String
    public static class BasicOwnerInformationPropertyDefinition
    {
        /// <summary>
        /// The tag type property
        /// </summary>
        public const string TagTypeProperty = "TagType";

        /// <summary>
        /// Offers ten "group.Name" choices as an enum; each value passes CheckTagValid, and each
        /// display name comes from GetName.
        /// </summary>
        public static Property BasicOwnerTagTypeProperty()
        {
            Property property = new Property(TagTypeProperty, "")
            {
                Key = TagTypeProperty,
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.BasicOwnerTagTypeDisplayName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "",
                ToolTipTranslationId = "",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = new[]
                {
                    new ValueTypeInfo{Name=GetName("Address","Name"),Value="address.Name"},
                    new ValueTypeInfo{Name=GetName("Address","Address"),Value="address.Address"},
                    new ValueTypeInfo{Name=GetName("Address","State"),Value="address.State"},
                    new ValueTypeInfo{Name=GetName("Address","Phone"),Value="address.Phone"},
                    new ValueTypeInfo{Name=GetName("Address","Country"),Value="address.Country"},
                    new ValueTypeInfo{Name=GetName("Address","ZipCode"),Value="address.ZipCode"},
                    new ValueTypeInfo{Name=GetName("Admin","Name"),Value="admin.Name"},
                    new ValueTypeInfo{Name=GetName("Admin","Address"),Value="admin.Address"},
                    new ValueTypeInfo{Name=GetName("Admin","Phone"),Value="admin.Phone"},
                    new ValueTypeInfo{Name=GetName("Additional","AdditionalInfo"),Value="additional.AdditionalInfo"}
                }

            };
            return property;
        }

        /// <summary>
        /// The key is "[id]/fullKey" so SetItem can recover the record id, and SortKey follows the
        /// stored order, so the display follows that order.
        /// </summary>
        public static Property BasicOwnerTagIdProperty(string id, string group, string fullKey, string key, string value, int order)
        {
            return new Property(FormatKey(id, fullKey), value)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = GetName(group, key),
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "",
                ToolTipTranslationId = "BasicOwnerTagPropertyToolTip",
                UIImportance = UIImportance.Default,
                SortKey = order                
            };
        }

        /// <summary>
        /// Used for the add form's "TagValue" field; the key is used as given, without the "[id]/"
        /// prefix.
        /// </summary>
        public static Property BasicOwnerTagIdProperty(string key, string value, int order)
        {
            return new Property(key, value)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.BasicInfoAddValue,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "",
                ToolTipTranslationId = "BasicOwnerTagPropertyToolTip",
                UIImportance = UIImportance.Default,
                SortKey = order
            };
        }

        public const string SelectToRemoveKey = "SelectToRemove";

        /// <summary>
        /// One choice per record, valued by record id and shown as "Name = Property"; an empty
        /// array yields a list with no choices. The property key is "ItemSelection", the first key
        /// RemoveBasicOwnerInfo looks for.
        /// </summary>
        internal static Property SelectToRemoveProperty(BasicOwnerInfo[] basicOwnerInfoArray)
        {
            List<ValueTypeInfo> eiList = new List<ValueTypeInfo>();
            foreach (var basicOwnerInfo in basicOwnerInfoArray)
            {
                eiList.Add(new ValueTypeInfo
                {
                    Value = basicOwnerInfo.Id,
                    Name = string.Format(CultureInfo.InvariantCulture, "{0} = {1}", basicOwnerInfo.Name, basicOwnerInfo.Property)
                });
            }

            return new Property("ItemSelection", "")
            {
                ValueType = "Enum",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.BasicOwnerRemoveTagDisplayName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "BasicOwnerRemoveTagDisplayName",
                ToolTipTranslationId = "",
                UIImportance = UIImportance.Default,
                ValueTypeInfos = eiList.ToArray(),
                SortKey = 100
            };
        }

        /// <summary>
        /// Returns "group - key" from localized resources. An unknown group leaves the group part
        /// empty, so the result starts with " - ", and an unknown key yields "No translation for: "
        /// followed by the key; "NEW" and "TagValue" share the add-value text.
        /// </summary>
        private static string GetName(string group, string key)
        {
            string g = "";
            string k = "";
            switch (group)
            {
                case "Address":
                    g = ConfigurationApiResources.BasicIfnoGroupAddress;
                    break;
                case "Admin":
                    g = ConfigurationApiResources.BasicIfnoGroupAdmin;
                    break;
                case "Additional":
                    g = ConfigurationApiResources.BasicIfnoGroupAdditional;
                    break;
            }
            switch (key)
            {
                case "Address":
                    k = ConfigurationApiResources.BasicInfoAddress;
                    break;
                case "State":
                    k = ConfigurationApiResources.BasicInfoState;
                    break;
                case "ZipCode":
                    k = ConfigurationApiResources.BasicInfoZipCode;
                    break;
                case "Name":
                    k = ConfigurationApiResources.BasicInfoName;
                    break;
                case "Country":
                    k = ConfigurationApiResources.BasicInfoCountry;
                    break;
                case "Email":
                    k = ConfigurationApiResources.BasicInfoEmail;
                    break;
                case "Phone":
                    k = ConfigurationApiResources.BasicInfoPhone;
                    break;
                case "AdditionalInfo":
                    k = ConfigurationApiResources.BasicInfoAdditionalInfo;
                    break;
                case "NEW":
                case "TagValue":
                    k = ConfigurationApiResources.BasicInfoAddValue;
                    break;
                default:
                    k = "No translation for: " + key;
                    break;
            }

            return string.Format(CultureInfo.InvariantCulture, "{0} - {1}", g, k);
        }

        /// <summary>
        /// A 36-character id X and full key "address.Phone" give "[X]/address.Phone".
        /// </summary>
        private static string FormatKey(string id, string fullKey)
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0}]/{1}", id, fullKey);
        }
        /// <summary>
        /// Expects '[' then a 36-character id, then "]/", so the full key starts at index 39; the
        /// minimum length of 44 requires at least five characters after that. The id characters
        /// themselves are not checked.
        /// </summary>
        internal static bool UnformatKey(string input, out string id, out string fullKey)
        {
            id = "";
            fullKey = "";
            // On failure both outputs are empty strings, never null.
            if (input == null || input.Length < 44)
                return false;

            if (input[0] != '[' || input[37] != ']' || input[38] != '/')
                return false;

            id = input.Substring(1, 36);
            fullKey = input.Substring(39);
            return true;
        }
    }
}
