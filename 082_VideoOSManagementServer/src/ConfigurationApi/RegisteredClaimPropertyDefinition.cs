/*
 * Builds the Property objects specific to registered claims. CaseSensitive is a tick-box value
 * shown on every claim and offered in the add form, and DisplayName is the text field used in the
 * add form and in its result. Both take their display text from resources, use fixed translation
 * ids and share SortKey 300.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Provides factory methods for all properties used by registered claim entity.
    /// </summary>
    internal static class RegisteredClaimPropertyDefinition
    {
        /// <summary>
        /// Property configured for RegisteredClaim entity holding case sensitive setting.
        /// </summary>
        /// <param name="caseSensitive">Case sensitive value to use as property value.</param>
        /// <param name="isSettable">Flag indicating whether property is settable or not.</param>
        /// <returns>A new property with RegisteredClaim specific configuration.</returns>
        public static Property CaseSensitive(bool caseSensitive, bool isSettable)
        {
            // bool.ToString stores the value as "True" or "False" for the Tick type. Existing
            // claims pass isSettable false and the add form passes true.
            return new Property("CaseSensitive", caseSensitive.ToString())
            {
                ValueType = "Tick",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyRegisteredClaimCaseSensitive,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyRegisteredClaimCaseSensitive",
                ToolTipTranslationId = "PropertyRegisteredClaimCaseSensitiveTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };
        }

        /// <summary>
        /// This is the only job the use of this property is, so literal is OK.
        /// </summary>
        /// <param name="displayName">Display name to use as property value.</param>
        /// <returns>A new property with RegisteredClaim specific configuration.</returns>
        public static Property DisplayNameCreationProperty(string displayName)
        {
            // The key "DisplayName" must match the property name that AddRegisteredClaim reads.
            // The value is stored as given, which is an empty string in the add form and the
            // created claim's display name in the add result.
            return new Property("DisplayName", displayName)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyDisplayName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDisplayName",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };
        }
    }
}
