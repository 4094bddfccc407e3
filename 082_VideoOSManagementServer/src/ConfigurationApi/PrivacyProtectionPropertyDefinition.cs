/*
 * Holds the property builder for the privacy mask XML used by the privacy protection Configuration
 * API item.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Commonly used Property definitons for PrivacyProtection
    /// </summary>
    internal static class PrivacyProtectionPropertyDefinition
    {
        /// <summary>
        /// The value passes through PropertyTypesHelper.GetValue before it is stored. The
        /// "PrivacyMaskXml" key must match PrivacyProtectionConfigurationApi.PrivacyMaskXml, which
        /// is used when reading updates.
        /// </summary>
        public static Property PrivacyMaskXml(string maskXml)
        {
            return new Property("PrivacyMaskXml", PropertyTypesHelper.GetValue(maskXml))
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyPrivacyMaskXml,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyPrivacyMaskXml",
                ToolTipTranslationId = "PropertyPrivacyMaskXmlToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
