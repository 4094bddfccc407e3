/*
 * Serves the folder that groups the login providers under the system path. The folder itself
 * cannot be set or validated. Its GetItem returns a fixed folder item, and GetChildItems lists the
 * providers from LoginProvider.QueryAll through the item class's converter. Creating and removing
 * providers are configuration API methods that run in two steps. First, GetMethodInputParameters
 * gives the client a template ("AddLoginProvider") or a selection list of the current providers
 * ("RemoveLoginProvider"). Then ExecuteMethod takes the filled-in item back and calls
 * AddLoginProvider or DeleteLoginProvider, which rethrow server errors as
 * PropertyInvalidException.
 */
using System;
using System.Linq;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The LoginProviderFolderConfigurationApi implementes the ApiEntityBase no set method as this api is created by default and it is not editable
    /// </summary>
    [EntityName("ConfigAPILoginProviderFolder")]
    internal class LoginProviderFolderConfigurationApi : ConfigurationApiEntityBase
    {
        /// <inheritdoc />
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // The folder has no editable fields, so both SetItem and ValidateItem throw
            // NotSupportedException.
            throw new NotSupportedException();
        }

        /// <inheritdoc /> 
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override ConfigurationItem[] GetChildItems( IGeminiRequestContext requestContext, ConfigurationItemPath path )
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

            // One item is produced per provider, in the order QueryAll returns them. If QueryAll
            // returns no providers, the result is an empty array.
            var loginProviders = LoginProvider.QueryAll( requestContext );
            var result = new ConfigurationItem[loginProviders.Length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = LoginProviderConfigurationApi.ConvertToConfigurationItem(loginProviders[i]);
            }

            return result;
        }

        /// <inheritdoc />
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

            // The folder item depends on the path only through the validation above and is built
            // fresh on each call.
            return GroupConfigurationItemFactory.CreateFolderItem(
                "LoginProviderFolder", ConfigurationItemPath.CreateSystemPath());
        }

        /// <inheritdoc/>
        protected override ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            switch (methodId)
            {
                case "AddLoginProvider":
                    return
                        new ConfigurationItem
                        {
                            ItemType = "InvokeInfo",
                            UIHint = VideoOS.ConfigurationAPI.UIHints.DirectionVertical,
                            ItemCategory = ItemCategories.Item,
                            DisplayName = Properties.ConfigurationApiResources.MethodAddLoginProvider,
                            ParentPath = "/",
                            Path = Path().Text,
                            MethodIds = new[] {methodId},
                            Properties = new[]
                            {
                                GeneralPropertyDefinitions.GetIdPropertyGuid(Guid.Empty, false),
                                GeneralPropertyDefinitions.GetNameProperty("", true),

                                LoginProviderPropertyDefinition.ClientId( "" ),
                                LoginProviderPropertyDefinition.ClientSecret( "" ),
                                LoginProviderPropertyDefinition.ClientSecretType( "SharedSecret" ),
                                LoginProviderPropertyDefinition.CallbackPath( "/signin-oidc" ),
                                LoginProviderPropertyDefinition.Authority( "https://" ),
                                LoginProviderPropertyDefinition.UserNameClaimType( "" ),
                                LoginProviderPropertyDefinition.Scopes( Enumerable.Empty<string>() ),
                                LoginProviderPropertyDefinition.PromptForLogin( true ),

                                LoginProviderPropertyDefinition.EnableCreationProperty(true)
                            }
                        };

                case "RemoveLoginProvider":
                    // The choices are the providers returned by GetChildItems at this moment, so a
                    // provider added after this call is not offered.
                    var childItems = this.GetChildItems( requestContext, path );
                    return MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                        methodId,
                        Properties.ConfigurationApiResources.MethodRemoveLoginProvider,
                        "MethodRemoveLoginProvider",
                        Properties.ConfigurationApiResources.MethodRemoveLoginProvider,
                        item,
                        childItems);

                default:
                    // Any other method id is rejected with an ArgumentException that names the
                    // parameter.
                    throw new ArgumentException("Unknown methodId: " + methodId, "methodId");
            }
        }

        /// <inheritdoc />
        protected override ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            // Before either method runs, the path must be a folder whose parent type is "System".
            this.ThrowIfPathInvalid(path);
            switch (methodId)
            {
                case "AddLoginProvider":
                    return LoginProviderFolderConfigurationApi.AddLoginProvider(requestContext, item);

                case "RemoveLoginProvider":
                    return LoginProviderFolderConfigurationApi.DeleteLoginProvider(requestContext, item);

                default:
                    throw new ArgumentException("Unknown methodId:" + methodId, "methodId");
            }
        }

        /// <inheritdoc />
        protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            LoginProviderFolderConfigurationApi.ThrowIfFolderPathInvalid( path );
        }

        /// <inheritdoc />
        protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
        {
            // The parent must be the system path itself. ParentItemType and Id must be empty
            // strings rather than null, and ItemType must be exactly "System". For example, a path
            // whose ParentItemType is null fails even though it names no parent type.
            if (path?.ParentItemType != null
                && path.ParentItemType.Length == 0
                && path.Id != null
                && path.Id.Length == 0
                && path.ItemType == "System" )
            {
                return;
            }

            throw new PathInvalidException("Invalid login provider folder path: " + path?.Text);
        }

        /// <summary>
        /// The canonical folder path. It is the ParentPath of every provider item and the Path of
        /// the add template.
        /// </summary>
        public static ConfigurationItemPath Path()
        {
            return ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateSystemPath(), "LoginProviderFolder");
        }

        /// <summary>
        /// Public so that the item class can check that a provider's parent is this folder. The
        /// check requires only a folder whose parent type is "System"; it does not check the
        /// folder's name.
        /// </summary>
        public static void ThrowIfFolderPathInvalid( ConfigurationItemPath path )
        {
            if (path != null
                && path.IsFolder
                && string.Equals( path.ParentItemType, "System", StringComparison.Ordinal ) )
            {
                return;
            }

            throw new PathInvalidException("Invalid login provider folder path: " + path?.Text);
        }

        /// <summary>
        /// Reads the fields by property name instead of calling ConvertToLoginProvider, because the
        /// defaults differ. A missing Scopes becomes an empty collection, and a missing
        /// PromptForLogin or Enabled becomes true. Id and Enabled come from the properties rather
        /// than from the path and EnableProperty.
        /// </summary>
        private static ConfigurationItem AddLoginProvider(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            var loginProvider = new LoginProviderData();
            if (item.Properties != null)
            {
                loginProvider.Id = item.Properties.TryGetPropertyValue("Id", out string id) ? id : null;
                loginProvider.ClientId = item.Properties.TryGetPropertyValue( "ClientId", out string clientId ) ? clientId : null;
                loginProvider.ClientSecret = item.Properties.TryGetPropertyValue( "ClientSecret", out string clientSecret ) ? clientSecret : null;
                loginProvider.ClientSecretType = item.Properties.TryGetPropertyValue( "ClientSecretType", out string clientSecretType ) ? clientSecretType : null;
                loginProvider.CallbackPath = item.Properties.TryGetPropertyValue( "CallbackPath", out string callbackPath ) ? callbackPath : null;
                loginProvider.Authority = item.Properties.TryGetPropertyValue( "Authority", out string authority ) ? authority : null;
                loginProvider.UserNameClaimType = item.Properties.TryGetPropertyValue( "UserNameClaimType", out string userNameClaimType ) ? userNameClaimType : null;
                loginProvider.Scopes = item.Properties.TryGetPropertyValue( "Scopes", out string[] scopes ) && scopes != null
                    ? new System.Collections.ObjectModel.Collection<string>(scopes.ToList()) : new System.Collections.ObjectModel.Collection<string>();
                loginProvider.PromptForLogin = item.Properties.TryGetPropertyValue<bool>( "PromptForLogin", out bool? promptForLogin ) ? promptForLogin : true;


                loginProvider.Name = item.Properties.TryGetPropertyValue("Name", out string itemName) ? itemName : null;
                loginProvider.Enabled = item.Properties.TryGetPropertyValue<bool>("Enabled", out bool? enabled) ? enabled : true;
            }

            // An Id equal to Guid.Empty, the template's default, is compared ignoring case and
            // replaced with null before Create is called.
            if (loginProvider.Id != null && loginProvider.Id.IsGuid()
                && loginProvider.Id.Equals(Guid.Empty.ToString(), StringComparison.OrdinalIgnoreCase) )
            {
                loginProvider.Id = null;
            }

            try
            {
                // PromptForLogin and Enabled are unwrapped with .Value. They are non-null here
                // whenever item.Properties was present, because of the true defaults above.
                var result = LoginProvider.Create( requestContext,
                    loginProvider.Id, loginProvider.Name, 
                    loginProvider.ClientId, loginProvider.ClientSecret, loginProvider.ClientSecretType,
                    loginProvider.CallbackPath, loginProvider.Authority,
                    loginProvider.Scopes, loginProvider.UserNameClaimType, loginProvider.PromptForLogin.Value, loginProvider.Enabled.Value );

                // The new provider is converted like any other provider item. The invoke result
                // carries its path plus an Enabled property built from the stored state.
                var item2 = LoginProviderConfigurationApi.ConvertToConfigurationItem(result);
                return MethodTypesHelper.CreateInvokeResult(item2, item2.Path, "Result", "Success", true,
                    LoginProviderPropertyDefinition.EnableCreationProperty(result.Enabled.Value) );
            }
            catch (Management.Common.VmoServerException ex)
            {
                // The server's message is rethrown as PropertyInvalidException, so the client sees
                // it as invalid input. Exception types other than VmoServerException pass through
                // unchanged.
                throw new PropertyInvalidException(ex.Message);
            }
        }

        private static ConfigurationItem DeleteLoginProvider(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            // This is the path selected from the list built in GetMethodInputParameters. It must
            // be a non-folder LoginProvider path with a GUID id, or PathInvalidException is thrown
            // before anything is deleted.
            var itemToDelete = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            LoginProviderConfigurationApi.ThrowIfItemPathInvalid( itemToDelete );

            try
            {
                LoginProvider.Delete(requestContext,
                    itemToDelete.Id);
            }
            catch (VmoServerException ex)
            {
                throw new PropertyInvalidException(ex.Message);
            }

            // The result identifies the removed provider only by its path and parent path, without
            // properties or children.
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(
                new ConfigurationItem()
                {
                    Path = ConfigurationItemPath.CreateItemPath( "LoginProvider", itemToDelete.Id ).Text,
                    ParentPath = LoginProviderFolderConfigurationApi.Path().Text
                });
        }
    }
}
