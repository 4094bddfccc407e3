/*
 * Publishes discovered devices as read-only configuration items: a folder under the System item
 * whose children are one item per detected device, keyed by GUID. Listing queries every
 * detected-device id and then the records for those ids, while a single item is fetched by its id,
 * with a missing record surfaced as PathNotFoundException. DetectedDeviceInfoPropertyDefinition
 * turns each record into an item with driver, address, MAC address, user name, password, recording
 * server and state properties. Setting, validating and invoking methods are not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{

    [EntityName("ConfigAPIDetectedDeviceInfoFolder")]
    [EntityName("ConfigAPIDetectedDeviceInfo")]
    class DetectedDeviceInfoConfigurationApi : IConfigurationApiSupport
    {
        /// <summary>
        /// Detected devices cannot be changed through this API; SetItem, ValidateItem and
        /// InvokeMethod all throw NotSupportedException.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the folder has children. Ids are queried first and the records fetched in one call,
        /// each converted with the folder path as its parent; an item path yields an empty array.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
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
            if (path.IsFolder)
            {
                string[] deviceIDs = DetectedDeviceInfo.QueryDetectedDeviceInfoIds(requestContext);
                DetectedDeviceInfo[] deviceInfos = DetectedDeviceInfo.QueryDetectedDeviceInfosByIds(requestContext, deviceIDs);
                List<ConfigurationItem> items = new List<ConfigurationItem>();
                foreach (DetectedDeviceInfo configurationInfo in deviceInfos)
                {
                    items.Add(ConvertToDetectedDeviceInfoConfigurationItem(path, configurationInfo));
                }
                return items.ToArray();
             }
           return new ConfigurationItem[0];
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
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
            if (path.IsFolder)
            {
                // The folder always hangs under the System path, which ThrowIfPathInvalid also
                // requires of incoming folder paths.
                ConfigurationItemPath systemPath = ConfigurationItemPath.CreateSystemPath();
                return GroupConfigurationItemFactory.CreateFolderItem("DetectedDeviceInfoFolder", systemPath);
            }

            DetectedDeviceInfo deviceInfos;
            try
            {
                // A missing id surfaces as DetectedDeviceNotExistException from the query, and it
                // is mapped to PathNotFoundException for the caller.
                deviceInfos = DetectedDeviceInfo.QueryDetectedDeviceInfosByIds(requestContext, new[] { path.Id }).SingleOrDefault();

            }
            catch (DetectedDeviceNotExistException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // The parent path is rebuilt as the folder under System rather than taken from the
            // request, so every item reports the same parent.
            ConfigurationItemPathBuilder builder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), 
                "DetectedDeviceInfoFolder");
            return ConvertToDetectedDeviceInfoConfigurationItem(builder.CreatePath(), deviceInfos);
        }


        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds an item of type DetectedDeviceInfo whose path comes from that type and the record
        /// id. Unlike the credential items, the record's password is passed into the Password
        /// property.
        /// </summary>
        private static ConfigurationItem ConvertToDetectedDeviceInfoConfigurationItem(ConfigurationItemPath parentPath, DetectedDeviceInfo detectedDeviceInfoConfiguration)
        {
            ConfigurationItem configurationItem = new ConfigurationItem
            {
                ItemType = "DetectedDeviceInfo",
                UIHint = UIHints.DirectionHorizontal,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.DetectedDeviceInfo,
                ParentPath = parentPath.Text
            };

            configurationItem.Path = ConfigurationItemPath.CreateItemPath(configurationItem.ItemType, detectedDeviceInfoConfiguration.Id).Text;
            List<Property> properties = new List<Property>();

            properties.Add(GeneralPropertyDefinitions.IdPropertyGuid(detectedDeviceInfoConfiguration.Id));
            properties.Add(DetectedDeviceInfoPropertyDefinition.DriverProperty(detectedDeviceInfoConfiguration.Driver));
            // Address and port are combined into one URL-valued Address property rather than kept
            // as two properties.
            properties.Add(DetectedDeviceInfoPropertyDefinition.IPAddressProperty(detectedDeviceInfoConfiguration.IpAddress,
                                                                                   detectedDeviceInfoConfiguration.Port));
            properties.Add(DetectedDeviceInfoPropertyDefinition.MacAddressProperty(detectedDeviceInfoConfiguration.MacAddress));
            properties.Add(DetectedDeviceInfoPropertyDefinition.UserNameProperty(detectedDeviceInfoConfiguration.UserName));
            properties.Add(DetectedDeviceInfoPropertyDefinition.PasswordProperty(detectedDeviceInfoConfiguration.Password));
            properties.Add(DetectedDeviceInfoPropertyDefinition.RecordingServerProperty(detectedDeviceInfoConfiguration.RecordingServer));
            properties.Add(DetectedDeviceInfoPropertyDefinition.StateProperty(detectedDeviceInfoConfiguration.State));
            configurationItem.Properties = properties.ToArray();

            return configurationItem;
        }

        /// <summary>
        /// Folder paths must have a System parent, and item paths must carry a GUID id, so a
        /// malformed id fails before any query.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else if (!path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }
    }

    /// <summary>
    /// Property factories for detected-device items. Most of them reuse HardwarePropertyDefinition
    /// and only replace the key, so these items carry their own property names.
    /// </summary>
    public static class DetectedDeviceInfoPropertyDefinition
    {
        public static Property IPAddressProperty(string address, int port)
        {
            UriBuilder uriBuilder = new UriBuilder(Uri.UriSchemeHttp, address);
            uriBuilder.Port = port;

            Property result = HardwarePropertyDefinition.AddressProperty(uriBuilder.ToString());
            // The hardware address property is reused for its settings, but its key is replaced so
            // the item's property is named Address.
            result.Key = "Address";


            return result;
        }

        public static Property DriverProperty(string driver)
        {
            // The driver value is stored as the path of a HardwareDriver item built from the
            // driver id, not as the raw id.
            ConfigurationItemPathBuilder builder = new ConfigurationItemPathBuilder("HardwareDriver", driver);

            Property result = HardwarePropertyDefinition.HardwareDriverProperty(builder.CreatePath());
            result.Key = "Driver";


            return result;
        }
        public static Property UserNameProperty(string userName)
        {
            Property result = HardwarePropertyDefinition.UserNameProperty(userName);
            result.Key = "UserName";

            return result;
        }

        public static Property PasswordProperty(string password)
        {
            Property result = HardwarePropertyDefinition.PasswordProperty(password);
            result.Key = "Password";

            return result;
        }

        public static Property StateProperty(AutomaticDiscoveryState state)
        {
            // The value is the enum member's name, and ValueTypeInfos lists the members of
            // AutomaticDiscoveryState as the allowed choices.
            return new Property("State", state.ToString())
            {
                ValueType = ValueTypes.Enum,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyDetectedDeviceState,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDetectedDeviceState",
                ToolTipTranslationId = "PropertyDetectedDeviceStateToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100,
                ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(AutomaticDiscoveryState))
            };
        }
        public static Property RecordingServerProperty(string recordingServerId)
        {
            // The recording server is given as the text of a RecordingServer item path, but as a
            // plain string with ItemReference set to false.
            ConfigurationItemPathBuilder builder = new ConfigurationItemPathBuilder("RecordingServer", recordingServerId);
            ConfigurationItemPath configurationItemPath = builder.CreatePath();
            return new Property("RecordingServer", configurationItemPath.Text)
            {
                ValueType = ValueTypes.String,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyDetectedDeviceRecordingServer,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDetectedDeviceRecordingServer",
                ToolTipTranslationId = "PropertyDetectedDeviceRecordingServerToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        public static Property MacAddressProperty(string macAddress)
        {
            return new Property("MacAddress", macAddress)
            {
                ValueType = ValueTypes.String,
                IsSettable = true,
                DisplayName = ConfigurationApiResources.PropertyDetectedDeviceMacAddress,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyDetectedDeviceMacAddress",
                ToolTipTranslationId = "PropertyDetectedDeviceMacAddressToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

    }
}
