/*
 * Exposes one registered claim as a leaf item in the generic configuration tree. It reads the
 * claim by numeric id, validates and applies changes to its name and display name, and converts
 * claim data into ConfigurationItem form. SetItem and ValidateItem share one validation path: it
 * checks the arguments and both paths, then asks RegisteredClaim.UpdateValidation to vet the new
 * values, and only after that passes does SetItem call RegisteredClaim.Update. A claim path is a
 * "RegisteredClaim" item with an integer id, and its parent must be the claim folder of a login
 * provider, which the folder class checks. The static Path, ThrowIfItemPathInvalid and
 * ConvertToConfigurationItem helpers are also used by the folder class to list, create and delete
 * claims.
 */
using System;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.WebService.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Registered claim communication via the generic configuration API
    /// </summary>
    [EntityName("ConfigAPIRegisteredClaim")]
    internal class RegisteredClaimConfigurationApi : ConfigurationApiEntityBase
    {
        #region Public methods
        #region Entity methods
        /// <summary>
        /// Update existing registered claim
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="item">Configuration item</param>
        /// <param name="path">Configuration item path</param>
        /// <param name="parentPath">Parent path</param>
        /// <returns>Validate result</returns>
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Validation runs first so that a rejected update comes back as a non-OK result with
            // property errors and never reaches RegisteredClaim.Update; null arguments and bad
            // paths throw instead of returning.
            ValidateResult validateResult = ValidateItemInternal(requestContext, item, path, parentPath);
            if (!validateResult.ValidatedOk)
            {
                return validateResult;
            }

            // A missing Name property becomes null. The same extraction happens in
            // ValidateItemInternal, so the value that was validated is the value written.
            // CaseSensitive is never read here, so SetItem cannot change it.
            string name = item.Properties.TryGetPropertyValue("Name", out string nameTemp) ? nameTemp : null;

            // The update is keyed by path.Id, already checked to parse as an integer, and the
            // display name is taken from the item's own DisplayName rather than from a property.
            var result = RegisteredClaim.Update(requestContext, path.Id, name, item.DisplayName);
            // The returned item is rebuilt from the data that Update hands back, so the caller
            // sees the stored values, not the submitted ones.
            validateResult = new ValidateResult { ValidatedOk = true, ResultItem = ConvertToConfigurationItem(result) };
            return validateResult;
        }

        /// <summary>
        /// Validate ConfigurationItem
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="item">Configuration item</param>
        /// <param name="path">The path for this item</param>
        /// <param name="parentPath">Path for parent</param>
        /// <returns>Validate result</returns>
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            return ValidateItemInternal(requestContext, item, path, parentPath);
        }

        /// <summary>
        /// Used by both ValidateItem and SetItem. Argument and path problems always throw; only an
        /// ArgumentException from UpdateValidation can become a returned failure result.
        /// </summary>
        private ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }

            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }

            if (parentPath == null)
            {
                throw new ArgumentNullException(nameof(parentPath));
            }

            // The item path must be a non-folder "RegisteredClaim" path with an integer id, and
            // the parent must be a valid claim folder path under a login provider.
            ThrowIfPathInvalid(path);
            ThrowIfParentPathInvalid(parentPath);

            try
            {
                string name = item.Properties.TryGetPropertyValue("Name", out string nameTemp) ? nameTemp : null;
                RegisteredClaim.UpdateValidation(requestContext, path.Id, name, item.DisplayName);
                // On success the submitted item is returned unchanged as the result item.
                return new ValidateResult { ValidatedOk = true, ResultItem = item };
            }
            catch (ArgumentException e)
            {
                // ErrorHelper tries to map the exception onto the item's properties; if it returns
                // null, the bare throw rethrows the original exception with its stack trace
                // intact.
                ValidateResult errorResult = ErrorHelper.CreateValidateResult(e, item.Properties);
                if (errorResult != null)
                {
                    return errorResult;
                }

                throw;
            }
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

            // A claim has no children, so a valid path always yields an empty array; this agrees
            // with ChildrenFilled = true in ConvertToConfigurationItem.
            return Array.Empty<ConfigurationItem>();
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

            RegisteredClaimData registeredClaim = RegisteredClaim.QueryById(requestContext, path.Id);
            return ConvertToConfigurationItem(registeredClaim);
        }
        #endregion Entity methods

        #region Method methods
        protected override ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext,
            ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            throw new NotSupportedException();
        }

        protected override ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext,
            ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            throw new NotSupportedException();
        }
        #endregion Method methods

        /// <summary>
        /// Configuration item path
        /// </summary>
        /// <param name="claimId">The claim id</param>
        /// <returns>Path</returns>
        public static ConfigurationItemPath Path(int claimId)
        {
            // The invariant culture keeps the id free of culture-specific formatting, so 42
            // becomes "42", which the invariant int.TryParse in ThrowIfItemPathInvalid accepts.
            return Path(claimId.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Configuration item path
        /// </summary>
        /// <param name="claimId">The claim id</param>
        /// <returns>Path</returns>
        public static ConfigurationItemPath Path(string claimId)
        {
            return ConfigurationItemPath.CreateItemPath("RegisteredClaim", claimId);
        }

        /// <summary>
        /// Throws PathInvalidException if path not valid
        /// </summary>
        /// <param name="path">Path to test</param>
        protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            ThrowIfItemPathInvalid(path);
        }

        /// <summary>
        /// Public and static so the folder class can check a selected claim path before deleting
        /// it.
        /// </summary>
        public static void ThrowIfItemPathInvalid(ConfigurationItemPath path)
        {
            // All three conditions must hold: an ordinal exact match on "RegisteredClaim", an id
            // that parses as an integer, and a non-folder path. An id such as "12.5" or "abc"
            // fails. A null path also fails through the null-conditional and is reported with
            // empty text.
            if (string.Equals(path?.ItemType, "RegisteredClaim", StringComparison.Ordinal) && int.TryParse(path.Id, NumberStyles.Integer, CultureInfo.InvariantCulture, out _) && !path.IsFolder)
            {
                return;
            }

            throw new PathInvalidException("Invalid path. Path: " + path?.Text);
        }

        protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
        {
            RegisteredClaimFolderConfigurationApi.ThrowIfFolderPathInvalid(path);
        }

        public static ConfigurationItem ConvertToConfigurationItem(RegisteredClaimData registeredClaim)
        {
            // ParentPath is built from the claim's login provider id, so each claim points back to
            // the folder that lists it. CaseSensitive is created read-only, matching SetItem never
            // reading it, and MethodIds is empty because no methods are supported on a claim.
            var item = new ConfigurationItem
            {
                ItemType = "RegisteredClaim",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = registeredClaim.DisplayName,
                ParentPath = RegisteredClaimFolderConfigurationApi.Path(registeredClaim.LoginProviderId.ToString()).Text,
                Path = Path(registeredClaim.Id).Text,
                Children = Array.Empty<ConfigurationItem>(),
                ChildrenFilled = true,
                MethodIds = Array.Empty<string>(),
                Properties = new[]
                {
                    GeneralPropertyDefinitions.GetIdPropertyInt(registeredClaim.Id),
                    GeneralPropertyDefinitions.GetNameProperty(registeredClaim.Name),
                    RegisteredClaimPropertyDefinition.CaseSensitive(registeredClaim.CaseSensitive, false)
                }
            };

            return item;
        }
        #endregion Public methods
    }
}
