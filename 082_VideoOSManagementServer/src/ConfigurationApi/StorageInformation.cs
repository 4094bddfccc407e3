using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Management.Server.ConfigurationApi;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The ConfigurationApi for handling the config api path for parent/child
    /// relationship for storage.
    /// </summary>
    [EntityName("ConfigAPIStorageInformation")]  
    [EntityName("ConfigAPIArchiveStorageInformation")]
    class StorageInformationConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Get an array of ConfigurationItems that are direct children the given path.
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="path">identify the parent path for the query.</param>
        /// <returns>Collection of ConfigurationItems that are children to the given path.</returns>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // Storage information items are leaves, so no path ever has children here.
            return Array.Empty<ConfigurationItem>();
        }

        /// <summary>
        /// Get a ConfigurationItem for the given path
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="path">identify the path of the item</param>
        /// <returns>Create and return populated ConfigurationItem for the given path</returns>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");

            // Folder paths are rejected and the id must be a GUID before either storage query
            // runs.
            ThrowIfPathInvalid(path);

            StorageDiskInformation storageInformation = null;
            ConfigurationItemPathBuilder pathBuilder = null;

            switch(path.ItemType)
            {
                case "StorageInformation":
                    storageInformation = StorageDiskInformation.GetRecordingStorageInformation(requestContext, path.Id);
                    // The parent is the storage item with the same id, so a storage information
                    // item always mirrors its parent's id.
                    pathBuilder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateItemPath("Storage", path.Id));
                    break;

                case "ArchiveStorageInformation":
                    storageInformation = StorageDiskInformation.GetArchiveStorageInformation(requestContext, path.Id);
                    pathBuilder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateItemPath("ArchiveStorage", path.Id));
                    break;

                default:
                    // Only the two item types listed in the entity names are served. Any other
                    // type is treated as an invalid path, not as not found.
                    throw new PathInvalidException("Invalid item type");
            }
            // A null result from either query means that no storage has the id, and it becomes
            // PathNotFound.
            if ( storageInformation == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            return ConvertToConfigurationItem(pathBuilder.CreatePath(), storageInformation, path.ItemType);
        }

        /// <summary>
        /// Invoke the method on the path for the provided ConfigurationItem (i.e. commit)
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="item">the ConfigurationItem that contains the properties</param>
        /// <param name="path">identify the path of the item</param>
        /// <param name="parentPath">identify the path to the parent of the given path</param>
        /// <param name="method">The name/id of the method to invokde</param>
        /// <returns>The create/updated ConfigurationItem</returns>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item,
                                              ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Create/update item in the underlying storage (i.e. commit)
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="item">the ConfigurationItem that contains the properties</param>
        /// <param name="path">identify the path of the item</param>
        /// <param name="parentPath">identify the path to the parent of the given path</param>
        /// <returns>The create/updated ConfigurationItem</returns>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item,
                                      ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        ///  Validate the given ConfigurationItem
        /// </summary>
        /// <param name="requestContext">Information required by framework to process query</param>
        /// <param name="item">the ConfigurationItem that contains the properties</param>
        /// <param name="path">identify the path of the item</param>
        /// <param name="parentPath">identify the path to the parent of the given path</param>
        /// <returns>ValidateResult describing validation result and possibly mutated ConfigurationItem</returns>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item,
                                           ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // assume valid
            return new ValidateResult() { ValidatedOk = true, ResultItem = item };
        }

        private static ConfigurationItem ConvertToConfigurationItem(ConfigurationItemPath parentPath, StorageDiskInformation storageInformation, string itemType)
        {
            var configurationItem = new ConfigurationItem()
            {
                ItemType = itemType,
                ItemCategory = ItemCategories.Item,
                UIHint = "",
                ParentPath = parentPath.Text
            };
            // The path reuses the parent's id, so it always equals the id that was requested in
            // GetItem.
            configurationItem.Path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, parentPath.Id).Text;
            var properties = new List<Property>();

            properties.Add(StorageInformationPropertyDefinition.AnyTablesWithDataProperty(storageInformation.AnyTablesWithData));
            // The offset is converted to local server time before being formatted.
            properties.Add(StorageInformationPropertyDefinition.LastUpdatedProperty(storageInformation.LastUpdated.LocalDateTime));

            if(storageInformation.IsAvailable)
            {
                // Sizes are reported in whole mebibytes: bytes divided by 1048576 (2^20). For
                // example, 5,242,880 bytes gives 5. Convert.ToInt32 throws OverflowException when
                // the result exceeds int.MaxValue.
                properties.Add(StorageInformationPropertyDefinition.LockedUsedSpaceProperty(Convert.ToInt32( storageInformation.LockedUsedSpace / 1048576)));
                properties.Add(StorageInformationPropertyDefinition.UsedSpaceProperty(Convert.ToInt32(storageInformation.UsedSpace / 1048576)));
            }
            else
            {
                // -1 is a marker meaning unavailable storage and is not a real size. Clients must
                // check IsAvailable or treat negative values as unknown.
                properties.Add(StorageInformationPropertyDefinition.LockedUsedSpaceProperty(-1));
                properties.Add(StorageInformationPropertyDefinition.UsedSpaceProperty(-1));
            }
            properties.Add(StorageInformationPropertyDefinition.IsAvailableProperty(storageInformation.IsAvailable));
            properties.Add(StorageInformationPropertyDefinition.IsMountedProperty(storageInformation.IsMounted));
            configurationItem.Properties = properties.ToArray();

            return configurationItem;
        }

        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if(path.IsFolder)
            {
                throw new PathInvalidException("Invalid path. Path: " + path.Text);
            }
            
            if (!path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }
    }

    /// <summary>
    /// Property definition helper for StorageInformation
    /// </summary>
    internal static class StorageInformationPropertyDefinition
    {
        /// <summary>
        /// UsedSpace that will be populated for the StorageInformation
        /// </summary>
        /// <param name="usedSpace">An Int representing the used space in the storage disk.</param>
        /// <returns></returns>
        public static Property UsedSpaceProperty(int usedSpace)
        {
            // The invariant culture keeps the value free of locale group separators, so -1 and
            // large numbers parse the same on every client.
            return new Property("UsedSpace", usedSpace.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = ValueTypes.IntType,
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyStorageInformationUsedSpace,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyStorageInformationUsedSpace",
                ToolTipTranslationId = "PropertyStorageInformationUsedSpaceToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// LockedUsedSpace that will be populated for the StorageInformation
        /// </summary>
        /// <param name="lockedUseSpace">An Int representing the used space in the storage disk that is locked.</param>
        /// <returns></returns>
        public static Property LockedUsedSpaceProperty(int lockedUseSpace)
        {
            return new Property("LockedUsedSpace", lockedUseSpace.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = ValueTypes.IntType,
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyStorageInformationLockedUsedSpace,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyStorageInformationLockedUsedSpace",
                ToolTipTranslationId = "PropertyStorageInformationLockedUsedSpaceToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// LastUpdated that will be populated for the StorageInformation
        /// </summary>
        /// <param name="lastUpdated">The date the information was updated.</param>
        /// <returns></returns>
        public static Property LastUpdatedProperty(DateTime lastUpdated)
        {
            return new Property("LastUpdated", PropertyTypesHelper.GetValue(lastUpdated))
            {
                ValueType = ValueTypes.DateTimeType,
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyStorageInformationLastUpdated,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyStorageInformationLastUpdated",
                ToolTipTranslationId = "PropertyStorageInformationLastUpdatedToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// AnyTablesWithData that will be populated for the StorageInformation
        /// </summary>
        /// <param name="tableContainsAnyData">A TableContainsAnyData enum.</param>
        /// <returns></returns>
        public static Property AnyTablesWithDataProperty(TableContainsAnyData tableContainsAnyData)
        {
            // The enum name is sent, and its allowed values are listed through ValueTypeInfos
            // built from the enum type.
            return new Property("AnyTablesWithData", tableContainsAnyData.ToString())
            {
                ValueType = ValueTypes.EnumType,
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyStorageInformationAnyTablesWithData,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyStorageInformationAnyTablesWithData",
                ToolTipTranslationId = "PropertyStorageInformationAnyTablesWithDataToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(TableContainsAnyData))
            };
        }

        /// <summary>
        /// IsAvailable that will be populated for the StorageInformation
        /// </summary>
        /// <param name="available">Is the disk available</param>
        /// <returns></returns>
        public static Property IsAvailableProperty(bool available)
        {
            return new Property("IsAvailable", PropertyTypesHelper.GetValue(available))
            {
                ValueType = ValueTypes.TickType,
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyStorageInformationIsAvailable,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyStorageInformationIsAvailable",
                ToolTipTranslationId = "PropertyStorageInformationIsAvailableToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// IsMounted that will be populated for the StorageInformation
        /// </summary>
        /// <param name="mounted">Is the disk mounted</param>
        /// <returns></returns>
        public static Property IsMountedProperty(bool mounted)
        {
            return new Property("IsMounted", PropertyTypesHelper.GetValue(mounted))
            {
                ValueType = ValueTypes.TickType,
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyStorageInformationIsMounted,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyStorageInformationIsMounted",
                ToolTipTranslationId = "PropertyStorageInformationIsMountedToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
