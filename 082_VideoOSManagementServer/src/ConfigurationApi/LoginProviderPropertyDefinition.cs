/*
 * Builds the Property descriptors for login provider fields, used both in items returned to
 * clients and in the AddLoginProvider template. Each factory sets the property key that the
 * readers look up by name, such as "ClientId", "Scopes" or "Enabled". It also sets the value type,
 * whether the property is settable, a display name from the resources and the translation ids.
 * Every factory uses SortKey 300, UIImportance.Default and ServerValidation false. Boolean values
 * are stored as text through bool.ToString, giving "True" or "False".
 */
using System.Collections.Generic;
using System.Linq;

using VideoOS.ConfigurationAPI;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class LoginProviderPropertyDefinition
    {
        /// <summary>
        /// The key "ClientId" must match the name that ConvertToLoginProvider and AddLoginProvider
        /// read back. Renaming it here would break the round trip between returned items and
        /// submitted ones.
        /// </summary>
        public static Property ClientId(string clientId)
        {
            var result = new Property("ClientId", clientId)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyLoginProviderClientId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLoginProviderClientId",
                ToolTipTranslationId = "PropertyLoginProviderClientIdTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };
            return result;
        }

        /// <summary>
        /// Settable so that clients can write a new secret. Items read back receive this property
        /// with a null value, because ConvertToConfigurationItem passes null.
        /// </summary>
        public static Property ClientSecret(string clientSecret)
        {
            var result = new Property("ClientSecret", clientSecret)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.ProperyLoginProviderClientSecret,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "ProperyLoginProviderClientSecret",
                ToolTipTranslationId = "ProperyLoginProviderClientSecretTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };

            return result;
        }

        public static Property ClientSecretType(string clientSecretType)
        {
            var result = new Property("ClientSecretType", clientSecretType)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyLoginProviderClientSecretType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLoginProviderClientSecretType",
                ToolTipTranslationId = "PropertyLoginProviderClientSecretTypeTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };
            return result;
        }

        /// <summary>
        /// Read-only Tick whose value is isValid.ToString(), so true becomes "True". It tells
        /// clients whether a secret is stored without exposing it.
        /// </summary>
        public static Property ClientSecretHasValue(bool isValid)
        {
            var result = new Property("ClientSecretHasValue", isValid.ToString())
            {
                ValueType = "Tick",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyLoginProviderClientSecretHasValue,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLoginProviderClientSecretHasValue",
                ToolTipTranslationId = "PropertyLoginProviderClientSecretHasValueToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };
            return result;
        }

        /// <summary>
        /// The add template supplies "/signin-oidc" as the default value. Stored values are passed
        /// through as given.
        /// </summary>
        public static Property CallbackPath( string callbackPath )
        {
            var result = new Property("CallbackPath", callbackPath)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyLoginProviderCallbackPath,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLoginProviderCallbackPath",
                ToolTipTranslationId = "PropertyLoginProviderCallbackPathToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };

            return result;
        }

        public static Property Authority(string authority)
        {
            var result = new Property("Authority", authority)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyLoginProviderAuthority,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLoginProviderAuthority",
                ToolTipTranslationId = "PropertyLoginProviderAuthorityTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };
            return result;
        }

        /// <summary>
        /// ToArray enumerates scopes into a new array, so scopes must not be null; a null argument
        /// makes ToArray throw ArgumentNullException. The single ValueTypeInfo entry,
        /// "ArrayValueType", declares that the array elements are strings.
        /// </summary>
        public static Property Scopes( IEnumerable<string> scopes )
        {
            var result = new Property("Scopes", scopes.ToArray())
            {
                ValueType = "Array",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyLoginProviderScopes,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLoginProviderScopes",
                ToolTipTranslationId = "PropertyLoginProviderScopesTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 300,
                ValueTypeInfos = new[]
                {
                    new ValueTypeInfo
                    {
                        Name = "ArrayValueType",
                        Value = "String",
                    }
                }
            };
            return result;
        }

        /// <summary>
        /// Tick value stored as "True" or "False". The readers parse it back with
        /// TryGetPropertyValue&lt;bool&gt;.
        /// </summary>
        public static Property PromptForLogin(bool promptForLogin)
        {
            var result = new Property("PromptForLogin", promptForLogin.ToString())
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyLoginProviderPromptForLogin,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLoginProviderPromptForLogin",
                ToolTipTranslationId = "PropertyLoginProviderPromptForLoginTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };
            return result;
        }

        /// <summary>
        /// A plain settable string. Unlike the other update fields, it is not passed to
        /// UpdateValidation, but Update and Create do receive it.
        /// </summary>
        public static Property UserNameClaimType(string userNameClaimType)
        {
            var result = new Property("UserNameClaimType", userNameClaimType)
            {
                ValueType = "String",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyLoginProviderUserNameClaimType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyLoginProviderUserNameClaimType",
                ToolTipTranslationId = "PropertyLoginProviderUserNameClaimTypeTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };
            return result;
        }

        /// <summary>
        /// The key is "Enabled", which is the name AddLoginProvider reads from the submitted
        /// properties. It is used in the add template and the add result. Unlike the other
        /// factories here, it sets no tooltip translation id.
        /// </summary>
        public static Property EnableCreationProperty(bool enabled)
        {
            var result = new Property("Enabled", enabled.ToString())
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = Properties.ConfigurationApiResources.PropertyGeneralEnabled,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyGeneralEnabled",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };
            return result;
        }
    }
}
