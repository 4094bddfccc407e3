/*
 * Exposes a camera's privacy protection settings through the Configuration API. A camera's
 * PrivacyProtectionFolder holds one PrivacyProtection item, whose properties are an Id and the
 * PrivacyMaskXml, together with an enable flag. Every entry point validates its paths with
 * ThrowIfPathInvalid before doing anything else. Reads go through
 * DevicePrivacyProtection.QueryPrivacyProtectionById and
 * ConvertToPrivacyProtectionConfigurationItem. Writes pass through ValidateItemInternal first,
 * which extracts the mask and enable flag and runs the server-side validation, before
 * DevicePrivacyProtection.UpdatePrivacyProtection is called. Method invocation is not supported.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Definitions;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Privacy Protection is a child item forming part of the Camera
    /// </summary>
    [EntityName("ConfigAPIPrivacyProtection")]
    [EntityName("ConfigAPIPrivacyProtectionFolder")]
    internal class PrivacyProtectionConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Looks up the record before checking the item type, so an unknown id reports PathNotFound
        /// even when the type would be unsupported. A folder path yields exactly one
        /// PrivacyProtection item, an item path yields an empty array, and any other type throws
        /// NotSupportedException.
        /// </summary>
        public ConfigurationItem[] GetChildItems(
            IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            ThrowIfPathInvalid(path);

            var itemType = path.ItemType;
            var id = path.Id;

            var privacyProtection = DevicePrivacyProtection.QueryPrivacyProtectionById(requestContext, id);
            if (privacyProtection == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // Folder types are compared case-insensitively here, while SetItem and ValidateItem
            // compare "PrivacyProtection" with exact case.
            if (string.Equals(itemType, "PrivacyProtectionFolder", StringComparison.OrdinalIgnoreCase))
            {
                return new[] { ConvertToPrivacyProtectionConfigurationItem(path, privacyProtection) };
            }
            if (string.Equals(itemType, "PrivacyProtection", StringComparison.OrdinalIgnoreCase))
            {
                return new ConfigurationItem[]{}; // No child of type PrivacyProtection
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// A folder path is answered without touching stored data: the folder item is built from
        /// the path's parent type and id. For an item path, the record is loaded, and the item's
        /// ParentPath is set to a Camera "PrivacyProtectionFolder" path that uses the same id as
        /// the record.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext,
                                         ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            ThrowIfPathInvalid(path);

            if (string.Equals(path.ItemType, "PrivacyProtectionFolder", StringComparison.OrdinalIgnoreCase))
            {
                var camPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);
                return GroupConfigurationItemFactory.CreateFolderItem("PrivacyProtectionFolder", camPath);
            }

            var id = path.Id;
            var privacyProtection = DevicePrivacyProtection.QueryPrivacyProtectionById(requestContext, id);
            if (privacyProtection == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            return ConvertToPrivacyProtectionConfigurationItem(ConfigurationItemPath.CreateFolderPath("Camera", privacyProtection.Id, "PrivacyProtectionFolder"), privacyProtection);
        }

        /// <summary>
        /// Always throws, because this item exposes no methods; Convert sets MethodIds to an empty
        /// array.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext,
                                              ConfigurationItem item, ConfigurationItemPath path,
                                              ConfigurationItemPath parentPath, string method)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validation runs first, and a failed ValidateResult is returned to the caller instead of
        /// being thrown. Only after it passes is the update applied, with the extracted enable flag
        /// and mask XML. A null flag or mask here means the caller did not supply it. The returned
        /// item is rebuilt from the stored record under the caller's parentPath.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item,
                                      ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (!string.Equals(path.ItemType, "PrivacyProtection", StringComparison.Ordinal))
            {
                throw new NotSupportedException();
            }

            string privacyMaskXml;
            bool? enabled;
            ValidateResult validateResult = ValidateItemInternal(requestContext, item, path, out enabled, out privacyMaskXml);
            if (!validateResult.ValidatedOk)
            {
                return validateResult;
            }

            try
            {
                DevicePrivacyProtection privacyProtection = DevicePrivacyProtection.UpdatePrivacyProtection(requestContext,
                path.Id, enabled, privacyMaskXml);
                ConfigurationItem returnItem = ConvertToPrivacyProtectionConfigurationItem(parentPath, privacyProtection);

                validateResult = new ValidateResult { ValidatedOk = true, ResultItem = returnItem };
                return validateResult;
            }
            catch (DeviceNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Unlike SetItem, this checks that the record exists before validating, so an unknown id
        /// throws PathNotFound. The extracted flag and mask are discarded.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext,
                                           ConfigurationItem item, ConfigurationItemPath path,
                                           ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (string.Equals(path.ItemType, "PrivacyProtection", StringComparison.Ordinal))
            {
                if (DevicePrivacyProtection.QueryPrivacyProtectionById(requestContext, path.Id) == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }
                string privacyMaskXml;
                bool? enabled;
                return ValidateItemInternal(requestContext, item, path, out enabled, out privacyMaskXml);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Starts both outputs as null, then fills them only when the item carries properties or an
        /// enable property. An ArgumentException raised while reading a property, or by the
        /// validation call, is turned into a failed ValidateResult by ErrorHelper. If ErrorHelper
        /// returns null, the exception is rethrown unchanged.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, out bool? enabled, out string privacyMaskXml)
        {
            if (!string.Equals(path.ItemType, "PrivacyProtection", StringComparison.Ordinal))
            {
                throw new NotSupportedException();
            }

            privacyMaskXml = null;
            enabled = null;

            try
            {
                if (item.Properties != null)
                {
                    // Reads the mask under the PrivacyMaskXml key. If the item lacks that
                    // property, the mask keeps its initial null.
                    item.Properties.TryGetPropertyValue(PrivacyMaskXml, out privacyMaskXml);
                }

                if (item.EnableProperty != null)
                {
                    enabled = item.EnableProperty.Enabled;
                }
            }
            catch (ArgumentException ex)
            {
                ValidateResult validateResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }
                throw;
            }

            try
            {
                // Runs the server-side checks on the mask for this id without saving anything.
                DevicePrivacyProtection.UpdatePrivacyProtectionValidation(requestContext, path.Id, privacyMaskXml);
                return new ValidateResult { ValidatedOk = true, ResultItem = item };
            }
            catch (ArgumentNullException ex)
            {
                ValidateResult validateResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }
                throw;
            }
            catch (ArgumentException ex)
            {
                ValidateResult validateResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }
                throw;
            }
        }

        /// <summary>
        /// The item's Path is built from the record's Id, and ParentPath is taken from the caller.
        /// The display name uses the folder's resource string. The enable property is built from
        /// the stored Enabled value.
        /// </summary>
        private static ConfigurationItem ConvertToPrivacyProtectionConfigurationItem(ConfigurationItemPath parentPath, DevicePrivacyProtection privacyProtection)
        {
            ConfigurationItem configurationItem = new ConfigurationItem();
            configurationItem.ItemType = "PrivacyProtection";
            configurationItem.UIHint = "DirectionHorizontal";
            configurationItem.ItemCategory = ItemCategories.Item;
            configurationItem.DisplayName = ConfigurationApiResources.ItemTypePrivacyProtectionFolder;
            configurationItem.ParentPath = parentPath.Text;
            configurationItem.Path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType,
                                                                                privacyProtection.Id).Text;

            configurationItem.EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(privacyProtection.Enabled,
                                                                                             true);
            var propertyList = new List<Property>
                                   {
                                       GeneralPropertyDefinitions.GetIdPropertyGuid(privacyProtection.Id),
                                       PrivacyProtectionPropertyDefinition.PrivacyMaskXml(privacyProtection.PrivacyMaskXml)
                                   };
            configurationItem.Properties = propertyList.ToArray();
            configurationItem.MethodIds = new string[] { };

            return configurationItem;
        }

        /// <summary>
        /// Key read from incoming items. It must equal the literal key used by
        /// PrivacyProtectionPropertyDefinition.PrivacyMaskXml, or a mask that is sent back will not
        /// be found.
        /// </summary>
        public const string PrivacyMaskXml = "PrivacyMaskXml";

        /// <summary>
        /// For folder paths, the parent type must be exactly "Camera" (case-sensitive) and the id
        /// must pass IsGuid. For item paths, only the id is checked. A failure throws
        /// PathInvalidException containing the full path text.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "Camera", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
            else
            {
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
        }

    }
}
