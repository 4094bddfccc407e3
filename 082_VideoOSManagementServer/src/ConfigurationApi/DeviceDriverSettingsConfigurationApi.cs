/*
 * Exposes one device's driver settings through the configuration API in two shapes: a settings
 * folder under the device, and the settings item inside that folder. GetItem and GetChildItems
 * handle reads. They load the device's definition and its current settings tree, build the item
 * from them, and append a PTZ session timeout child when the device has PTZ enabled. ValidateItem
 * and SetItem handle writes. They check the path and the device first, convert the submitted item
 * back into a driver settings tree, and check the three PTZ timeouts. Then they either validate or
 * save, collecting known failures as ErrorResult entries instead of throwing them.
 */
using System;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The class is registered under both the settings item name and the folder name, so one class
    /// serves both kinds of path; ThrowIfPathInvalid decides which shape a given path must have.
    /// </summary>
    [EntityName("ConfigAPIDeviceDriverSettings")]
    [EntityName("ConfigAPIDeviceDriverSettingsFolder")]
    internal class DeviceDriverSettingsConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Saves the submitted settings for an item path and, on success, answers with a freshly
        /// read item instead of the one submitted. Folder paths are rejected with
        /// NotSupportedException once the path checks have passed.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (item == null)
                throw new ArgumentNullException("item");

            if (path == null)
                throw new ArgumentNullException("path");

            if (parentPath == null)
                throw new ArgumentNullException("parentPath");

            // Both paths must pass the item type and id format checks before any device lookup
            // happens.
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder == false)
            {
                // The device must exist before anything is read or written; a missing device
                // surfaces as a path-not-found fault, not as a validation error.
                if (Device.DeviceExists(requestContext, path.Id) == false)
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);

                var result = SaveItemInternal(requestContext, item, path);
                if (result.ValidatedOk)
                {
                    // A new result is built so the response carries what GetItem reads back after
                    // the save; on failure, the submitted item and its errors are returned as they
                    // are.
                    result = new ValidateResult();
                    result.ValidatedOk = true;
                    result.ResultItem = GetItem(requestContext, path);
                }

                return result;
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs the same argument, path and device checks as SetItem but stops after validation, so
        /// nothing on the device or in its settings is written.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (item == null)
                throw new ArgumentNullException("item");

            if (path == null)
                throw new ArgumentNullException("path");

            if (parentPath == null)
                throw new ArgumentNullException("parentPath");

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (path.IsFolder == false)
            {
                if (Device.DeviceExists(requestContext, path.Id) == false)
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);

                return ValidateItemInternal(requestContext, item, path);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Rebuilds a driver settings tree from the item against the device's current definition.
        /// It then gathers conversion errors, PTZ timeout errors and the settings layer's
        /// validation errors into one list. The result starts as a success carrying the submitted
        /// item and becomes a failure only when that list is non-empty.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            try
            {
                if (path.IsFolder == false)
                {
                    var result = new ValidateResult();
                    result.ValidatedOk = true;
                    result.ResultItem = item;

                    var driverSettings = new VideoOS.Common.Integration.DriverSettings();

                    // Retrieve the current tree structure, create driver settings tree with updated values and validate it
                    VideoOS.Common.Integration.Definition.MainDefinition mainDefinition;
                    VideoOS.Common.Integration.Definition.DeviceHwid deviceHwid;
                    VideoOS.Common.Integration.DriverSettings completeTree;

                    int? ptzManualSessionTimeout = null;
                    int? ptzReservedSessionTimeout = null;
                    int? ptzExtendedManualSessionTimeout = null;

                    // mainDefinition supplies the definition that ConvertToDriverSettings maps the
                    // item's properties against.
                    DriverSettingsBusiness.QueryDeviceSettings(requestContext, path.Id, out mainDefinition, out deviceHwid, out completeTree);

                    var errors = SettingsUtil.ConvertToDriverSettings(item, mainDefinition, out driverSettings);

                    errors.AddRange(ValidatePTZSessionTimeouts(item, out ptzManualSessionTimeout, out ptzReservedSessionTimeout, out ptzExtendedManualSessionTimeout));

                    // The settings layer validates the converted tree even when conversion has
                    // already reported errors, so one response can carry all three kinds of error.
                    errors.AddRange(ValidateUpdatedSettings(requestContext, path.Id, driverSettings));

                    if (errors.Count > 0)
                    {
                        result.ErrorResults = errors.ToArray();
                        result.ValidatedOk = false;
                    }

                    return result;
                }

                throw new NotSupportedException();
            }
            catch (ArgumentNullException ex)
            {
                // ArgumentNullException is caught before ArgumentException, from which it derives.
                // Both handlers map the exception onto the item's properties when ErrorHelper
                // recognizes it, and otherwise rethrow so the original stack is kept.
                var result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (result != null)
                    return result;

                throw;
            }
            catch (ArgumentException ex)
            {
                var result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (result != null)
                    return result;

                throw;
            }
        }

        /// <summary>
        /// Follows the same flow as ValidateItemInternal but writes. The PTZ timeouts go to the
        /// device record through Device.UpdateDevice, and then the converted tree goes to the
        /// settings layer. Both writes run whatever errors were collected before them.
        /// </summary>
        private static ValidateResult SaveItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            try
            {
                if (path.IsFolder == false)
                {
                    var result = new ValidateResult();
                    result.ValidatedOk = true;
                    result.ResultItem = item;

                    var driverSettings = new VideoOS.Common.Integration.DriverSettings();

                    // Retrieve the current tree structure, create driver settings tree with updated values and validate it
                    VideoOS.Common.Integration.Definition.MainDefinition mainDefinition;
                    VideoOS.Common.Integration.Definition.DeviceHwid deviceHwid;
                    VideoOS.Common.Integration.DriverSettings completeTree;
                    DriverSettingsBusiness.QueryDeviceSettings(requestContext, path.Id, out mainDefinition, out deviceHwid, out completeTree);

                    var errors = SettingsUtil.ConvertToDriverSettings(item, mainDefinition, out driverSettings);
                    // These conversion errors are set on the result here; later errors are
                    // appended to the same list, which then replaces ErrorResults.
                    if (errors.Count > 0)
                    {
                        result.ErrorResults = errors.ToArray();
                        result.ValidatedOk = false;
                    }

                    // Save PTZ session settings in the device configuration
                    int? ptzManualSessionTimeout = null;
                    int? ptzReservedSessionTimeout = null;
                    int? ptzExtendedManualSessionTimeout = null;

                    errors.AddRange(ValidatePTZSessionTimeouts(item, out ptzManualSessionTimeout, out ptzReservedSessionTimeout, out ptzExtendedManualSessionTimeout));

                    // Timeouts that were absent, not parsable as int, or out of range are passed
                    // as null; valid ones are passed with their values. This call comes before the
                    // driver settings are saved, so it is made even if SaveUpdatedSettings then
                    // reports errors.
                    Device.UpdateDevice(requestContext, path.Id,
                        ptzManualSessionTimeout: ptzManualSessionTimeout,
                        ptzReservedSessionTimeout: ptzReservedSessionTimeout,
                        ptzExtendedManualSessionTimeout: ptzExtendedManualSessionTimeout);

                    // Settings-layer errors come last in the list, after conversion and timeout
                    // errors.
                    errors.AddRange(SaveUpdatedSettings(requestContext, path.Id, driverSettings));

                    if (errors.Count > 0)
                    {
                        result.ErrorResults = errors.ToArray();
                        result.ValidatedOk = false;
                    }

                    return result;
                }
                throw new NotSupportedException();
            }
            catch (ArgumentNullException ex)
            {
                var result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (result != null)
                    return result;

                throw;
            }
            catch (ArgumentException ex)
            {
                var result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (result != null)
                    return result;
                // Defaults to internal server error if we don't recognize the exception.
                throw;
            }
        }

        /// <summary>
        /// Asks the settings layer to validate the tree without saving it. The two failure kinds
        /// caught here become ErrorResult entries; any other exception propagates to the caller's
        /// catch blocks or beyond.
        /// </summary>
        private static System.Collections.Generic.List<ErrorResult> ValidateUpdatedSettings(IGeminiRequestContext requestContext, string id, VideoOS.Common.Integration.DriverSettings updatedDriverSettings)
        {
            var errors = new System.Collections.Generic.List<ErrorResult>();
            try
            {
                DriverSettingsBusiness.ValidateDeviceSettings(requestContext, id, updatedDriverSettings);
            }
            catch (UpdateDriverSettingsException ex)
            {
                errors.Add(SettingsUtil.ConvertException(ex));
            }
            catch (VideoOS.Common.Integration.Definition.InvalidDefinitionException)
            {
                // An invalid definition gets a fixed resource message and translation id, not
                // details taken from the exception.
                errors.Add(SettingsUtil.ConstructErrorResult(ConfigurationApiResources.ErrorPropertyInvalidDefinition, "ErrorPropertyInvalidDefinition"));
            }

            return errors;
        }


        /// <summary>
        /// Looks for the first child whose type is the PTZ session timeout type; with no children
        /// or no such child, all three outputs stay null and no error is returned. The three keys
        /// are handled alike. A missing or non-integer value is skipped without error, an integer
        /// that fails IsValidTimeout adds an out-of-range error for that property, and a valid one
        /// is passed out.
        /// </summary>
        private static System.Collections.Generic.List<ErrorResult> ValidatePTZSessionTimeouts(ConfigurationItem item, out int? ptzManualSessionTimeout, out int? ptzReservedSessionTimeout, out int? ptzExtendedManualSessionTimeout)
        {
            // The outputs are set first so every return path leaves them defined; null means the
            // value was not supplied or not accepted.
            ptzManualSessionTimeout = null;
            ptzReservedSessionTimeout = null;
            ptzExtendedManualSessionTimeout = null;

            var errors = new System.Collections.Generic.List<ErrorResult>();

            if (item.Children != null)
            {
                var sessionItem = item.Children.FirstOrDefault(i => i.ItemType == ConfigurationApiConstants.PTZSessionTimeout);
                if (sessionItem != null)
                {
                    // timeout is shared by all three parses; each branch reads it only after its
                    // own TryParse has succeeded.
                    int timeout;

                    var prop = sessionItem.Properties.FirstOrDefault(p => p.Key == DeviceDriverSettingsProperties.ManualPTZTimeoutKey);
                    if (prop != null && int.TryParse(prop.Value, out timeout))
                    {
                        if (IsValidTimeout(timeout))
                            ptzManualSessionTimeout = timeout;
                        else
                            errors.Add(ErrorHelper.ErrorPropertyOutOfRange(prop));
                    }

                    prop = sessionItem.Properties.FirstOrDefault(p => p.Key == DeviceDriverSettingsProperties.ReservedPTZTimeoutKey);
                    if (prop != null && int.TryParse(prop.Value, out timeout))
                    {
                        if (IsValidTimeout(timeout))
                            ptzReservedSessionTimeout = timeout;
                        else
                            errors.Add(ErrorHelper.ErrorPropertyOutOfRange(prop));
                    }

                    // The pause patrolling key fills the extended manual session timeout, matching
                    // how AddPtzSessionChild reads that value back from the device.
                    prop = sessionItem.Properties.FirstOrDefault(p => p.Key == DeviceDriverSettingsProperties.PausePatrollingTimeoutKey);
                    if (prop != null && int.TryParse(prop.Value, out timeout))
                    {
                        if (IsValidTimeout(timeout))
                            ptzExtendedManualSessionTimeout = timeout;
                        else
                            errors.Add(ErrorHelper.ErrorPropertyOutOfRange(prop));
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// System requirements do not state a valid range for the PTZ session timeout values.
        /// We define the valid range here as timeout = -1 or (0 &lt;timeout &lt;= 999). 
        /// We will also allow values in seconds or hours that are divisible by 60 or 3600 respectively for readability, 
        /// but the maximum value will be determined by the milliseconds max value. 
        /// Hidden device settings for timeout (like event timeout) can exceed the 999 limit.
        /// </summary>
        private static bool IsValidTimeout(int timeout)
        {
            // For example, -2 is rejected here, -1 is accepted on the next check, and 0 is
            // rejected after that.
            if (timeout < -1)
                return false;
            if (timeout == -1)
                return true; // robot session
            if (timeout == 0)
                return false;
            // Any value from 1 to 999 is accepted with no further checks.
            if (timeout < 1000)
                return true; // milliseconds
            // Values of 1000 and up must be whole multiples of 60 with a quotient under 1000. So
            // 7200 passes (120) and 59940 passes (999). 60000 fails here because 60000 / 60 is
            // 1000, and 1001 fails because 1001 % 60 is 41.
            if (timeout / 60 < 1000 && timeout % 60 == 0)
                return true; // seconds
            // Every multiple of 3600 is also a multiple of 60, so this branch only adds values of
            // 60000 and up. 72000 fails the seconds check (1200) but passes here (20), and 3596400
            // passes (999). 3600000 fails (1000), and 60000 fails because 60000 % 3600 is 2400.
            if (timeout / 3600 < 1000 && timeout % 3600 == 0)
                return true; // hours

            return false;
        }

        /// <summary>
        /// Saves the converted tree through the settings layer. It turns the same two failure kinds
        /// as ValidateUpdatedSettings into ErrorResult entries and lets other exceptions propagate.
        /// </summary>
        private static System.Collections.Generic.List<ErrorResult> SaveUpdatedSettings(IGeminiRequestContext requestContext, string deviceId, VideoOS.Common.Integration.DriverSettings updatedDriverSettings)
        {
            var errors = new System.Collections.Generic.List<ErrorResult>();

            try
            {
                DriverSettingsBusiness.UpdateDeviceSettings(requestContext, deviceId, updatedDriverSettings);
            }
            catch (UpdateDriverSettingsException ex)
            {
                errors.Add(SettingsUtil.ConvertException(ex));
            }
            catch (VideoOS.Common.Integration.Definition.InvalidDefinitionException)
            {
                errors.Add(SettingsUtil.ConstructErrorResult(ConfigurationApiResources.ErrorPropertyInvalidDefinition, "ErrorPropertyInvalidDefinition"));
            }

            return errors;
        }

        /// <summary>
        /// Only a folder path has children. Its single child is the device's settings item, built
        /// from the definition, hardware id and current settings, with the PTZ session child
        /// appended when PTZ is enabled. An item path yields an empty array.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (path == null)
                throw new ArgumentNullException("path");

            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // A Device object is needed here, not just an existence check, because its PTZ
                // flag and timeout values feed AddPtzSessionChild.
                var device = Device.QueryDeviceById(requestContext, path.Id);
                if (device == null)
                    throw new ConfigurationFaultException.PathNotFoundException("Device not found. " + path.Text);

                VideoOS.Common.Integration.Definition.MainDefinition mainDefinition;
                VideoOS.Common.Integration.Definition.DeviceHwid deviceHwid;
                VideoOS.Common.Integration.DriverSettings driverSettings;
                DriverSettingsBusiness.QueryDeviceSettings(requestContext, path.Id, out mainDefinition, out deviceHwid, out driverSettings);
                // The folder path itself is passed as the parent of the settings item.
                var item = SettingsUtil.ConstructDriverSettingsItemAndChildren(requestContext, mainDefinition, deviceHwid, ConfigurationApiConstants.DeviceDriverSettings, driverSettings, path);

                if (device.SettingUtilities.IsPtzEnabled)
                    AddPtzSessionChild(item, device);

                return new[] { item };
            }
            return new ConfigurationItem[0];
        }

        /// <summary>
        /// For a folder path, returns the folder item after checking that the device exists and has
        /// the device type that the path's parent item type maps to. For an item path, returns the
        /// settings item with its children, parented on a folder path built from the device's own
        /// type.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (path == null)
                throw new ArgumentNullException("path");

            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // This is the same ordinal item type match that ThrowIfPathInvalid required of
                // folder paths.
                var currentMap = DeviceTypeRelation.Relations.FirstOrDefault(r => String.Equals(r.ItemType, path.ParentItemType, StringComparison.Ordinal));
                if (currentMap != null)
                {
                    var id = path.Id;
                    var device = Device.QueryDeviceById(requestContext, id);
                    if (device == null)
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    // A device of a different type under this parent item type is reported as not
                    // found, so a folder path cannot reach a device through the wrong parent type.
                    if (device.DeviceType != currentMap.DeviceType)
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);

                    // The folder's parent is rebuilt as an item path from the relation's item type
                    // and the device id.
                    var parentPath = ConfigurationItemPath.CreateItemPath(currentMap.ItemType, id);
                    return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, parentPath);
                }
                throw new NotImplementedException();
            }

            var mostSpecificPath = Device.QueryDeviceById(requestContext, path.Id);
            if (mostSpecificPath == null)
                throw new ConfigurationFaultException.PathNotFoundException("Device not found. " + path.Text);

            // The relation is chosen from the device's stored type, not from the path, and the
            // first match wins; a type with no relation is treated as an internal error, not as a
            // bad path.
            var mostSpecificMap = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == mostSpecificPath.DeviceType);
            if (mostSpecificMap == null)
                throw new InternalConfigurationApiException("Device retrieved from database had an unknown device type. " + mostSpecificPath.DeviceType.ToString());
            var id2 = path.Id;
            // The settings item's parent is the driver settings folder path under the device's
            // item type and id.
            var parentPath2 = ConfigurationItemPath.CreateFolderPath(mostSpecificMap.ItemType, id2, ConfigurationApiConstants.DeviceDriverSettingsFolder);
            {
                VideoOS.Common.Integration.Definition.MainDefinition mainDefinition;
                VideoOS.Common.Integration.Definition.DeviceHwid deviceHwid;
                VideoOS.Common.Integration.DriverSettings driverSettings;
                DriverSettingsBusiness.QueryDeviceSettings(requestContext, path.Id, out mainDefinition, out deviceHwid, out driverSettings);
                var item = SettingsUtil.ConstructDriverSettingsItemAndChildren(requestContext, mainDefinition, deviceHwid, ConfigurationApiConstants.DeviceDriverSettings, driverSettings, parentPath2);

                // The same PTZ child as in GetChildItems is added, so both reads return items of
                // the same shape.
                if (mostSpecificPath.SettingUtilities.IsPtzEnabled)
                    AddPtzSessionChild(item, mostSpecificPath);

                return item;
            }
        }

        /// <summary>
        /// No methods are offered on these items; every call throws NotSupportedException.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Appends a child holding the device's three PTZ session timeouts, all marked settable, to
        /// the settings item. The child shares the settings item's path. Its item type is the one
        /// ValidatePTZSessionTimeouts looks for when an item comes back in, so its property keys
        /// must match that method's lookups. settingsFolder.Children must not be null, because the
        /// List constructor throws ArgumentNullException on a null collection.
        /// </summary>
        private static void AddPtzSessionChild(ConfigurationItem settingsFolder, Device device)
        {
            var path = settingsFolder.Path;

            var properties = new System.Collections.Generic.List<Property>();
            properties.Add(DeviceDriverSettingsProperties.GetManualPTZTimeoutProperty(device.PtzManualSessionTimeout, true));
            properties.Add(DeviceDriverSettingsProperties.GetPausePatrollingTimeoutProperty(device.PtzExtendedManualSessionTimeout, true));
            properties.Add(DeviceDriverSettingsProperties.GetReservedPTZTimeoutProperty(device.PtzReservedSessionTimeout, true));

            var configItem = new ConfigurationItem()
            {
                Children = null,
                ChildrenFilled = true,
                DisplayName = ConfigurationApiResources.PtzSessionTimeoutDisplayName,
                ItemType = ConfigurationApiConstants.PTZSessionTimeout,
                ItemCategory = ItemCategories.ChildItem,
                Path = path,
                ParentPath = path, // not used as it is a child item
                Properties = properties.ToArray()
            };

            // Children is replaced by a new array, so any other reference to the old array does
            // not see the added child.
            var children = new System.Collections.Generic.List<ConfigurationItem>(settingsFolder.Children);
            children.Add(configItem);

            settingsFolder.Children = children.ToArray();
        }

        /// <summary>
        /// A folder path must name a parent item type known to DeviceTypeRelation and carry an id
        /// that IsGuid accepts. An item path must have the driver settings item type and an id that
        /// IsGuid accepts. Every public entry point except InvokeMethod runs this before touching
        /// the device.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (DeviceTypeRelation.Relations.Any(r => String.Equals(r.ItemType, path.ParentItemType, StringComparison.Ordinal)) == false)
                    throw new PathInvalidException("Invalid parent. " + path.Text);
                if (path.Id.IsGuid() == false)
                    throw new PathInvalidException("Id format invalid. " + path.Text);
            }
            else
            {
                if (String.Equals(ConfigurationApiConstants.DeviceDriverSettings, path.ItemType, StringComparison.Ordinal) == false)
                    throw new PathInvalidException("Unsupported item type. " + path.Text);
                if (path.Id.IsGuid() == false)
                    throw new PathInvalidException("Id format invalid. " + path.Text);
            }
        }
    }

    /// <summary>
    /// Builds the three PTZ timeout properties and the stream reference property. The key constants
    /// are shared by the property builders and by ValidatePTZSessionTimeouts, so renaming a key
    /// changes both what clients see and what they must send back.
    /// </summary>
    internal static class DeviceDriverSettingsProperties
    {
        internal const string ManualPTZTimeoutKey = "ManualPTZTimeout";
        internal const string PausePatrollingTimeoutKey = "PausePatrollingTimeout";
        internal const string ReservedPTZTimeoutKey = "ReservedPTZTimeout";

        internal static Property GetManualPTZTimeoutProperty(int timeout, bool isSettable)
        {
            // Values are formatted with the invariant culture, so for example -1 becomes "-1"
            // regardless of server culture.
            return new Property(ManualPTZTimeoutKey, timeout.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PropertyManualPTZTimeout,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyManualPTZTimeout",
                ToolTipTranslationId = "PropertyPtzTimeoutTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }

        /// <summary>
        /// SortKeys 100, 101 and 102 order the timeout properties as manual, pause patrolling and
        /// reserved, the same order in which AddPtzSessionChild adds them.
        /// </summary>
        internal static Property GetPausePatrollingTimeoutProperty(int timeout, bool isSettable)
        {
            return new Property(PausePatrollingTimeoutKey, timeout.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.PausePatrollingTimeout,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = PausePatrollingTimeoutKey,
                ToolTipTranslationId = "PropertyPtzTimeoutTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 101
            };
        }

        internal static Property GetReservedPTZTimeoutProperty(int timeout, bool isSettable)
        {
            return new Property(ReservedPTZTimeoutKey, timeout.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = isSettable,
                DisplayName = ConfigurationApiResources.ReservedPTZTimeout,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = ReservedPTZTimeoutKey,
                ToolTipTranslationId = "PropertyPtzTimeoutTooltip",
                UIImportance = UIImportance.Default,
                SortKey = 102
            };
        }

        /// <summary>
        /// A read-only property: Guid.ToString() gives the hyphenated 8-4-4-4-12 hex form, and
        /// upper-casing capitalizes its letters A to F.
        /// </summary>
        internal static Property StreamReferenceIdProperty(Guid streamReferenceId)
        {
            return new Property(ConfigurationApiConstants.StreamReferenceId, streamReferenceId.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyStreamReferenceId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyStreamReferenceId",
                UIImportance = UIImportance.Default,
                SortKey = 100
            };
        }
    }
}
