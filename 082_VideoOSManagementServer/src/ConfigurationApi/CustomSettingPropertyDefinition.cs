using System;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Custom Setting Properties
    /// Helper methods to create Property instances of properties used to get or set values in a CustomSetting object.
    /// </summary>
    internal static class CustomSettingPropertyDefinition
    {
        /// <summary>
        /// Gets the DataXml property.
        /// </summary>
        /// <param name="xml">The setting data XML.</param>
        /// <returns>Property.</returns>
        public static Property GetCustomSettingDataXmlProperty(string xml)
        {
            return new Property("DataXml", xml)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.CustomSettingDataXmlDisplayName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "CustomSettingDataXmlDisplayName",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Gets the DataVersion property.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>Property.</returns>
        public static Property GetDataVersionProperty(int version)
        {
            // The version is written with the invariant culture so it parses back with
            // int.TryParse. It is read-only for display, but SetItem still reads it from the
            // request to detect outdated writes.
            return new Property("DataVersion", version.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.CustomSettingDataVersion,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "CustomSettingDataVersion",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// Gets the LastModifiedUser property.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>Property.</returns>
        public static Property GetLastModifiedUserProperty(String userId)
        {
            return new Property("LastModifiedUser", userId)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.CustomSettingLastModifiedUser,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "CustomSettingLastModifiedUser",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

    }
}
