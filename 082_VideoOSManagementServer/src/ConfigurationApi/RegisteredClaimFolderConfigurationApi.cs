/*
 * Presents the registered claims of one login provider as a folder in the generic configuration
 * tree. It lists those claims as child items and offers AddRegisteredClaim and
 * RemoveRegisteredClaim methods. A folder path is a "RegisteredClaimFolder" folder path whose
 * parent type is "LoginProvider" and whose id is the provider's GUID; that id drives child listing
 * and claim creation, and it appears in each claim's parent path. Listing first fetches the
 * provider's claim ids, then their data, and converts each claim with
 * RegisteredClaimConfigurationApi. A method is invoked in two steps: GetMethodInputParameters
 * returns the form to fill in, and ExecuteMethod runs the method with the filled item. The folder
 * itself cannot be set or validated.
 */
using System;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.WebService.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Registered Claim Folder configuration via the generic configuration API
    /// </summary>
    [EntityName("ConfigAPIRegisteredClaimFolder")]
    internal class RegisteredClaimFolderConfigurationApi : ConfigurationApiEntityBase
    {
        #region Public methods
        #region Entity methods
        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="item">Configuration item</param>
        /// <param name="path">Configuration item path</param>
        /// <param name="parentPath">Parent path</param>
        /// <returns>Validate result</returns>
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="item">Configuration item</param>
        /// <param name="path">The path for this item</param>
        /// <param name="parentPath">Path for parent</param>
        /// <returns>Validate result</returns>
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Retrieve child items for this item
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="path">Configuration item path</param>
        /// <returns>Configuration item array</returns>
        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext,
            ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            ThrowIfPathInvalid(path);

            // The folder path's id is the login provider GUID, so only that provider's claims are
            // returned.
            string[] claimIds = RegisteredClaim.QueryIdsByLoginProvider(requestContext, path.Id);
            // QueryByIds is skipped when there are no ids, so a provider without claims yields an
            // empty array without a second query.
            RegisteredClaimData[] claims = claimIds.Any()
                ? RegisteredClaim.QueryByIds(requestContext, claimIds)
                : Array.Empty<RegisteredClaimData>();
            // The order and length of the result follow the claims array from QueryByIds, one item
            // per claim.
            ConfigurationItem[] items = new ConfigurationItem[claims.Length];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = RegisteredClaimConfigurationApi.ConvertToConfigurationItem(claims[i]);
            }

            return items;
        }

        /// <summary>
        /// Gets the configuration item
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="path">Configuration item path</param>
        /// <returns>Configuration item</returns>
        public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            ThrowIfPathInvalid(path);

            // The path given to CreateFolderItem is rebuilt from the parent item type and the id,
            // so it names the owning login provider rather than the folder path itself.
            return GroupConfigurationItemFactory.CreateFolderItem("RegisteredClaimFolder", ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id));
        }
        #endregion Entity methods

        #region Method methods
        protected override ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext,
            ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            switch (methodId)
            {
                // The add form starts with an empty name and display name and with CaseSensitive
                // ticked and settable. Its Path is the folder's path, so the filled form returns
                // to this folder for ExecuteMethod.
                case "AddRegisteredClaim":
                {
                    var inputProperty = new ConfigurationItem
                    {
                        ItemType = "InvokeInfo",
                        UIHint = "DirectionVertical",
                        ItemCategory = ItemCategories.Item,
                        DisplayName = ConfigurationApiResources.MethodAddRegisteredClaim,
                        ParentPath = item.ParentPath,
                        Path = item.Path,
                        MethodIds = new[] { "AddRegisteredClaim" },
                        Properties = new[]
                        {
                            GeneralPropertyDefinitions.GetNameProperty(String.Empty, true),
                            RegisteredClaimPropertyDefinition.DisplayNameCreationProperty(String.Empty),
                            RegisteredClaimPropertyDefinition.CaseSensitive(true, true)
                        }
                    };
                    return inputProperty;
                }
                case "RemoveRegisteredClaim":
                {
                    // The removal choices are the current children of this folder, so only claims
                    // of this login provider are offered.
                    ConfigurationItem[] selectionItems = GetChildItems(requestContext, path);
                    return MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                        methodId,
                        ConfigurationApiResources.MethodRemoveRegisteredClaim,
                        nameof(ConfigurationApiResources.MethodRemoveRegisteredClaim),
                        ConfigurationApiResources.MethodRemoveRegisteredClaim,
                        item, selectionItems);
                }
                default:
                    // An unknown method id throws instead of returning an empty form.
                    throw new ArgumentException("Unknown methodId: " + methodId, nameof(methodId));
            }
        }

        protected override ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext,
            ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            // The folder path is checked before either method runs, because its id becomes the
            // login provider of a new claim.
            ThrowIfPathInvalid(path);
            switch (methodId)
            {
                case "AddRegisteredClaim":
                    return AddRegisteredClaim(requestContext, item, path);
                case "RemoveRegisteredClaim":
                    return DeleteRegisteredClaim(requestContext, item);
                default:
                    throw new ArgumentException("Unknown methodId:" + methodId, nameof(methodId));
            }
        }
        #endregion Method methods

        /// <summary>
        /// Throws PathInvalidException if path not valid
        /// </summary>
        /// <param name="path">Path to test</param>
        protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            ThrowIfFolderPathInvalid(path);
        }

        protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
        {
            // This accepts only a top-level login provider item path: the parent item type must be
            // empty but not null, the item type must be "LoginProvider" and the id must be a GUID.
            if (path?.ParentItemType != null && path.ParentItemType.Length == 0 && path.Id != null &&
                path.Id.IsGuid() && path.ItemType == "LoginProvider")
            {
                return;
            }

            throw new PathInvalidException("Invalid claim info folder parent path: " + path?.Text);
        }

        /// <summary>
        /// Builds the folder path under a given provider id; ConvertToConfigurationItem uses it as
        /// each claim's parent path, so both sides must agree on these type names.
        /// </summary>
        public static ConfigurationItemPath Path(string loginProviderId)
        {
            return ConfigurationItemPath.CreateFolderPath("LoginProvider", loginProviderId,
                "RegisteredClaimFolder");
        }

        /// <summary>
        /// Public and static so the claim class can check its parent path with the same rule; the
        /// type names are compared ordinally and the id must be a GUID.
        /// </summary>
        public static void ThrowIfFolderPathInvalid(ConfigurationItemPath path)
        {
            if (path != null && path.IsFolder && string.Equals(path.ParentItemType, "LoginProvider", StringComparison.Ordinal) && path.Id != null &&
                path.Id.IsGuid() && string.Equals(path.ItemType, "RegisteredClaimFolder", StringComparison.Ordinal))
            {
                return;
            }

            throw new PathInvalidException("Invalid claim info folder path: " + path?.Text);
        }

        private static ConfigurationItem AddRegisteredClaim(IGeminiRequestContext requestContext,
            ConfigurationItem item, ConfigurationItemPath path)
        {
            // When the item carries no properties, none of the fields are assigned, so Create
            // receives the parameter object's initial values.
            var parameters = new RegisteredClaimNotValidated();
            if (item.Properties != null)
            {
                parameters.LoginProviderId = path.Id;
                parameters.Name = item.Properties.TryGetPropertyValue("Name", out string nameTemp) ? nameTemp : null;
                parameters.DisplayName = item.Properties.TryGetPropertyValue("DisplayName", out string displayNameTemp) ? displayNameTemp : null;
                // CaseSensitive is read as a nullable bool, and a missing property is passed to
                // Create as null.
                parameters.CaseSensitive = item.Properties.TryGetPropertyValue("CaseSensitive", out bool? caseSensitiveTemp) ? caseSensitiveTemp : null;
            }

            try
            {
                var registeredClaimData = RegisteredClaim.Create(requestContext, parameters.LoginProviderId,
                    parameters.Name, parameters.DisplayName, parameters.CaseSensitive);

                ConfigurationItem registeredClaimResult = RegisteredClaimConfigurationApi.ConvertToConfigurationItem(registeredClaimData);

                // The result carries the new claim's path and a DisplayName property filled from
                // the created data rather than from the request.
                return MethodTypesHelper.CreateInvokeResult(registeredClaimResult, registeredClaimResult.Path,
                    "Result", "Success", true,
                    new[] { RegisteredClaimPropertyDefinition.DisplayNameCreationProperty(registeredClaimData.DisplayName) });
            }
            catch (VmoServerException e)
            {
                // A server error is rethrown as a property error with the same message; the
                // original exception is not attached.
                throw new PropertyInvalidException(e.Message);
            }
        }

        private static ConfigurationItem DeleteRegisteredClaim(IGeminiRequestContext requestContext, ConfigurationItem item)
        {
            // The selected claim's path comes from the filled selection form and is checked as a
            // claim item path, so a folder or malformed selection throws PathInvalidException
            // before anything is deleted.
            ConfigurationItemPath registeredClaimPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
            RegisteredClaimConfigurationApi.ThrowIfItemPathInvalid(registeredClaimPath);
            try
            {
                RegisteredClaim.Delete(requestContext, registeredClaimPath.Id);
            }
            catch (VmoServerException e)
            {
                throw new PropertyInvalidException(e.Message);
            }

            // The result names the deleted claim's path with this folder as its parent and carries
            // no properties or children.
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(new ConfigurationItem
            {
                Path = registeredClaimPath.Text,
                ParentPath = item.Path
            });
        }
        #endregion Public methods
    }
}
