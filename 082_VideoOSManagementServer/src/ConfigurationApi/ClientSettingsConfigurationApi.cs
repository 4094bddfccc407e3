using System;
using System.Linq;
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using Property = VideoOS.ConfigurationAPI.Property;
using System.Diagnostics;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Handles the client settings of a device: related devices, shortcut and multicast.
    /// </summary>
    [EntityName("ConfigAPIClientSettings")]
    [EntityName("ConfigAPIClientSettingsFolder")]
    internal class ClientSettingsConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        public const string RelatedKey = "Related";
        public const string ShortcutKey = "Shortcut";
        public const string MulticastEnabledKey = "MulticastEnabled";      

        public ClientSettingsConfigurationApi()
        {
        }

        #region IConfigurationApiSupport Members

        /// <summary>
        /// Sets a existing item.
        /// Each call is independent so any state required to be shared between
        /// implementations of this method is the responsibilty of the implementer.
        /// Beware of locking and performance when implementing this method.
        ///
        /// This method can only 'set' existing properties but may 'add' new
        /// 'AddValue' properties.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item"></param>
        /// <param name="path"></param>
        /// <param name="parentPath"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if any argument is null.</exception>
        /// <exception cref="NotSupportedException">Thrown if called with a folder path.</exception>
        /// <exception cref="PathNotFoundException">Thrown if call with an item path that do not exist in the system</exception>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // The parent path is checked like the item path, so it must also carry a GUID id of an
            // existing device.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path, requestContext);
            ThrowIfPathInvalid(parentPath, requestContext);

            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }

            // The device is read before validation, so the change check below compares the stored
            // values with the incoming ones.
            Device device = Device.QueryDeviceById(requestContext, path.Id);

            List<ConfigurationItemPath> deviceConfigurationItemPaths;
            bool relatedUpdated;
            string shortcut;
            bool? multicastEnabled;
            // Nothing is written unless validation passes, and a failed result is returned without
            // touching the device or its links.
            ValidateResult validateResult = ValidateItemInternal(requestContext, item, path, out deviceConfigurationItemPaths, out relatedUpdated, out shortcut, out multicastEnabled);
            if (!validateResult.ValidatedOk)
                return validateResult;

            // The device is updated only when the shortcut differs by ordinal comparison, or when
            // a multicast value was supplied and differs. A missing Shortcut property gives an
            // empty shortcut, so the stored shortcut is replaced by an empty one.
            if (!string.Equals(device.Shortcut, shortcut, System.StringComparison.Ordinal) || multicastEnabled.HasValue && device.MulticastEnabled != multicastEnabled)
            {
                device.Shortcut = shortcut;
                // Update device
                Device.UpdateDevice(requestContext, path.Id,
                    null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null,
                    null, null, null, null, null, null, null,
                    shortcut,
                    multicastEnabled,
                    null, null, null, null, null);

            }


            // The links are synced only when a settable Related property was supplied. An empty
            // list then removes every current link.
            if (relatedUpdated)
            {
                List<Guid> deviceConfigurationItemPathGuids = new List<Guid>();
                foreach (ConfigurationItemPath deviceConfigurationItemPath in deviceConfigurationItemPaths)
                {
                    deviceConfigurationItemPathGuids.Add(new Guid(deviceConfigurationItemPath.Id));
                }

                // First throws if the device type has no relation entry. The item type chosen here
                // decides which link query GetRelated uses.
                DeviceTypeRelation deviceTypeRelations = DeviceTypeRelation.Relations.First(r => r.DeviceType == device.DeviceType);
                List<Guid> currentRelated = GetRelated(requestContext, path, deviceTypeRelations.ItemType);

                // Links are removed before any are added. Links found in both the current and the
                // requested set are left untouched, so repeated guids in the request are not
                // linked twice.
                foreach (var currentRelatedGuid in currentRelated)
                {
                    if (!deviceConfigurationItemPathGuids.Contains(currentRelatedGuid))
                    {
                        System.Diagnostics.Trace.WriteLine("Remove related: " + currentRelatedGuid);
                        DeviceLink.RemoveDeviceLink(requestContext, path.Id, currentRelatedGuid.ToString());
                    }
                }
                foreach (var deviceConfigurationItemPathGuid in deviceConfigurationItemPathGuids)
                {
                    if (!currentRelated.Contains(deviceConfigurationItemPathGuid))
                    {
                        System.Diagnostics.Trace.WriteLine("Add related: " + deviceConfigurationItemPathGuid);
                        DeviceLink.AddDeviceLink(requestContext, path.Id, deviceConfigurationItemPathGuid.ToString());
                    }
                }
            }

            return validateResult;
        }

        /// <summary>
        /// Checks if the ConfigurationItemPath references a valid device.
        /// Checks that the path is a valid GUID
        /// </summary>
        /// <param name="path"></param>
        /// <param name="requestContext"></param>
        protected static void ThrowIfPathInvalid(ConfigurationItemPath path, IGeminiRequestContext requestContext)
        {
            // The id must be a GUID before any lookup is made. A malformed id gives
            // PathInvalidException, and a well-formed but unknown id gives PathNotFoundException.
            if (!path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }

            string deviceId = path.Id;
            if (!Device.DeviceExists(requestContext, deviceId))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Validates the 'item' using the following rules:
        ///
        /// 1) No null value is allowed
        /// 2) The item path must exist
        /// 3) The item type must exist
        /// 4) If any 'ItemRef' properties are provided (as part of the Properties collection)
        ///		the value must be a valid path and the 'PropertyType' is used to indicate 
        ///		where or how this path must exist.
        ///	6) Any property to be 'set', 'Property.IsSettable = true, must
        ///		either be be writeable, like a 'string' type property or 
        ///		be one of the 'Set-able' properties, like 'name'.
        ///		Note: The built in types 'string' 'int' 'bool' 'double' 'password' are handled
        ///		by the base class and can be used as is. If the given value do not match the type
        ///		the validation will fail. If the implementer of this 'ConfigurationApiBase' require special 
        ///		validation for any of these types, override the method 'OnValidateBuildInType' to 
        ///		perform this validation but make sure to call the base class at the end of the override method.
        /// 5) If the property has 'ServerValidation = true', the value must 
        ///		be validated by the server for correctness.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item"></param>
        /// <param name="path"></param>
        /// <param name="parentPath"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if any argument is null.</exception>
        /// <exception cref="NotSupportedException">Thrown if called with a folder path.</exception>
        /// <remarks>Do not not throw exceptions here. Only do this in the exceptions marked above.
        /// If any other problems or validation errors occur, return them in the appropriate 
        /// manner via the ValidateResult argument.</remarks>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path, requestContext);
            ThrowIfPathInvalid(parentPath, requestContext);
            // Only item paths can be validated. A folder path throws instead of returning a failed
            // result.
            if (!path.IsFolder)
            {
                List<ConfigurationItemPath> deviceConfigurationItemPaths;
                bool relatedUpdated;
                string shortcut;
                bool? multicastEnabled;
                return ValidateItemInternal(requestContext, item, path, out deviceConfigurationItemPaths, out relatedUpdated, out shortcut, out multicastEnabled);
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Collects the parsed values for SetItem while validating. The out values keep their
        /// defaults (empty list, false, empty string, null) when a property is absent.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, out List<ConfigurationItemPath> deviceConfigurationItemPaths, out bool relatedUpdated, out string shortcut, out bool? multicastEnabled)
        {
            deviceConfigurationItemPaths = new List<ConfigurationItemPath>();
            relatedUpdated = false;
            shortcut = "";
            multicastEnabled = null;

            try
            {
                if (!path.IsFolder)
                {
                    string relatedPaths = null;
                    // Related is honoured only when the property exists and is marked settable.
                    // Without it, relatedUpdated stays false and the links are left as they are.
                    Property p = item.Properties.FirstOrDefault(p1 => p1.Key == RelatedKey);
                    if (p != null && p.IsSettable && item.Properties.TryGetPropertyValue(RelatedKey, out relatedPaths))
                    {
                        // Commas and semicolons both separate paths, and empty entries are
                        // skipped. For example "A;;B" yields A and B.
                        var items = relatedPaths.Split(new[] { ',', ';' });
                        foreach (var i in items)
                        {
                            if (!string.IsNullOrEmpty(i))
                            {
                                ConfigurationItemPath p1 = ConfigurationItemPath.CreatePath(i);
                                Device device = Device.QueryDeviceById(requestContext, p1.Id);
                                if (device == null)
                                {
                                    // An unknown related device throws PathNotFoundException,
                                    // which carries the item path rather than the related path.
                                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                                }
                                deviceConfigurationItemPaths.Add(p1);
                            }
                        }
                        relatedUpdated = true;
                    }

                    

                    Property shortcutProperty = item.Properties.FirstOrDefault(p1 => p1.Key == ShortcutKey);
                    if (shortcutProperty != null)
                    {
                        shortcut = shortcutProperty.Value;
                        // An empty shortcut is allowed and clears the shortcut. A non-empty one
                        // must parse as an int, so "12" is accepted, "1a" is rejected, and a value
                        // beyond the int range also fails.
                        if (!string.IsNullOrEmpty(shortcut))
                        {
                            int tmp;
                            if (!int.TryParse(shortcut, out tmp))
                            {
                                return ErrorHelper.ErrorResultPropertyInvalid(shortcutProperty, "");
                            }
                        }
                    }

                    Property multicastEnabledProperty = item.Properties.FirstOrDefault(p1 => p1.Key == MulticastEnabledKey);
                    if (multicastEnabledProperty != null)
                    {
                        string tmpMulticastEnabled = multicastEnabledProperty.Value;
                        bool tmpMulticastEnabledBool;
                        // bool.TryParse accepts "True" or "False" in any case. Any other text,
                        // including an empty string, is rejected.
                        if (bool.TryParse(tmpMulticastEnabled, out tmpMulticastEnabledBool))
                        {
                            multicastEnabled = tmpMulticastEnabledBool;
                        }
                        else
                        {
                            return ErrorHelper.ErrorResultPropertyInvalid(multicastEnabledProperty, "");
                        }
                    }

                    ValidateResult result = new ValidateResult();
                    result.ValidatedOk = true;
                    result.ResultItem = item;
                    return result;
                }
                throw new NotSupportedException();
            }
            catch (ArgumentException ex)
            {
                ValidateResult result = new ValidateResult();
                // setup error and return
                result.ErrorResults = new ErrorResult[] { new ErrorResult()
                                    {
                                        ErrorProperty = RelatedKey,
                                        ErrorText = ex.Message,
                                        ErrorTextId = "InvalidPath"
                                    } };
                result.ValidatedOk = false;
                result.ResultItem = null;
                return result;
            }
        }

        /// <summary>
        /// Gets the child items of a parent path.
        /// Call will only be from an XPath 'child' from a non exisiting 
        /// path, e.g. 'child::*'
        ///
        /// Item Type e.g 'StreamingChannel'
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if any argument is null.</exception>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path, requestContext);

            // A folder path yields one ClientSettings item. Any other path has no children and
            // gives an empty array.
            if (path.IsFolder)
            {
                // The folder's parent item type chooses which link query is used.
                List<Guid> deviceLinks = GetRelated(requestContext, path, path.ParentItemType);
                return new ConfigurationItem[] { ConvertToClientSettingsConfigurationItem(requestContext, path, deviceLinks) };
            }
            return new ConfigurationItem[] { };
        }

        /// <summary>
        /// Gets a single specific item, given the path.
        /// Each call is independent so any state required to be shared between
        /// implementations of this method is the responsibilty of the implementer.
        /// Beware of locking and performance when implementing this method.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if any argument is null.</exception>
        /// <exception cref="NotSupportedException">Thrown if called with a folder path.</exception>
        /// <exception cref="PathNotFoundException">Thrown if no device exist that parent path Id refers to.</exception>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path, requestContext);

            // Item types are compared ignoring case, and any type other than these two throws.
            if (string.Equals(path.ItemType, "ClientSettingsFolder", StringComparison.OrdinalIgnoreCase))
            {
                ConfigurationItemPath deviceItemPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);

                return GroupConfigurationItemFactory.CreateFolderItem("ClientSettingsFolder", deviceItemPath);
            }
            if (string.Equals(path.ItemType, "ClientSettings", StringComparison.OrdinalIgnoreCase))
            {
                Device device = Device.QueryDeviceById(requestContext, path.Id);
                // First throws if the device type has no relation entry.
                DeviceTypeRelation deviceTypeRelations = DeviceTypeRelation.Relations.First(r => r.DeviceType == device.DeviceType);
                List<Guid> deviceLinks = GetRelated(requestContext, path, deviceTypeRelations.ItemType);
                ConfigurationItemPath linksFolderPath = ConfigurationItemPath.CreateFolderPath(deviceTypeRelations.ItemType, path.Id, "ClientSettingsFolder");

                return ConvertToClientSettingsConfigurationItem(requestContext, linksFolderPath, deviceLinks);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Methods are not supported on client settings.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item"></param>
        /// <param name="path"></param>
        /// <param name="parentPath"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException">Always thrown.</exception>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            throw new NotSupportedException();
        }

        #endregion IConfigurationApiSupport Members

        private static List<Guid> GetRelated(IGeminiRequestContext requestContext, ConfigurationItemPath path, string parentItemType)
        {
            // Cameras use QueryDeviceLink, and every other type uses QueryRelatedDeviceLink.
            return new List<Guid>(parentItemType == "Camera" ? DeviceLink.QueryDeviceLink(requestContext, path.Id) : DeviceLink.QueryRelatedDeviceLink(requestContext, path.Id));
        }

        private static ConfigurationItem ConvertToClientSettingsConfigurationItem(IGeminiRequestContext requestContext, ConfigurationItemPath parentPath, List<Guid> deviceLinks)
        {
            ConfigurationItem newItem = new ConfigurationItem();

            newItem.ItemType = "ClientSettings";
            newItem.UIHint = "DirectionHorizontal";
            newItem.ItemCategory = ItemCategories.Item;
            newItem.DisplayName = ConfigurationApiResources.ItemTypeClientSettingsProperties;
            newItem.ParentPath = parentPath.Text;
            newItem.Path = ConfigurationItemPath.CreateItemPath(newItem.ItemType, parentPath.Id).Text;

            List<Property> properties = new List<Property>();

            string val = "";
            // Related devices can only be edited from a camera. The list also becomes read-only if
            // any linked device no longer exists.
            bool isSettable = string.Equals(parentPath.ParentItemType, "Camera", StringComparison.Ordinal);
            if (deviceLinks != null)
            {
                foreach (Guid link in deviceLinks)
                {
                    // The comma is added before the lookup, so a missing device can still leave a
                    // comma in the list.
                    if (!string.IsNullOrEmpty(val))
                    {
                        val += ",";
                    }

                    Device relatedDevice = Device.QueryDeviceById(requestContext, link.ToString());
                    if (relatedDevice == null)
                    {
                        // A missing device is left out of the text.
                        isSettable = false;
                        continue;
                    }
                    DeviceTypeRelation deviceTypeRelations = DeviceTypeRelation.Relations.First(r => r.DeviceType == relatedDevice.DeviceType);
                    ConfigurationItemPath relatedPath = ConfigurationItemPath.CreateItemPath(deviceTypeRelations.ItemType, link.ToString());
                    val += relatedPath.Text;
                }
            }
            properties.Add(RelatedProperty(val, isSettable));

            Device device = Device.QueryDeviceById(requestContext, parentPath.Id);

            // The shortcut and multicast values are always settable, whatever the parent type.
            properties.Add(ShortcutProperty(device.Shortcut, true));

            properties.Add(MulticastEnabledProperty(device.MulticastEnabled, true));


            newItem.Properties = properties.ToArray();
            newItem.MethodIds = new string[] { };
            newItem.Children = new ConfigurationItem[] { };
            // ChildrenFilled is set so that the empty Children array is read as "no children"
            // rather than "not loaded".
            newItem.ChildrenFilled = true;

            return newItem;
        }

        public static Property RelatedProperty(string val, bool isSettable)
        {
            Property property = new Property(RelatedKey,
                val.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "PathList",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyRelatedDevices,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = "PropertyRelatedDevices",
                ToolTipTranslationId = "PropertyRelatedDevicesTip",
                UIImportance = UIImportance.Summary,
                SortKey = 100,
            };

            // Allowed item types are listed only when the value can be edited. The list covers
            // microphones, speakers and metadata.
            if (isSettable)
            {
                property.ValueTypeInfos = new[]
                {
                    new ValueTypeInfo(){ Name = "PathItemType", Value = string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", "Microphone", "Speaker", "Metadata") },
                };
            }
            return property;
        }

        public static Property ShortcutProperty(string val, bool isSettable)
        {
            // The value must be non-null, because ToString is called on it directly.
            var property = new Property(ShortcutKey,
                val.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyClientSettingsShortcut,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyClientSettingsShortcut",
                ToolTipTranslationId = "PropertyClientSettingsShortcutTip",
                UIImportance = UIImportance.Summary,
                SortKey = 100,
            };

            return property;
        }

        private static Property MulticastEnabledProperty(bool val, bool isSettable)
        {
            var property = new Property(MulticastEnabledKey,
                val.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Tick",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyClientSettingsMulticastEnabled,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyClientSettingsMulticastEnabled",
                UIImportance = UIImportance.Summary,
                SortKey = 100,
            };

            return property;
        }
    }
}
