/*
 * Exposes one login provider through the configuration API as an item of type "LoginProvider" that
 * sits beneath the login provider folder. Reads go through LoginProvider.QueryById and
 * ConvertToConfigurationItem. Writes first pass through ValidateItemInternal, which turns the
 * incoming properties into LoginProviderData with ConvertToLoginProvider and checks them with
 * LoginProvider.UpdateValidation. SetItem calls LoginProvider.Update only after that check passes.
 * The folder class reuses this class's conversion and item path check for its add and remove
 * methods, and this class uses the folder's check for parent paths.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;


namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The LoginProviderConfigurationApi implementes the ApiEntityBase
    /// </summary>
    
    [EntityName("ConfigAPILoginProvider")]
    internal class LoginProviderConfigurationApi : ConfigurationApiEntityBase
    {
        /// <inheritdoc/>
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Filled through the out parameter of ValidateItemInternal, so the properties are
            // parsed once and the same data is reused for the update.
            LoginProviderData loginProviderData;

            ValidateResult validateResult = this.ValidateItemInternal( requestContext, item, path, parentPath, out loginProviderData );
            // A failed validation is handed back unchanged and no update is attempted.
            if( !validateResult.ValidatedOk )
            {
                return validateResult;
            }

            // Update also receives UserNameClaimType, PromptForLogin and Enabled, which
            // ValidateItemInternal converts but does not pass to UpdateValidation.
            LoginProviderData result = LoginProvider.Update( requestContext, loginProviderData.Id, loginProviderData.Name,
                                                             loginProviderData.ClientId, loginProviderData.ClientSecret, loginProviderData.ClientSecretType, 
                                                             loginProviderData.CallbackPath, loginProviderData.Authority,
                                                             loginProviderData.Scopes, loginProviderData.UserNameClaimType, loginProviderData.PromptForLogin, loginProviderData.Enabled);

            // The returned item is rebuilt from the data Update returns rather than from the
            // submitted item. The caller therefore sees the stored state, with ClientSecret
            // blanked as in ConvertToConfigurationItem.
            validateResult = new ValidateResult
                {
                    ValidatedOk = true,
                    ResultItem = LoginProviderConfigurationApi.ConvertToConfigurationItem(result)
                };

            return validateResult;
        }

        /// <inheritdoc />
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // The parsed data is discarded here, because ValidateItem needs only the validation
            // outcome.
            LoginProviderData loginProviderData;
            return this.ValidateItemInternal(requestContext, item, path, parentPath, out loginProviderData);
        }

        /// <summary>
        /// Shared by ValidateItem and SetItem. Null arguments and malformed paths throw instead of
        /// producing a failed ValidateResult. Only an ArgumentException from UpdateValidation can
        /// become a failed result.
        /// </summary>
        private ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, out LoginProviderData loginProvider)
        {
            if( requestContext == null )
            {
                throw new ArgumentNullException( "requestContext" );
            }
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (parentPath == null)
            {
                throw new ArgumentNullException("parentPath");
            }

            // path must be a non-folder LoginProvider item with a GUID id, and parentPath must be
            // a folder whose parent type is "System".
            this.ThrowIfPathInvalid(path);
            this.ThrowIfParentPathInvalid(parentPath);

            // The id is taken from the path and not from any Id property in the item. Enabled is
            // null when the item carries no EnableProperty.
            loginProvider = ConvertToLoginProvider( path.Id, item.EnableProperty?.Enabled, item.Properties );

            try
            {
                LoginProvider.UpdateValidation( requestContext, loginProvider.Id, loginProvider.Name,
                    loginProvider.ClientId, loginProvider.ClientSecret, loginProvider.ClientSecretType, loginProvider.CallbackPath, loginProvider.Authority,
                    loginProvider.Scopes );

                // On success the submitted item itself is echoed back as ResultItem.
                return new ValidateResult { ValidatedOk = true, ResultItem = item };
            }
            catch (ArgumentException ex)
            {
                // ErrorHelper maps the exception onto the item's properties. When it returns null,
                // the bare throw rethrows the original exception with its stack, so unmapped
                // argument errors reach the caller.
                ValidateResult validateResult = ErrorHelper.CreateValidateResult( ex, item.Properties );
                if( validateResult != null )
                {
                    return validateResult;
                }

                throw;
            }
        }

        /// <inheritdoc/>
        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if( requestContext == null )
            {
                throw new ArgumentNullException( "requestContext" );
            }
            if( path == null )
            {
                throw new ArgumentNullException( "path" );
            }

            this.ThrowIfPathInvalid( path );
            // The only child of a login provider is a folder item named "RegisteredClaimFolder"
            // placed under this provider's path, and no data query is made to build it.
            return new[]
            {
                GroupConfigurationItemFactory.CreateFolderItem("RegisteredClaimFolder", path)
            };
        }

        /// <inheritdoc/>
        public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            this.ThrowIfPathInvalid(path);
            // The provider is looked up by the GUID id carried in the already validated path.
            LoginProviderData loginProvider = LoginProvider.QueryById( requestContext, path.Id );
            return ConvertToConfigurationItem( loginProvider );
        }

        /// <inheritdoc/>
        protected override ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            // A single login provider offers no methods, so both method hooks throw
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        protected override ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            LoginProviderConfigurationApi.ThrowIfItemPathInvalid( path );
        }

        /// <summary>
        /// Public so that the folder class can check the path of the item chosen for removal.
        /// </summary>
        public static void ThrowIfItemPathInvalid( ConfigurationItemPath path )
        {
            // The comparison is ordinal, so an ItemType of "loginprovider" fails. A null path also
            // fails here, and the message then ends with an empty path text.
            if( string.Equals( path?.ItemType, "LoginProvider", StringComparison.Ordinal )
                && path.Id.IsGuid() && path.IsFolder == false )
            {
                return;
            }

            throw new PathInvalidException( "Invalid path. Path: " + path?.Text );
        }

        /// <inheritdoc/>
        protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
        {
            // The parent of a login provider must pass the folder class's own folder path check.
            LoginProviderFolderConfigurationApi.ThrowIfFolderPathInvalid( path );
        }

        /// <summary>
        /// Shared conversion from configuration properties to LoginProviderData. Each property
        /// missing from the list leaves its field null. When properties itself is null, only Id and
        /// Enabled are set.
        /// </summary>
        public static LoginProviderData ConvertToLoginProvider( string id, bool? enabled, IEnumerable<Property> properties )
        {
            var result = new LoginProviderData
            {
                Id = id,
                Enabled = enabled,
            };

            if (properties != null)
            {
                result.Name = properties.TryGetPropertyValue( "Name", out string itemName ) ? itemName : null;
                result.ClientId = properties.TryGetPropertyValue( "ClientId", out string clientId ) ? clientId : null;
                result.ClientSecret = properties.TryGetPropertyValue( "ClientSecret", out string clientSecret ) ? clientSecret : null;
                result.ClientSecretType = properties.TryGetPropertyValue( "ClientSecretType", out string clientSecretType ) ? clientSecretType : null;
                result.CallbackPath = properties.TryGetPropertyValue( "CallbackPath", out string callbackPath ) ? callbackPath : null;
                result.Authority = properties.TryGetPropertyValue( "Authority", out string authority ) ? authority : null;
                result.UserNameClaimType = properties.TryGetPropertyValue( "UserNameClaimType", out string userNameClaimType ) ? userNameClaimType : null;
                // Scopes is copied into a new Collection<string>. A missing or null array gives
                // null here, not an empty collection; AddLoginProvider uses an empty one instead.
                result.Scopes = properties.TryGetPropertyValue( "Scopes", out string[] scopes ) && scopes != null
                    ? new System.Collections.ObjectModel.Collection<string>(scopes.ToList()) : null;
                // PromptForLogin stays null when the property is absent or cannot be read as a
                // bool.
                result.PromptForLogin  = properties.TryGetPropertyValue<bool>( "PromptForLogin", out bool? promptForLogin ) ? promptForLogin : null;
            }
            return result;
        }

        /// <summary>
        /// Used by GetItem, SetItem and the folder's GetChildItems and AddLoginProvider, so every
        /// login provider item the API returns has this shape. Path is built from the provider id,
        /// and ParentPath is the folder's canonical path.
        /// </summary>
        public static ConfigurationItem ConvertToConfigurationItem(LoginProviderData loginProvider)
        {
            var configurationItem = new ConfigurationItem
            {
                ItemType = "LoginProvider",
                UIHint = VideoOS.ConfigurationAPI.UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.Item,
                DisplayName = loginProvider.Name,
                Path = ConfigurationItemPath.CreateItemPath("LoginProvider", loginProvider.Id).Text,
                ParentPath = LoginProviderFolderConfigurationApi.Path().Text,
            };

            // EnableProperty is left out entirely when Enabled is null, rather than being reported
            // as false.
            configurationItem.EnableProperty = loginProvider.Enabled == null ? null : GeneralPropertyDefinitions.GetEnabledProperty(loginProvider.Enabled.Value, false);
            // An empty Children array with ChildrenFilled set to false marks the children as not
            // included. Clients obtain them through GetChildItems.
            configurationItem.Children = Array.Empty<ConfigurationItem>();
            configurationItem.ChildrenFilled = false;
            // No methods are advertised, which matches the NotSupportedException thrown by the
            // method hooks above.
            configurationItem.MethodIds = Array.Empty<string>();
            var result = configurationItem;
            // ClientSecret is always sent with a null value, so the stored secret is not returned.
            // ClientSecretHasValue reports only whether a non-empty secret exists; for example, a
            // stored "" or null gives False.
            result.Properties = new[]
            {
                GeneralPropertyDefinitions.GetIdPropertyGuid(loginProvider.Id),
                GeneralPropertyDefinitions.GetNameProperty(loginProvider.Name),
                LoginProviderPropertyDefinition.ClientId( loginProvider.ClientId ),
                LoginProviderPropertyDefinition.ClientSecret( null ),
                LoginProviderPropertyDefinition.ClientSecretType( loginProvider.ClientSecretType ),
                LoginProviderPropertyDefinition.ClientSecretHasValue( string.IsNullOrEmpty( loginProvider.ClientSecret ) == false ),
                LoginProviderPropertyDefinition.Authority( loginProvider.Authority ),
                LoginProviderPropertyDefinition.CallbackPath( loginProvider.CallbackPath ),
                LoginProviderPropertyDefinition.Scopes( loginProvider.Scopes ),
                LoginProviderPropertyDefinition.UserNameClaimType( loginProvider.UserNameClaimType ),
                LoginProviderPropertyDefinition.PromptForLogin( loginProvider.PromptForLogin.Value )
            };

            return result;
        }
    }
}
