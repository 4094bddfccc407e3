/*
 * Exposes a hardware device's PTZ settings through the configuration API as a small tree: a folder
 * under a Hardware item holds one settings item, whose children are per-camera PTZ COM-port
 * entries. GetChildItems and GetItem look up the hardware, read its driver definition and stored
 * settings, and build the items from them. ValidateItem and SetItem share one loop that turns each
 * child back into driver settings and then either validates or saves it. Conversion and
 * business-layer failures come back as error results in a ValidateResult, and the loop stops at
 * the first child that has errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.ConfigurationAPI;
using VideoOS.Common.Integration.Definition;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi.ConfigurationApiBusiness;
using VideoOS.Utilities;
using VideoOS.Utilities.Extensions;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Both item types are handled by this one class, so each method branches on path.ItemType or
    /// path.IsFolder to tell the folder from the settings item.
    /// </summary>
    [EntityNameAttribute("ConfigAPIHardwarePtzSettingsFolder")]
    [EntityNameAttribute("ConfigAPIHardwarePtzSettings")]
    class HardwarePtzSettingsConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        #region IConfigurationApiSupport methods
        /// <summary>
        /// Returns zero or one child for the folder and none for the settings item. For example,
        /// hardware whose driver definition has no hardware PTZ settings gets an empty array,
        /// because the converter returns null in that case.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck(nameof(requestContext));
            path.NullCheck(nameof(path));

            // The path is checked before any query, so a non-Guid id is rejected with
            // PathInvalidException before it reaches the database lookup.
            ThrowIfPathInvalid(path);

            string itemType = path.ItemType;

            if (string.Equals(itemType, "HardwarePtzSettingsFolder", StringComparison.OrdinalIgnoreCase))
            {
                // For the folder path the Id is the hardware's Guid; ThrowIfPathInvalid has
                // already checked that it is a Guid.
                string hardwareId = path.Id;
                Hardware hardware = Hardware.QueryHardwareById(requestContext, hardwareId);

                if (hardware == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                // The folder path as received is passed in as the parent, so the child's
                // ParentPath points back to this folder.
                ConfigurationItem result = ConvertToHardwarePtzSettingsConfigurationItem(requestContext, path, hardware);

                if (result != null)
                {
                    // Have HardwarePtzSettings, i.e. children
                    return new ConfigurationItem[] { result };
                }

                // No children
                return new ConfigurationItem[0];
            }

            if (string.Equals(itemType, "HardwarePtzSettings", StringComparison.OrdinalIgnoreCase))
            {
                // The HardwarePtzSettings has no children, so leaf
                return new ConfigurationItem[0];
            }

            // Only the two item types registered on the class are handled here.
            throw new NotSupportedException();
        }

        /// <summary>
        /// The folder branch does no database lookup. The settings branch queries the hardware and
        /// can return null when the driver definition has no hardware PTZ settings.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            requestContext.NullCheck(nameof(requestContext));
            path.NullCheck(nameof(path));

            ThrowIfPathInvalid(path);

            if (string.Equals(path.ItemType, "HardwarePtzSettingsFolder", StringComparison.OrdinalIgnoreCase))
            {
                // We assume the Hardware Device (folder) exists (GetItem is called for HardwarePtzSettingsFolder)
                ConfigurationItemPath folderPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);

                // The folder item is built from a path made of the parent type and the hardware
                // id, not from the incoming folder path itself.
                return GroupConfigurationItemFactory.CreateFolderItem("HardwarePtzSettingsFolder", folderPath);
            }

            // HardwarePtzSettings
            string hardwareId = path.Id;
            // A settings item path carries the hardware id, because
            // ConvertToHardwarePtzSettingsConfigurationItem builds it as HardwarePtzSettings with
            // hardware.Id.
            Hardware hardware = Hardware.QueryHardwareById(requestContext, hardwareId); // Fetch Hardware Device

            if (hardware == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // The settings path holds no parent information, so the folder path is rebuilt from
            // the hardware id to give the item the same ParentPath that GetChildItems would give
            // it.
            ConfigurationItemPath parentPath = ConfigurationItemPath.CreateFolderPath("Hardware", hardwareId, "HardwarePtzSettingsFolder");

            return ConvertToHardwarePtzSettingsConfigurationItem(requestContext, parentPath, hardware);
        }

        /// <summary>
        /// The items built here all have an empty MethodIds array, so no methods are advertised for
        /// this call to serve.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the settings item can be written. The hardware must exist before the per-child save
        /// loop runs.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            requestContext.NullCheck(nameof(requestContext));
            item.NullCheck(nameof(item));
            path.NullCheck(nameof(path));
            parentPath.NullCheck(nameof(parentPath));

            ThrowIfPathInvalid(path);
            
            if (path.IsFolder)
            {
                // Currently not supported
                throw new NotSupportedException();
            }

            // An existence check is enough here; unlike the read path, the Hardware object itself
            // is not needed.
            if (!Hardware.HardwareExists(requestContext, path.Id))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            return SaveItemInternal(requestContext, item, path);
        }

        /// <summary>
        /// Mirrors SetItem step for step but ends in ValidateItemInternal, which checks the
        /// children without saving them.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            requestContext.NullCheck(nameof(requestContext));
            item.NullCheck(nameof(item));
            path.NullCheck(nameof(path));
            parentPath.NullCheck(nameof(parentPath));

            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // Currently not supported
                throw new NotSupportedException();
            }

            if (!Hardware.HardwareExists(requestContext, path.Id))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            return ValidateItemInternal(requestContext, item, path);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Starts from a passing result that carries the input item. It then converts and checks
        /// each child in turn; the first child with errors sets ErrorResults and ValidatedOk to
        /// false, and the remaining children are not checked.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext,
            ConfigurationItem item, ConfigurationItemPath path)
        {
            // Implementation of subset of ISupportValidate::ValidateItem (and IConfigurationApiSupport::ValidateItem)
            try
            {
                if (path.IsFolder)
                {
                    throw new NotSupportedException();
                }

                ValidateResult result = new ValidateResult();
                result.ValidatedOk = true;
                result.ResultItem = item;

                // An item without children has nothing to check, so it passes unchanged.
                if (item.Children == null ||
                    item.Children.Length == 0)
                {
                    return result;
                }

                foreach (ConfigurationItem child in item.Children)
                {
                    // This instance is replaced by the out value of ConvertToDriverSettings below,
                    // and the null locals are filled by the query's out parameters.
                    VideoOS.Common.Integration.DriverSettings driverSetting = new VideoOS.Common.Integration.DriverSettings();
                    VideoOS.Common.Integration.Definition.MainDefinition mainDefinition = null;
                    VideoOS.Common.Integration.Definition.DeviceHwid deviceHwid = null;
                    VideoOS.Common.Integration.DriverSettings recordedDriverSettings = null;
                    // The child's Id is a camera device id, because CreatePtzDeviceComSetting sets
                    // each child's Path to HardwarePtzDeviceSetting with device.Id. The settings
                    // query and the validation are therefore both keyed by that camera.
                    ConfigurationItemPath childPath = ConfigurationItemPath.CreatePath(child.Path);

                    // The settings must exist
                    DriverSettingsBusiness.QueryDeviceSettings(requestContext, childPath.Id,
                        out mainDefinition, out deviceHwid, out recordedDriverSettings);
                    // The definition just queried for the camera is used to map the child's
                    // properties back to capability values; any mapping problems come back as a
                    // list rather than as an exception.
                    List<ErrorResult> errors = SettingsUtil.ConvertToDriverSettings(child, mainDefinition, out driverSetting);
                    
                    if (errors.Count > 0)
                    {
                        // Errors in conversion
                        result.ErrorResults = errors.ToArray();
                        result.ValidatedOk = false;
                        break;
                    }

                    // Runs only when conversion produced no errors, so the business validation
                    // always receives complete driver settings.
                    errors = ValidateUpdatedSettings(requestContext, childPath.Id, driverSetting);
                    
                    if (errors.Count > 0)
                    {
                        // Errors in conversion
                        result.ErrorResults = errors.ToArray();
                        result.ValidatedOk = false;
                        break;
                    }
                }
                
                return result;
            }
            catch (ArgumentNullException ex)
            {
                // ArgumentNullException derives from ArgumentException, so its catch must come
                // first or C# rejects the later clause as unreachable. ErrorHelper maps the
                // exception to a result tied to the item's properties; a null result means it was
                // not recognized, and the bare throw rethrows it with its stack intact.
                ValidateResult result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                
                if (result != null)
                {
                    return result;
                }

                // Not a recognized exception. Transferred.
                throw;
            }
            catch (ArgumentException ex)
            {
                ValidateResult result = ErrorHelper.CreateValidateResult(ex, item.Properties);

                if (result != null)
                {
                    return result;
                }

                // Not a recognized exception. Transferred.
                throw;
            }
        }

        /// <summary>
        /// Same loop as ValidateItemInternal, but each child is saved as soon as it converts. When
        /// a later child fails, the children before it have already been passed to
        /// UpdateDeviceSettings, and this method does nothing to undo them.
        /// </summary>
        private static ValidateResult SaveItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            // Implementation of subset of IConfigurationApiSupport::SetItem
            try
            {
                if (path.IsFolder)
                {
                    throw new NotSupportedException();
                }

                ValidateResult result = new ValidateResult();
                result.ValidatedOk = true;
                result.ResultItem = item;

                if (item.Children == null ||
                    item.Children.Length == 0)
                {
                    return result;
                }

                foreach (ConfigurationItem child in item.Children)
                {
                    VideoOS.Common.Integration.DriverSettings driverSetting = new VideoOS.Common.Integration.DriverSettings();
                    VideoOS.Common.Integration.Definition.MainDefinition mainDefinition = null;
                    VideoOS.Common.Integration.Definition.DeviceHwid deviceHwid = null;
                    VideoOS.Common.Integration.DriverSettings recordedDriverSettings = null;
                    ConfigurationItemPath childPath = ConfigurationItemPath.CreatePath(child.Path);

                    // The settings must exist
                    DriverSettingsBusiness.QueryDeviceSettings(requestContext, childPath.Id,
                        out mainDefinition, out deviceHwid, out recordedDriverSettings);
                    List<ErrorResult> errors = SettingsUtil.ConvertToDriverSettings(child, mainDefinition, out driverSetting);

                    if (errors.Count > 0)
                    {
                        // Errors in conversion
                        result.ErrorResults = errors.ToArray();
                        result.ValidatedOk = false;
                        break;
                    }

                    // The save runs only after conversion succeeds for this child. The stop on
                    // error applies to the following children, not to ones already saved.
                    errors = SaveUpdatedSettings(requestContext, childPath.Id, driverSetting);

                    if (errors.Count > 0)
                    {
                        // Errors in conversion
                        result.ErrorResults = errors.ToArray();
                        result.ValidatedOk = false;
                        break;
                    }
                }

                return result;
            }
            catch (ArgumentNullException ex)
            {
                ValidateResult result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (result != null)
                {
                    return result;
                }

                // Not a recognized exception. Transferred.
                throw;
            }
            catch (ArgumentException ex)
            {
                ValidateResult result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (result != null)
                {
                    return result;
                }

                // Not a recognized exception. Transferred.
                throw;
            }
        }

        /// <summary>
        /// Returns an empty list on success. The two known settings exceptions become single error
        /// results; any other exception propagates, and ArgumentException types are then handled by
        /// SaveItemInternal.
        /// </summary>
        private static List<ErrorResult> SaveUpdatedSettings(IGeminiRequestContext requestContext, string deviceId, VideoOS.Common.Integration.DriverSettings updatedDriverSettings)
        {
            List<ErrorResult> result = new List<ErrorResult>();

            try
            {
                DriverSettingsBusiness.UpdateDeviceSettings(requestContext, deviceId, updatedDriverSettings);
            }
            catch (UpdateDriverSettingsException ex)
            {
                result.Add(SettingsUtil.ConvertException(ex));
            }
            catch (VideoOS.Common.Integration.Definition.InvalidDefinitionException)
            {
                // The exception's details are not used; a fixed resource message and its key name
                // are reported instead.
                result.Add(SettingsUtil.ConstructErrorResult(Properties.ConfigurationApiResources.ErrorPropertyInvalidDefinition, "ErrorPropertyInvalidDefinition"));
            }

            return result;
        }

        /// <summary>
        /// Same exception-to-error mapping as SaveUpdatedSettings, but it calls the business-layer
        /// validation so nothing is stored.
        /// </summary>
        private static List<ErrorResult> ValidateUpdatedSettings(IGeminiRequestContext requestContext, string id, VideoOS.Common.Integration.DriverSettings updatedDriverSettings)
        {
            List<ErrorResult> result = new List<ErrorResult>();

            try
            {
                DriverSettingsBusiness.ValidateDeviceSettings(requestContext, id, updatedDriverSettings);
            }
            catch (UpdateDriverSettingsException ex)
            {
                result.Add(SettingsUtil.ConvertException(ex));
            }
            catch (VideoOS.Common.Integration.Definition.InvalidDefinitionException)
            {
                result.Add(SettingsUtil.ConstructErrorResult(Properties.ConfigurationApiResources.ErrorPropertyInvalidDefinition, "ErrorPropertyInvalidDefinition"));
            }

            return result;
        }

        /// <summary>
        /// Returns null when the base hardware definition has no ptzsettings. GetChildItems turns
        /// that null into an empty folder, while GetItem returns it as is.
        /// </summary>
        private static ConfigurationItem ConvertToHardwarePtzSettingsConfigurationItem(IGeminiRequestContext requestContext, ConfigurationItemPath parentPath, Hardware hardware)
        {
            MainDefinition mainDefinition = null;
            VideoOS.Common.Integration.DriverSettings hardwareSettings = null;

            DriverSettingsBusiness.QueryHardwareSettings(requestContext, hardware.Id,
                out mainDefinition, out hardwareSettings);

            if (mainDefinition.Base.hardware.ptzsettings == null)
            {
                return null;
            }

            // The item path uses the hardware id, so GetItem can find the hardware again from this
            // path alone.
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath("HardwarePtzSettings", hardware.Id);
            ConfigurationItem item = new ConfigurationItem();
            item.ItemType = "HardwarePtzSettings";
            item.UIHint = "DirectionHorizontal"; // Indicate the left-right layout
            item.ItemCategory = ItemCategories.Item;
            item.DisplayName = Properties.ConfigurationApiResources.ItemTypeHardwarePtzSettings;
            item.ParentPath = parentPath.Text;
            item.Path = path.Text;
            // The device-id flag is a hardware-level setting, so it is read once here and applies
            // to every child row.
            bool usePtzDeviceId = UsePtzDeviceId(mainDefinition, hardwareSettings);
            item.Children = ExtractDevicePtzComport(requestContext, mainDefinition, hardware, path, usePtzDeviceId);
            item.ChildrenFilled = true; // Indicate that we need not open the folders visually
            
            // The settings item carries no properties of its own; all editable values are on its
            // children.
            List<Property> properties = new List<Property>();

            item.Properties = properties.ToArray();
            item.MethodIds = new string[0];

            return item;
        }

        /// <summary>
        /// Builds one child per device definition that has PTZ settings, the four required
        /// capabilities with the expected data types, and a registered camera with the same
        /// hardware index. For example, a four-channel definition with cameras registered only at
        /// indexes 0 and 2 yields at most two children. An exception inside an entry skips only
        /// that entry.
        /// </summary>
        private static ConfigurationItem[] ExtractDevicePtzComport(IGeminiRequestContext requestContext, MainDefinition mainDefinition, Hardware hardware, ConfigurationItemPath path, bool usePtzDeviceId)
        {
            List<ConfigurationItem> children = new List<ConfigurationItem>();
            // Camera device ids for this hardware on its recording server; their devices supply
            // the stored settings XML and the display names.
            string[] deviceIds = Device.QueryDeviceIdsGeneric(requestContext, hardware.RecordingServerId, hardware.Id, DeviceTypeSearch.Camera);
            Device[] existingDevices = Device.QueryDevicesByIds(requestContext, deviceIds);   // Devices having a camera entry, i.e. contains configuration

            foreach (DeviceDefinition deviceDefinition in mainDefinition.HardwareDefinition.DeviceDefinitions)
            {
                // Each device definition may have an entry under the hardware's PTZ settings.
                try
                {
                    // Device definitions without their own PTZ settings cannot provide any of the
                    // required capabilities.
                    if (deviceDefinition.PtzSettings == null)
                    {
                        // No valid configuration. Skip entry.
                        continue;
                    }

                    // Mandatory PTZ device settings: Active flag, Device Id (if UsePtzDeviceId), COM Port and Protocol (COM port ID)

                    CapabilityDefinition ptzEnabled = deviceDefinition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzEnabled);

                    // Check capability exists
                    if (ptzEnabled == null || ptzEnabled.TypeDefinition.ActiveDataType != VideoOS.Common.Integration.Definition.Schema.datatype.@bool)
                    {
                        // No valid configuration. Skip entry.
                        continue;
                    }

                    // Stays null when the hardware does not use PTZ device ids, and is passed on
                    // to HandleCapability as null.
                    CapabilityDefinition ptzDeviceId = null;
                    
                    if (usePtzDeviceId)
                    {
                        ptzDeviceId = deviceDefinition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzDeviceId);

                        // Check capability exists
                        if (ptzDeviceId == null || ptzDeviceId.TypeDefinition.ActiveDataType != VideoOS.Common.Integration.Definition.Schema.datatype.@string)
                        {
                            // No valid configuration. Skip entry.
                            continue;
                        }
                    }

                    CapabilityDefinition ptzComPort = deviceDefinition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzComPort);

                    // Check capability exists
                    if (ptzComPort == null || ptzComPort.TypeDefinition.ActiveDataType != VideoOS.Common.Integration.Definition.Schema.datatype.@string)
                    {
                        // No valid configuration. Skip entry.
                        continue;
                    }

                    CapabilityDefinition ptzProtocol = deviceDefinition.PtzSettings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzProtocol);

                    // Check capability exists
                    if (ptzProtocol == null || ptzProtocol.TypeDefinition.ActiveDataType != VideoOS.Common.Integration.Definition.Schema.datatype.@string)
                    {
                        // No valid configuration. Skip entry.
                        continue;
                    }

                    // Check hardware device + camera device hardware index exists (registered as a camera which deviceDefinition will refer to)
                    Device device = existingDevices.FirstOrDefault(d => d.DeviceIndex == deviceDefinition.Hwid.Index);

                    // The match is on DeviceIndex against the definition's Hwid index, which ties
                    // each channel definition to the camera registered at that channel.
                    if (device == null)
                    {
                        // Device not registered - no settings there, so skip entry.
                        continue;
                    }

                    // The camera's id, not the hardware id, becomes the child id; the validate and
                    // save loops read it back to query and update that camera's settings.
                    ConfigurationItemPath childPath = ConfigurationItemPath.CreateItemPath("HardwarePtzDeviceSetting", device.Id); // Using the existing camera ID here

                    // Create a driver settings which we can access the capability values from
                    VideoOS.Common.Integration.DriverSettings setting = new VideoOS.Common.Integration.DriverSettings(device.SettingsXml); // What is NOT in the settings will default to Capability.DefaultValue
                    // orderId is passed by ref, so each HandleCapability call continues the
                    // numbering where the previous call stopped. The property order is Enabled,
                    // device id, COM port, protocol.
                    int orderId = 1; // Use order ID to create ordering in the Properties array
                    List<Property> properties = new List<Property>();
                    properties.AddRange(SettingsUtil.HandleCapability(requestContext, mainDefinition, ptzEnabled, setting, ref orderId)); // Settings only have values for a few capabilities, so use driver defaults for the missing ones
                    properties.AddRange(SettingsUtil.HandleCapability(requestContext, mainDefinition, ptzDeviceId, setting, ref orderId));
                    properties.AddRange(SettingsUtil.HandleCapability(requestContext, mainDefinition, ptzComPort, setting, ref orderId));
                    properties.AddRange(SettingsUtil.HandleCapability(requestContext, mainDefinition, ptzProtocol, setting, ref orderId));

                    // The settings item's own path is given as the parent of each row.
                    children.Add(CreatePtzDeviceComSetting(device, path, childPath, properties));
                }
                catch
                {
                }
            }

            return children.ToArray();
        }

        /// <summary>
        /// Builds a leaf row with no children and no methods. Its Path encodes the camera device
        /// id, and its properties come from ExtractDevicePtzComport.
        /// </summary>
        private static ConfigurationItem CreatePtzDeviceComSetting(Device device, ConfigurationItemPath parentPath, ConfigurationItemPath path, List<Property> properties)
        {
            ConfigurationItem item = new ConfigurationItem();
            item.ItemType = "HardwarePtzDeviceSetting";
            item.UIHint = "DirectionHorizontal"; // Indicate the left-right layout
            item.ItemCategory = ItemCategories.ChildItem; // Child in the HardwarePtzSettings grid
            item.DisplayName = device.Name; // The device name
            item.ParentPath = parentPath.Text; // Not referring to actual parent
            item.Path = path.Text;
            item.MethodIds = new string[0];
            item.Properties = properties.ToArray();
            item.Children = new ConfigurationItem[0];
            item.ChildrenFilled = true; // Indicate that we need not open the folders visually

            return item;
        }

        /// <summary>
        /// Reads the hardware-level PtzUsePtzDeviceId value from the stored hardware settings,
        /// keyed by the hardware Hwid text and the capability name. A missing definition or
        /// capability gives false. For example, a stored "True" gives true, while "1" makes
        /// Convert.ToBoolean throw FormatException and so falls back to false.
        /// </summary>
        private static bool UsePtzDeviceId(MainDefinition mainDefinition, VideoOS.Common.Integration.DriverSettings driverSettings)
        {
            try
            {
                VideoOS.Common.Integration.Definition.HardwarePtzSettings settings = mainDefinition.HardwareDefinition.PtzSettings;

                if (settings == null)
                {
                    return false;
                }

                CapabilityDefinition capability = settings.Capabilities.FindByTypeReferenceId(TypeReferenceIds.PtzUsePtzDeviceId);

                if (capability == null)
                {
                    return false;
                }

                // Convert.ToBoolean returns false for a null value, so a capability with no stored
                // value also means false.
                return Convert.ToBoolean(driverSettings.Get(settings.Hwid.Text, capability.Name), System.Globalization.CultureInfo.InvariantCulture);   // Access value using Hwid and Capability name
            }
            catch
            {
                // Failure leads to defaulting to false
            }

            return false;
        }

        /// <summary>
        /// A folder path must have the exact parent type Hardware, compared case-sensitively unlike
        /// the case-insensitive item type checks, and any path must have a Guid id. For example, a
        /// folder path under Hardware with id abc fails with Invalid id.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                // Folder can only refer to the Hardware - parent type must be Hardware
                if (!string.Equals(path.ParentItemType, "Hardware", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }

                // IsGuid is applied to the path Id; a folder whose parent type is not Hardware has
                // already failed the check above.
                if (!path.Id.IsGuid())
                {
                    // Path for the hardware folder must refer to the Hardware configuration item ID, which is a Guid.
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
            else
            {
                // Only supports a hardwarePtzSettings the exist, so the path must reference the it (id is Hardware ID)
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
        }
        #endregion
    }
}
