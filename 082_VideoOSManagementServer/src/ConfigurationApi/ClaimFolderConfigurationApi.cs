/*
 * Serves the claim folder node that sits under a Role or BasicUser in the configuration tree. It
 * reads the folder item, lists the folder's claims as child items, and runs add and remove claim
 * methods for roles only. GetItem, GetChildItems and ExecuteMethod first pass the path through
 * ThrowIfPathInvalid, which accepts only folder paths whose parent type is "Role" or "BasicUser".
 * Role claims are read and changed through the repository passed to the base class, while basic
 * user claims are read from the BasicUser object itself. Method calls are described by
 * GetMethodInputParameters and carried out by ExecuteMethod, both using the property keys defined
 * in ClaimPropertyDefinition.
 */
using System;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Configuration API object for the dynamic "ClaimFolder" that groups claims under a Role or BasicUser.
    /// </summary>
    [EntityName("ConfigAPIClaimFolder")]
    internal class ClaimFolderConfigurationApi : ClaimConfigurationApiObjectBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClaimFolderConfigurationApi"/> class with default repository.
        /// </summary>
        public ClaimFolderConfigurationApi()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClaimFolderConfigurationApi"/> class with injected repository.
        /// </summary>
        /// <param name="repository">The claim repository.</param>
        internal ClaimFolderConfigurationApi(IClaimRepository repository)
            : base(repository)
        {
        }

        /// <summary>
        /// Set the item. Claim folders do not support direct set; use AddRoleClaim method instead.
        /// </summary>
        /// <param name="requestContext">The context including user security level and language.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The <see cref="ConfigurationItemPath"/> for the item.</param>
        /// <param name="parentPath">The <see cref="ConfigurationItemPath"/> for the parent item.</param>
        /// <returns>The result of the validation, if there are any issues with the configuration trying to be set.</returns>
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Always throws, so a claim folder can never be written as a whole; claims change only
            // through the AddRoleClaim and RemoveRoleClaim methods run by ExecuteMethod.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validate the item. Claim folders do not support direct set; use AddRoleClaim method instead.
        /// </summary>
        /// <param name="requestContext">The context including user security level and language.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The <see cref="ConfigurationItemPath"/> for the item.</param>
        /// <param name="parentPath">The <see cref="ConfigurationItemPath"/> for the parent item.</param>
        /// <returns>An empty array if no validation errors
        /// If validation error(s) are encountered, it is recommended to return one ConfigurationItem for each error and set the ErrorText property.
        /// However, to support old devices, the ConfigurationApi should also handle that only one ConfigurationItem is returned with ErrorText set for the first error.</returns>
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Always throws as well, so callers never receive a validation result for a claim
            // folder, not even an empty one.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the child items under the claim folder.
        /// </summary>
        /// <param name="requestContext">The context including user security level and language.</param>
        /// <param name="path">The <see cref="ConfigurationItemPath"/> for the parent item.</param>
        /// <returns>Child items if any</returns>
        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            // Runs after the null checks, so a null path gives ArgumentNullException rather than
            // PathInvalidException; a path that is not a folder or has another parent type is
            // rejected before any lookup.
            ThrowIfPathInvalid(path);

            Claim[] claims = Array.Empty<Claim>();

            if (string.Equals(path.ParentItemType, "Role", StringComparison.Ordinal))
            {
                // For a role parent, path.Id carries the role name, which is what the repository
                // query expects.
                string roleName = path.Id;
                claims = Repository.QueryRoleClaims(requestContext, roleName);
            }
            else if (string.Equals(path.ParentItemType, "BasicUser", StringComparison.Ordinal))
            {
                BasicUser user = BasicUser.QueryBasicUserById(requestContext, path.Id);
                // A user that cannot be found gives an empty child list instead of an error,
                // unlike GetItem, which throws PathNotFoundException for the same case.
                claims = user?.Claims.ToArray() ?? Array.Empty<Claim>();
            }
            else
            {
                throw new NotSupportedException();
            }

            // One item per claim, in the same order, each converted with the folder path as
            // context; for example, three claims give three items and no claims give an empty
            // array.
            ConfigurationItem[] configurationItems = new ConfigurationItem[claims.Length];
            for (int i = 0; i < configurationItems.Length; i++)
            {
                configurationItems[i] = ConvertToConfigurationItem(claims[i], path);
            }

            return configurationItems;
        }

        /// <summary>
        /// Gets the claim folder item.
        /// </summary>
        /// <param name="requestContext">The context including user security level and language.</param>
        /// <param name="path">The <see cref="ConfigurationItemPath"/> for the item.</param>
        /// <returns>The configuration item for the folder.</returns>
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

            // Both branches also require ItemType to be exactly "ClaimFolder", so any other item
            // type under a valid parent falls through to NotSupportedException.
            if (string.Equals(path.ParentItemType, "Role", StringComparison.Ordinal) &&
                string.Equals(path.ItemType, "ClaimFolder", StringComparison.Ordinal))
            {
                string roleName = path.Id;
                // The role is checked by name before the item is built, so a path that names a
                // missing role fails as not found instead of returning a folder for nothing.
                if (!Role.RoleExists(requestContext, roleName))
                {
                    throw new VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                // The folder item is built against a path that points to the owning role itself,
                // with ItemType "Role" and the role name as Id, rather than against the incoming
                // folder path.
                ConfigurationItemPath roleParentPath = new ConfigurationItemPathBuilder
                {
                    ItemType = "Role",
                    Id = roleName
                }.CreatePath();

                return GroupConfigurationItemFactory.CreateFolderItem("ClaimFolder", roleParentPath);
            }
            else if (string.Equals(path.ParentItemType, "BasicUser", StringComparison.Ordinal) &&
                     string.Equals(path.ItemType, "ClaimFolder", StringComparison.Ordinal))
            {
                // The user is looked up by the Id in the path, and the null check turns a missing
                // user into PathNotFoundException.
                BasicUser user = BasicUser.QueryBasicUserById(requestContext, path.Id);
                if (user == null)
                {
                    throw new VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                ConfigurationItemPath userParentPath = new ConfigurationItemPathBuilder
                {
                    ItemType = "BasicUser",
                    Id = path.Id
                }.CreatePath();

                return GroupConfigurationItemFactory.CreateFolderItem("ClaimFolder", userParentPath);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Offers methods only when the parent is a Role. Both methods take the same three settable
        /// string inputs, which start empty, and differ only in their display text. A BasicUser
        /// parent or any other method id gets ArgumentException, so user claim folders expose no
        /// methods.
        /// </summary>
        protected override ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            if (string.Equals(path.ParentItemType, "Role", StringComparison.Ordinal))
            {
                switch (methodId)
                {
                    case "AddRoleClaim":
                        return MethodTypesHelper.CreateInvokeInfo(methodId,
                            ConfigurationApiResources.MethodAddRoleClaim,
                            item,
                            ClaimPropertyDefinition.LoginProviderIdProperty("", true),
                            ClaimPropertyDefinition.ClaimNameProperty("", true),
                            ClaimPropertyDefinition.ClaimValueProperty("", true));

                    case "RemoveRoleClaim":
                        return MethodTypesHelper.CreateInvokeInfo(methodId,
                            ConfigurationApiResources.MethodRemoveRoleClaim,
                            item,
                            ClaimPropertyDefinition.LoginProviderIdProperty("", true),
                            ClaimPropertyDefinition.ClaimNameProperty("", true),
                            ClaimPropertyDefinition.ClaimValueProperty("", true));
                }
            }

            throw new ArgumentException("Unknown methodId: " + methodId, nameof(methodId));
        }

        /// <summary>
        /// Checks the path first, then uses the same Role-only rule as GetMethodInputParameters, so
        /// the method ids offered there are the ones that can run here.
        /// </summary>
        protected override ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            ThrowIfPathInvalid(path);

            if (string.Equals(path.ParentItemType, "Role", StringComparison.Ordinal))
            {
                switch (methodId)
                {
                    case "AddRoleClaim":
                        return AddRoleClaim(requestContext, item, path);

                    case "RemoveRoleClaim":
                        return RemoveRoleClaim(requestContext, item, path);
                }
            }

            throw new ArgumentException("Unknown methodId:" + methodId, nameof(methodId));
        }

        /// <summary>
        /// Points the base class's path check at the folder-specific rules below.
        /// </summary>
        protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            ThrowIfFolderPathInvalid(path);
        }

        /// <summary>
        /// Accepts only a top-level Role or BasicUser item path. ParentItemType must be an empty
        /// string, not null, and Id must be non-empty. For example, ItemType "Role", Id "R1" and
        /// ParentItemType "" passes, while the same path with a null ParentItemType throws.
        /// </summary>
        protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
        {
            if (path?.ParentItemType != null &&
                path.ParentItemType.Length == 0 &&
                !string.IsNullOrEmpty(path.Id))
            {
                if (string.Equals(path.ItemType, "Role", StringComparison.Ordinal) ||
                    string.Equals(path.ItemType, "BasicUser", StringComparison.Ordinal))
                {
                    return;
                }
            }

            throw new PathInvalidException("Invalid claim folder path: " + path?.Text);
        }

        private static void ThrowIfFolderPathInvalid(ConfigurationItemPath path)
        {
            // The comparison is ordinal and case-sensitive, so a parent type of "role" is
            // rejected. A null path also ends in PathInvalidException, with nothing appended to
            // the message.
            if (path != null && path.IsFolder)
            {
                if (string.Equals(path.ParentItemType, "Role", StringComparison.Ordinal) ||
                    string.Equals(path.ParentItemType, "BasicUser", StringComparison.Ordinal))
                {
                    return;
                }
            }

            throw new PathInvalidException("Invalid claim folder path: " + path?.Text);
        }

        private ConfigurationItem AddRoleClaim(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            // Any of the three inputs that is missing from the request stays null and is passed to
            // the repository as null.
            string id = null;
            string loginProviderId = null;
            string claimName = null;
            string claimValue = null;

            // Get meta-data from parameters
            if (item.Properties != null)
            {
                // These keys must match the names used by ClaimPropertyDefinition, because
                // GetMethodInputParameters builds the method's inputs from those definitions.
                item.Properties.TryGetPropertyValue("ClaimProvider", out loginProviderId);
                item.Properties.TryGetPropertyValue("ClaimName", out claimName);
                item.Properties.TryGetPropertyValue("ClaimValue", out claimValue);
            }

            // Check input paths
            if (!string.Equals(path.ParentItemType, "Role", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The role name is taken from the path, not from the request properties.
            id = path.Id;

            // Existence is checked before the repository call, so an unknown role is reported as
            // not found using the path text.
            if (!Role.RoleExists(requestContext, id))
            {
                throw new VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            try
            {
                // Add item
                Claim created = Repository.AddClaimToRole(requestContext, id, loginProviderId, claimName, claimValue);
                // The returned item is built from the claim the repository gives back, converted
                // the same way as in GetChildItems, so the caller sees the values as stored.
                return MethodTypesHelper.CreateInvokeResult(
                    ConvertToConfigurationItem(created, path),
                    null,
                    "Result",
                    "Success",
                    true);
            }
            catch (VmoServerException)
            {
                // Rethrows without change, so repository errors, including ones that are not
                // VmoServerException, reach the caller as they were thrown.
                throw;
            }
        }

        private ConfigurationItem RemoveRoleClaim(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            // Reads its inputs the same way as AddRoleClaim, so missing values are passed on as
            // null.
            string id = null;
            string loginProviderId = null;
            string claimName = null;
            string claimValue = null;

            // Get meta-data from parameters
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue("ClaimProvider", out loginProviderId);
                item.Properties.TryGetPropertyValue("ClaimName", out claimName);
                item.Properties.TryGetPropertyValue("ClaimValue", out claimValue);
            }

            // Check input paths
            if (!string.Equals(path.ParentItemType, "Role", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            id = path.Id;

            // As in AddRoleClaim, a missing role fails as not found before the repository is
            // called.
            if (!Role.RoleExists(requestContext, id))
            {
                throw new VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            try
            {
                // Remove item
                Repository.RemoveClaimFromRole(requestContext, id, loginProviderId, claimName, claimValue);
                // The repository call gives nothing back, so the result is built from the request
                // item rather than from a stored claim.
                return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
            }
            catch (VmoServerException)
            {
                throw;
            }
        }
    }

    /// <summary>
    /// Predefined property definitions for claim items.
    /// </summary>
    internal static class ClaimPropertyDefinition
    {
        /// <summary>
        /// Each factory builds a string property whose key ("ClaimProvider", "ClaimName" or
        /// "ClaimValue") must match the keys read in AddRoleClaim and RemoveRoleClaim. The sort
        /// keys 100, 200 and 300 place provider, name and value in that order.
        /// GetMethodInputParameters passes an empty starting value with isSettable true.
        /// </summary>
        public static Property LoginProviderIdProperty(string loginProviderId, bool isSettable)
        {
            return new Property("ClaimProvider", loginProviderId)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyClaimLoginProviderId,
                ItemReference = false,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyClaimLoginProviderIdTooltip",
                TranslationId = "PropertyClaimLoginProviderId",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// The claim name definition, placed second by SortKey 200 and read back under the
        /// "ClaimName" key.
        /// </summary>
        public static Property ClaimNameProperty(string claimName, bool isSettable)
        {
            return new Property("ClaimName", claimName)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyClaimName,
                ItemReference = false,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyClaimNameTooltip",
                TranslationId = "PropertyClaimName",
                UIImportance = UIImportance.Default,
                SortKey = 200
            };
        }

        /// <summary>
        /// The claim value definition, placed last by SortKey 300 and read back under the
        /// "ClaimValue" key.
        /// </summary>
        public static Property ClaimValueProperty(string claimValue, bool isSettable)
        {
            return new Property("ClaimValue", claimValue)
            {
                ValueType = "String",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyClaimValue,
                ItemReference = false,
                ServerValidation = false,
                ToolTipTranslationId = "PropertyClaimValueTooltip",
                TranslationId = "PropertyClaimValue",
                UIImportance = UIImportance.Default,
                SortKey = 300
            };
        }
    }
}
