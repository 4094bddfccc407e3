/*
 * Serves the custom properties of a device or hardware entry as a single CustomProperties item
 * inside a CustomPropertiesFolder whose id is that entry's Guid. Every read and write first passes
 * ThrowIfPathInvalid, which requires a Guid id that the repository reports as existing. Data then
 * moves between the repository's CustomProperty arrays and item properties through
 * ConvertToCustomPropertyConfigurationItem. SetItem hands the repository exactly the set of
 * properties in the incoming item, while ValidateItem only checks the paths.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.ServerPluginHelpers.UA;
using VideoOS.WebService.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [EntityNameAttribute("ConfigAPICustomProperties")]
    [EntityNameAttribute("ConfigAPICustomPropertiesFolder")]
    internal class CustomPropertiesConfigurationApi : CustomPropertiesConfigurationApiObjectBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomPropertiesConfigurationApi"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        internal CustomPropertiesConfigurationApi(ICustomPropertiesRepository repository) : base(repository) { }

        #region entry point required for ConfigurationApiObjectTypeRegistrator
        /// <summary>
        /// Passing null makes the base class use its default repository; the other constructor lets
        /// a different repository be supplied.
        /// </summary>
        public CustomPropertiesConfigurationApi() : this(null) { }
        #endregion

        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path, requestContext);
            ThrowIfPathInvalid(parentPath, requestContext);
            
            // Only the CustomProperties item can be written; a folder path or any other item type,
            // compared case-insensitively, is refused.
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            if (!string.Equals(item.ItemType, "CustomProperties", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException();
            }

            if (item.Children == null)
            {
                // Children is set to an empty array in place of null; it plays no further part in
                // the update.
                item.Children = new ConfigurationItem[0];
            }

            // The device is identified by the parent folder's id, which ThrowIfPathInvalid has
            // already found to exist.
            var deviceId = parentPath.Id;

            try
            {
                var customProperties = new List<CustomProperty>();
                // Each incoming property becomes a name/value pair and the whole list goes to the
                // repository in one call; for example properties Floor=2 and Room=B become two
                // CustomProperty entries.
                foreach (Property property in item.Properties)
                {
                    customProperties.Add(new CustomProperty { Name = property.Key, Value = property.Value });
                }
                var cps = customProperties.ToArray();

                Repository.UpdateCustomProperties(requestContext, deviceId, cps);

                ConfigurationItem resultItem = ConvertToCustomPropertyConfigurationItem(path, cps);
                return new ValidateResult { ValidatedOk = true, ResultItem = resultItem };
            }
            catch (ObjectNotFoundException)
            {
                // A device the repository cannot find during the update is reported as a missing
                // path.
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path, requestContext);
            
            // For a folder path the id is the device id, and the folder always yields exactly one
            // CustomProperties item, even when the device has no properties.
            if (path.IsFolder)
            {
                var customProperties = Repository.GetCustomProperties(requestContext, path.Id);
                ConfigurationItem cpConfigurationItem = ConvertToCustomPropertyConfigurationItem(path, customProperties);
                return new ConfigurationItem[] { cpConfigurationItem };
            }

            return new ConfigurationItem[0];
        }

        public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path, requestContext);
            
            if (string.Equals(path.ItemType, "CustomPropertiesFolder", StringComparison.OrdinalIgnoreCase))
            {
                // The folder item's parent is the device item, rebuilt from the path's parent item
                // type and the shared id.
                ConfigurationItemPath cpiPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);
                return GroupConfigurationItemFactory.CreateFolderItem("CustomPropertiesFolder", cpiPath);
            }
            
            if (string.Equals(path.ItemType, "CustomProperties", StringComparison.OrdinalIgnoreCase))
            {
                // The parent folder path takes its item type from the repository, so the item's
                // ParentPath names the actual kind of entry, such as Camera or Hardware.
                ConfigurationItemPath cpiPath = ConfigurationItemPath.CreateFolderPath(Repository.GetDeviceType(requestContext, path.Id), path.Id, "CustomPropertiesFolder");
                var customProperties = Repository.GetCustomProperties(requestContext, path.Id);
                return ConvertToCustomPropertyConfigurationItem(cpiPath, customProperties);
            }
            
            // Any other item type reaching this class is refused.
            throw new NotSupportedException();
        }

        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path, requestContext);
            ThrowIfPathInvalid(parentPath, requestContext);
            // No property values are inspected; the item is returned as sent once both paths pass
            // the Guid and existence checks.
            return new ValidateResult { ValidatedOk = true, ResultItem = item };
        }

        /// <summary>
        /// Throws if path invalid.
        /// This call ignores the "ItemType" of the given path and only checks for id to be guid and exists.
        /// </summary>
        /// <param name="path">The path.</param>
        protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
        {
            // Unlike ThrowIfPathInvalid, this requires a folder path and checks only the Guid
            // format, not that the device exists.
            if (path.IsFolder && path.Id.IsGuid())
            {
                return;
            }

            throw new PathInvalidException("Invalid id. Path: " + path.Text);
        }

        /// <summary>
        /// Throws if path invalid.
        /// This call ignores the "ItemType" of the given path and only checks for id to be guid and exists.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="requestContext">RequestContext</param>
        protected override void ThrowIfPathInvalid(ConfigurationItemPath path, IGeminiRequestContext requestContext)
        {
            // Item and folder both carry the device Guid as id, so the same check serves either
            // path.
            if (!path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }

            var deviceId = path.Id;
            if (!Repository.DeviceExists(requestContext, deviceId))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Builds the item from the array in its order; an empty array gives an item with no
        /// properties. The item path reuses the parent's id, so item, folder and device share one
        /// Guid, and every property is a settable string.
        /// </summary>
        private static ConfigurationItem ConvertToCustomPropertyConfigurationItem(ConfigurationItemPath parentPath, CustomProperty[] customProperties)
        {
            ConfigurationItem item = new ConfigurationItem();

            item.ItemType = "CustomProperties";
            item.UIHint = "DirectionHorizontal";
            item.ItemCategory = ItemCategories.Item;
            item.DisplayName = ConfigurationApiResources.ItemTypeCustomProperties;
            item.ParentPath = parentPath.Text;
            item.Path = ConfigurationItemPath.CreateItemPath(item.ItemType, parentPath.Id).Text;

            var propertyList = new List<Property>();
            item.MethodIds = new string[0];

            foreach (var customProperty in customProperties)
            {
                var property = new Property(customProperty.Name, customProperty.Value);
                property.ValueType = "String";
                property.IsSettable = true;
                
                propertyList.Add(property);
            }
            item.Properties = propertyList.ToArray();
            item.Children = new ConfigurationItem[0];
            // Children are marked filled with an empty array, telling clients there is nothing
            // more to fetch.
            item.ChildrenFilled = true;
            return item;
        }
    }
}
