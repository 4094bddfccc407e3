/*
 * Exposes two kinds of configuration items: hardware device events, which can be read, validated
 * and written, and the hardware drivers of a recording server, which can only be read. Each public
 * entry point first rejects null arguments and malformed paths, then branches on the path's folder
 * flag and item type. Reading device events queries the events of the hardware or device whose
 * GUID is the path id. It flattens them into one item whose children are the events. Writing
 * validates those children, parses them back into event records and passes them to the event store
 * along with the client's LastModified value. Driver reads list the active drivers of a recording
 * server, each with read-only properties built by the static property-definition helpers.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VideoOS.ConfigurationAPI;
    using VideoOS.Management.Server;
    using VideoOS.Management.Server.Properties;
    using VideoOS.WebService.Common;
    using VideoOS.Management.Common;

    /// <summary>
    /// Handles event items addressed by the GUID of a hardware or device; the event folder, the
    /// single event item and its children all carry that same id.
    /// </summary>
    [EntityName("ConfigAPIHardwareDeviceEvent")]
    [EntityName("ConfigAPIHardwareDeviceEventFolder")]
    internal class HardwareDeviceEventsConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Validation must succeed before anything is written. On failure the ValidateResult is
        /// returned as is and no event is stored. Folder paths are rejected because only the event
        /// item carries writable children.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }
            ValidateResult validateResult;
            DateTime? lastModified;
            try
            {
                // ValidateItemInternal also yields the client's LastModified value, in UTC or null
                // when absent. It is handed to UpdateDeviceEvents below, so both steps work from
                // the same value.
                validateResult = ValidateItemInternal(requestContext, item, path, out lastModified);
            }
            catch (UnknownDeviceException)
            {
                // An unknown device reaches the caller as a path-not-found fault for this path
                // rather than as the internal exception.
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            if (!validateResult.ValidatedOk)
            {
                return validateResult;
            }

            // Children with a null property list still went through validation but are dropped
            // here, so they are not part of the update.
            var deviceEvents = ConvertConfigurationItemToDeviceEvents(path, item);
            // The events are written against path.Id, the GUID of the owning hardware or device.
            DeviceEvents.UpdateDeviceEvents(requestContext, path.Id, deviceEvents, lastModified);
            validateResult = new ValidateResult { ValidatedOk = true };
            return validateResult;
        }

        /// <summary>
        /// Unlike SetItem, this checks EventExists up front, so a missing id fails with
        /// path-not-found before any child is looked at. The LastModified value read during
        /// validation is discarded here.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }
            if (!DeviceEvents.EventExists(requestContext, path.Id))
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            try
            {
                DateTime? lastModified;
                return ValidateItemInternal(requestContext, item, path, out lastModified);
            }
            catch (UnknownDeviceException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// Only a folder path has children. It yields exactly one item, the event item for the
        /// folder's id, while an item path yields an empty array.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfAnyParameterNull(requestContext, path);
            ThrowIfPathInvalid(path);

            if (!path.IsFolder)
            {
                return new ConfigurationItem[0];
            }

            return new[]
            {
                GetHardwareDeviceEventsConfigurationItem(requestContext, path)
            };
        }

        /// <summary>
        /// Item types are matched ignoring case here, while ValidateItemInternal compares
        /// "HardwareDeviceEvent" case-sensitively.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfAnyParameterNull(requestContext, path);
            ThrowIfPathInvalid(path);

            if (string.Equals(path.ItemType, "HardwareDeviceEventFolder", StringComparison.OrdinalIgnoreCase))
            {
                // The folder item is rebuilt from the parent type and id carried in the folder
                // path. For example, a folder under Camera with id G becomes a
                // HardwareDeviceEventFolder item whose parent is the Camera item G. No lookup is
                // made to see whether G exists.
                var eventsPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);
                return GroupConfigurationItemFactory.CreateFolderItem("HardwareDeviceEventFolder", eventsPath);
            }

            if (string.Equals(path.ItemType, "HardwareDeviceEvent", StringComparison.OrdinalIgnoreCase))
            {
                return GetHardwareDeviceEventsConfigurationItem(requestContext, path);
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Event items offer no methods; every call throws.
        /// </summary>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            throw new NotSupportedException();
        }

        #region private
        /// <summary>
        /// Shared by ValidateItem and SetItem. A null Children array throws before the try block,
        /// so it is never turned into a ValidateResult. On success the result carries the incoming
        /// item unchanged.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, out DateTime? lastModified)
        {
            if (item.Children == null)
            {
                throw new ArgumentException("The children property of the item is null.", nameof(item));
            }

            lastModified = null;

            try
            {
                // lastModified stays null when the property is absent. When present it is
                // converted to UTC, so the value passed on does not depend on the client's time
                // zone.
                if (item.Properties.TryGetPropertyValue("LastModified", out lastModified))
                {
                    lastModified = lastModified.Value.ToUniversalTime();
                }

                // Any other item type, including this name in different case, ends in
                // NotSupportedException, which the catch blocks below do not intercept.
                if (string.Equals(path.ItemType, "HardwareDeviceEvent", StringComparison.Ordinal))
                {
                    foreach (var hardwareDeviceEvent in item.Children)
                    {
                        string name = null;
                        string description = null;
                        bool? eventUsed = null;
                        // A child without properties is still checked, with name, description and
                        // eventUsed all null.
                        if (hardwareDeviceEvent.Properties != null)
                        {
                            hardwareDeviceEvent.Properties.TryGetPropertyValue("Name", out name);
                            hardwareDeviceEvent.Properties.TryGetPropertyValue("Description", out description);
                            hardwareDeviceEvent.Properties.TryGetPropertyValue("EventUsed", out eventUsed);
                        }

                        // Each child is checked separately against the event store for the same
                        // owner id, path.Id.
                        DeviceEvents.UpdateDeviceEventValidation(requestContext, path.Id, name, description, eventUsed);
                    }

                    ValidateResult validateResult = new ValidateResult
                    {
                        ValidatedOk = true,
                        ResultItem = item
                    };
                    return validateResult;
                }

                throw new NotSupportedException();
            }
            catch (ArgumentNullException ex)
            {
                // ArgumentNullException derives from ArgumentException, so its handler has to come
                // first. Both handlers try to turn the exception into a ValidateResult tied to the
                // item's properties. They rethrow when ErrorHelper returns null.
                ValidateResult validateResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (validateResult != null)
                {
                    return validateResult;
                }

                // A bare throw keeps the original stack trace.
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
        /// Builds the single event item for a hardware or device id and is used by both GetItem and
        /// GetChildItems. Events come from the hardware query when the id belongs to hardware, and
        /// from the device query otherwise. Both queries also yield the LastModified value exposed
        /// on the item. A DeviceNotFoundException from any lookup becomes a path-not-found fault
        /// for the requested path.
        /// </summary>
        private static ConfigurationItem GetHardwareDeviceEventsConfigurationItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            try
            {
                IEnumerable<DeviceEvent> deviceEvents;
                DateTime lastModified;
                if (DeviceEvents.IsDeviceHardware(requestContext, path.Id))
                {
                    deviceEvents = DeviceEvents.QueryHardwareEvents(requestContext, path, out lastModified);
                }
                else
                {
                    deviceEvents = DeviceEvents.QueryDeviceEvents(requestContext, path, out lastModified);
                }

                // The item's parent must be the event folder. Called with the folder path, that
                // path is used as is. For an item path the folder is rebuilt under its owner. A
                // hardware id G gives the HardwareDeviceEventFolder under Hardware G. Otherwise
                // the device's type is mapped through DeviceTypeRelation to an item type, and the
                // folder goes under that type's item G.
                ConfigurationItemPath parentPath;
                if (path.ItemType == "HardwareDeviceEventFolder")
                {
                    parentPath = path;
                }
                else if (Hardware.QueryHardwareById(requestContext, path.Id) != null)
                {
                    var parentParentPath = ConfigurationItemPath.CreateItemPath("Hardware", path.Id);
                    parentPath = ConfigurationItemPath.CreateFolderPath(parentParentPath, "HardwareDeviceEventFolder");
                }
                else
                {
                    // Reached only when the id is not hardware. If it is not a device either, the
                    // fault below carries no path text.
                    var device = Device.QueryDeviceById(requestContext, path.Id);
                    if (device == null)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException();
                    }

                    var relation = DeviceTypeRelation.Relations.FirstOrDefault(r => r.DeviceType == device.DeviceType);
                    var parentParentPath = ConfigurationItemPath.CreateItemPath(relation.ItemType, path.Id);
                    parentPath = ConfigurationItemPath.CreateFolderPath(parentParentPath, "HardwareDeviceEventFolder");
                }

                return ConvertToHardwareDeviceEventConfigurationItem(path, parentPath, deviceEvents, lastModified);
            }
            catch (DeviceNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
        }

        /// <summary>
        /// The event item and each of its children share one path, HardwareDeviceEvent with the
        /// owner's id, and name the same folder as parent. Children are told apart by their Id
        /// property, not by path. ChildrenFilled is set because the full event list is embedded, in
        /// the order the query returned it.
        /// </summary>
        private static ConfigurationItem ConvertToHardwareDeviceEventConfigurationItem(ConfigurationItemPath path, ConfigurationItemPath parentPath, IEnumerable<DeviceEvent> deviceEvents, DateTime lastModified)
        {
            var resultPath = ConfigurationItemPath.CreateItemPath("HardwareDeviceEvent", path.Id);
            var configurationItem = new ConfigurationItem
            {
                ItemType = "HardwareDeviceEvent",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.ItemTypeHardwareDeviceEventFolder,
                ParentPath = parentPath.Text,
                Path = resultPath.Text,
                Properties = new[]
                {
                    GeneralPropertyDefinitions.GetLastModifiedProperty(lastModified)
                },
                MethodIds = new string[0],
                ChildrenFilled = true
            };
            // ToList runs the Select right away, so the returned item holds finished child items
            // rather than a deferred query over deviceEvents.
            var children = deviceEvents.Select(deviceEvent => ConvertToEventChildConfigurationItem(parentPath, resultPath, deviceEvent)).ToList();
            configurationItem.Children = children.ToArray();
            return configurationItem;
        }

        /// <summary>
        /// Maps one event to a child item. The Id and EventUsed properties are always present,
        /// while EventIndex and DriverEventId are added only when non-null. A child therefore
        /// carries two, three or four properties. The event name serves as both the display name
        /// and the label of the enable switch that carries IsEnabled.
        /// </summary>
        private static ConfigurationItem ConvertToEventChildConfigurationItem(ConfigurationItemPath parentPath, ConfigurationItemPath path, DeviceEvent deviceEvent)
        {
            var properties = new List<Property>
            {
                GeneralPropertyDefinitions.GetIdPropertyGuid(deviceEvent.EventId),
                HardwareDeviceEventPropertyDefinition.EventUsedProperty(deviceEvent.IsUsed),
            };
            if (deviceEvent.EventIndex != null)
            {
                properties.Add(HardwareDeviceEventPropertyDefinition.EventIndexProperty(deviceEvent.EventIndex, deviceEvent.EventIndexDisplayName));
            }
            if (deviceEvent.DriverEventId != null)
            {
                properties.Add(HardwareDeviceEventPropertyDefinition.DriverEventIdProperty(deviceEvent.DriverEventId));
            }

            var result = new ConfigurationItem
            {
                ItemCategory = ItemCategories.ChildItem,
                ItemType = "HardwareDeviceEvent",
                Path = path.Text,
                DisplayName = deviceEvent.EventName,
                EnableProperty = new EnablePropertyInfo { Enabled = deviceEvent.IsEnabled, DisplayName = deviceEvent.EventName },
                ParentPath = parentPath.Text,
                UIHint = "DirectionHorizontal",
                Properties = properties.ToArray()
            };
            return result;
        }

        /// <summary>
        /// Reverse of ConvertToEventChildConfigurationItem: it reads back Id, EventUsed, EventIndex
        /// and DriverEventId plus the display name and enable flag. A property missing from a child
        /// leaves the matching field null, and a missing EventUsed becomes false via
        /// GetValueOrDefault. DeviceId comes from the path, not from the child, so every event is
        /// tied to the item's owner.
        /// </summary>
        private static IEnumerable<DeviceEvent> ConvertConfigurationItemToDeviceEvents(ConfigurationItemPath path, ConfigurationItem item)
        {
            var deviceEvents = new List<DeviceEvent>();
            foreach (var deviceEvent in item.Children)
            {
                // Children whose property list is null are skipped, so the update can receive
                // fewer events than the client sent.
                if (deviceEvent.Properties != null)
                {
                    deviceEvent.Properties.TryGetPropertyValue("Id", out string eventId);
                    deviceEvent.Properties.TryGetPropertyValue("EventUsed", out bool? eventUsed);
                    deviceEvent.Properties.TryGetPropertyValue("EventIndex", out string eventIndex);
                    deviceEvent.Properties.TryGetPropertyValue("DriverEventId", out string driverEventId);

                    var configurationDeviceEvent = new DeviceEvent
                    {
                        EventId = eventId,
                        DeviceId = path.Id,
                        EventName = deviceEvent.DisplayName,
                        IsUsed = eventUsed.GetValueOrDefault(),
                        IsEnabled = deviceEvent.EnableProperty.Enabled,
                        EventIndex = eventIndex,
                        DriverEventId = driverEventId
                    };
                    deviceEvents.Add(configurationDeviceEvent);
                }
            }
            return deviceEvents;
        }

        /// <summary>
        /// Two-argument form used by GetChildItems and GetItem; it throws ArgumentNullException for
        /// the first null argument it finds.
        /// </summary>
        private static void ThrowIfAnyParameterNull(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }
        }

        /// <summary>
        /// Folder paths need a supported parent type and a GUID id. Item paths need only a GUID id,
        /// and each caller checks their item type later. The parent check runs first, so a folder
        /// path failing both reports the invalid parent.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!CheckIfParentPathSupported(path))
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

        /// <summary>
        /// Lists the seven parent item types whose items may hold an event folder. Matching is
        /// case-sensitive, and any other type, null included, falls to the default and returns
        /// false.
        /// </summary>
        private static bool CheckIfParentPathSupported(ConfigurationItemPath folderPath)
        {
            switch (folderPath.ParentItemType)
            {
                case "Hardware":
                case "Metadata":
                case "Camera":
                case "Output":
                case "Microphone":
                case "InputEvent":
                case "Speaker":
                    return true;
                default:
                    return false;
            }
        }
        #endregion
    }

    //Beginning of hardware driver API
    [EntityName("ConfigAPIHardwareDriver")]
    [EntityName("ConfigAPIHardwareDriverFolder")]
    internal class HardwareDriverConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Drivers are read-only here: set, validate and method calls always throw
        /// NotSupportedException.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException(nameof(requestContext));
            }
            if (path == null)
            {
                throw new ArgumentNullException(nameof(path));
            }
            // This check already fixes the item type. A folder must be a HardwareDriverFolder
            // under a RecordingServer, and an item must be a HardwareDriver, both with a GUID id.
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                if (string.Equals(path.ItemType, "HardwareDriverFolder", StringComparison.Ordinal))
                {
                    // In a driver folder path the id is the recording server's GUID, not a
                    // driver's.
                    string recordingServerId = path.Id;
                    var hardwareDrivers = HardwareDriver.QueryActiveHardwareDrivers(requestContext, recordingServerId);
                    var result = new List<ConfigurationItem>();
                    foreach (var hardwareDriver in hardwareDrivers)
                    {
                        // Every driver gets the same parent path, the HardwareDriverFolder of this
                        // recording server.
                        var childPathBuilder = new ConfigurationItemPathBuilder("HardwareDriverFolder", recordingServerId, "RecordingServer");
                        var childPath = childPathBuilder.CreatePath();
                        result.Add(ConvertToConfigurationItem(childPath.Text, hardwareDriver));

                    }

                    return result.ToArray();
                }
            }
            else
            {
                if (string.Equals(path.ItemType, "HardwareDriver", StringComparison.Ordinal))
                {
                    return new ConfigurationItem[0];
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the driver folder can be read. A single driver item is reachable only as a child of
        /// its folder, and asking for it directly throws NotSupportedException.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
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

            if (path.IsFolder)
            {
                if (string.Equals(path.ParentItemType, "RecordingServer", StringComparison.Ordinal))
                {
                    string recordingServerId = path.Id;
                    // No stored folder is looked up, so the only existence check is on the owning
                    // recording server. An unknown server id yields path-not-found.
                    if (!RecordingServer.RecordingServerExists(requestContext, recordingServerId))
                    {
                        throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                    }
                    // The folder item is built below the RecordingServer item with the same id.
                    ConfigurationItemPath parentPath = ConfigurationItemPath.CreateItemPath("RecordingServer", path.Id);
                    return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, parentPath);
                }
            }
            else
            {
                if (string.Equals(path.ItemType, "HardwareDriver", StringComparison.Ordinal))
                {
                    //Cannot get item.
                    throw new NotSupportedException();
                }
            }

            throw new NotSupportedException();
        }

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            throw new NotSupportedException();
        }

        #region private

        /// <summary>
        /// Stricter than the event check: it also fixes the item type for each path shape. It tests
        /// wrong parent, type mismatch and bad id in that order, each with its own message.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "RecordingServer", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. " + path.Text);
                }
                if (!string.Equals(path.ItemType, "HardwareDriverFolder", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Parent type and item type mismatch. " + path.Text);
                }
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Id format invalid. " + path.Text);
                }
            }
            else
            {
                if (!string.Equals(path.ItemType, "HardwareDriver", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Unsupported item type. " + path.Text);
                }

                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Id format invalid. " + path.Text);
                }
            }
        }

        /// <summary>
        /// Builds a leaf item for one driver. Its path uses the driver's own id, its children are
        /// empty and marked filled, and every property is one of the read-only definitions below.
        /// </summary>
        private static ConfigurationItem ConvertToConfigurationItem(string parentPath, HardwareDriver hardwareDriver)
        {
            var pathBuilder = new ConfigurationItemPathBuilder("HardwareDriver", hardwareDriver.Id);
            ConfigurationItemPath resultPath = pathBuilder.CreatePath();

            ConfigurationItem result = new ConfigurationItem
            {
                ItemType = "HardwareDriver",
                UIHint = "DirectionHorizontal",
                ItemCategory = ItemCategories.Item,
                DisplayName = hardwareDriver.Name,
                ParentPath = parentPath,
                Path = resultPath.Text,
                Children = new ConfigurationItem[0],
                ChildrenFilled = true
            };

            var properties = new List<Property>();
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(hardwareDriver.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(hardwareDriver.Name));
            properties.Add(HardwareDriverPropertyDefinition.GroupNameProperty(hardwareDriver.GroupName));
            properties.Add(HardwareDriverPropertyDefinition.DriverNumberProperty(hardwareDriver.Number));
            properties.Add(HardwareDriverPropertyDefinition.UseCountProperty(hardwareDriver.UseCount));
            properties.Add(HardwareDriverPropertyDefinition.DriverVersionProperty(hardwareDriver.DriverVersion));
            properties.Add(HardwareDriverPropertyDefinition.DriverRevisionProperty(hardwareDriver.DriverRevision));
            properties.Add(HardwareDriverPropertyDefinition.DriverTypeProperty(hardwareDriver.DriverType));
            result.Properties = properties.ToArray();
            var children = new List<ConfigurationItem>();
            result.Children = children.ToArray();
            return result;
        }
        #endregion
    }

    /// <summary>
    /// Property factories for driver items. Each marks its property as not settable and not
    /// server-validated, takes its label from resources, and uses the resource name as the
    /// translation id.
    /// </summary>
    internal static class HardwareDriverPropertyDefinition
    {
        public static Property DriverNumberProperty(int driverNumber)
        {
            return new Property("Number", driverNumber.GetValue())
            {
                ValueType = "Int",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyHardwareDriverNumber,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareDriverNumber"
            };
        }

        public static Property GroupNameProperty(string groupName)
        {
            return new Property("GroupName", groupName)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyHardwareDriverGroupName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareDriverGroupName"
            };
        }

        public static Property UseCountProperty(int useCount)
        {
            return new Property("UseCount", useCount.GetValue())
            {
                ValueType = "Int",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyHardwareDriverUseCount,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareDriverUseCount"
            };
        }

        public static Property DriverVersionProperty(string version)
        {
            return new Property("DriverVersion", version)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyHardwareDriverDriverVersion,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareDriverDriverVersion"
            };
        }

        public static Property DriverRevisionProperty(string revision)
        {
            return new Property("DriverRevision", revision)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyHardwareDriverDriverRevision,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareDriverDriverRevision"
            };
        }

        /// <summary>
        /// The value is the enum member's name, and ValueTypeInfos lists the members of DriverType,
        /// so the value is shown as one of a fixed set.
        /// </summary>
        public static Property DriverTypeProperty(DriverType driverType)
        {
            return new Property("DriverType", driverType.ToString())
            {
                ValueType = "Enum",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyHardwareDriverDriverType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareDriverDriverType",
                ValueTypeInfos = typeof(DriverType).GetPropertyValueInfoItems()
            };
        }
    }
    //End of hardware driver API
}
