/*
 * Turns the outcome of finished hardware tasks into Configuration API properties and child items.
 * Each public builder first checks that the task's async status reports success. It then parses
 * the result XML held in AsyncStatus.LastException with the matching task-result type and maps its
 * fields onto read-only Property objects made by the private factory methods. On any other status
 * it returns an empty array. Move results become one warning property per task warning, with text
 * looked up from resources, and update and replace results can also be expanded into
 * ConfigurationItem trees.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Holds no state: every member is static and builds new objects on each call, so calls can
    /// happen in any order and the update result XML is parsed again by each method that needs it.
    /// </summary>
    internal static class HardwareTaskResultDefinition
    {
        /// <summary>
        /// The public constants are the property keys that callers see in result property lists;
        /// SessionDataId is also used as the key by the public SessionDataIdProperty factory.
        /// </summary>
        public const string RecordingServerId = "RecordingServerId";
        public const string HardwareName = "HardwareName";
        public const string HardwareId = "HardwareId";
        public const string HardwareChanged = "HardwareChanged";
        public const string NewFirmwareVersion = "NewFirmwareVersion";
        public const string SessionDataId = "SessionDataId";
        /// <summary>
        /// The two private keys below are used only inside this class, on the nodes of the
        /// replace-hardware tree.
        /// </summary>
        private const string SettingsChanged = "SettingsChanged";
        private const string ItemType = "ItemType";

        /// <summary>
        /// Yields at most one property, the path of the new hardware item, built by
        /// TaskConfigurationApi.GetPath from a "Hardware" item path. The request context parameter
        /// is not read here.
        /// </summary>
        public static Property[] CreateAddHardwareResultProperties(IGeminiRequestContext requestContext, Task task)
        {
            var resultProperties = new List<Property>();

            // The success check must come before FromXml, because LastException is parsed as a
            // result document only in the Succeeded case.
            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                var addHardwareResult = AddHardwareTaskResult.FromXml(task.AsyncStatus.LastException);
                var itemPath = ConfigurationItemPath.CreateItemPath("Hardware", addHardwareResult.HardwareId.ToString());
                resultProperties.Add(TaskConfigurationApi.GetPath(itemPath));
            }

            return resultProperties.ToArray();
        }

        /// <summary>
        /// A successful delete yields two properties: the owning recording server as a path string
        /// and the name of the removed hardware. A failed or unfinished task yields an empty array.
        /// </summary>
        public static Property[] CreateDeleteHardwareResultProperties(Task task)
        {
            var resultProperties = new List<Property>();

            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                var deleteHardwareResult = DeleteHardwareTaskResult.FromXml(task.AsyncStatus.LastException);
                // The hardware itself no longer exists, so the reference points to its recording
                // server rather than to a hardware item.
                var itemPath = ConfigurationItemPath.CreateItemPath("RecordingServer", deleteHardwareResult.RecordingServerId.ToString());
                resultProperties.Add(PropertyRecordingServerId(itemPath.Text));
                resultProperties.Add(PropertyHardwareName(deleteHardwareResult.HardwareName));
            }

            return resultProperties.ToArray();
        }

        /// <summary>
        /// Four properties on success, in this order: hardware path, hardware name, the
        /// events-changed flag and the session data id. The session data id is emitted as not
        /// settable, unlike other callers of SessionDataIdProperty that may pass true.
        /// </summary>
        public static Property[] CreateUpdateHardwareResultProperties(Task task)
        {
            var resultProperties = new List<Property>();

            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                var updateHardwareTaskResult = UpdateHardwareTaskResult.FromXml(task.AsyncStatus.LastException);
                var itemPath = ConfigurationItemPath.CreateItemPath("Hardware", updateHardwareTaskResult.HardwareId.ToString());
                resultProperties.Add(PropertyHardwareId(itemPath.Text));
                resultProperties.Add(PropertyHardwareName(updateHardwareTaskResult.HardwareName));
                resultProperties.Add(PropertyHardwareEventsChanged(updateHardwareTaskResult.HardwareEventsChanged));
                resultProperties.Add(SessionDataIdProperty(updateHardwareTaskResult.SessionDataId, false));
            }

            return resultProperties.ToArray();
        }

        /// <summary>
        /// Only the replaced hardware's path and name are given as flat properties; the added,
        /// deleted and mapped devices are exposed by CreateReplaceHardwareResultChildItems instead.
        /// </summary>
        public static Property[] CreateReplaceHardwareResultProperties(Task task)
        {
            var resultProperties = new List<Property>();

            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                var replaceHardwareTaskResult = ReplaceHardwareTaskResult.FromXml(task.AsyncStatus.LastException);
                // The id comes from the nested Hardware object of the result rather than from a
                // top-level field as in the other result types.
                var itemPath = ConfigurationItemPath.CreateItemPath("Hardware", replaceHardwareTaskResult.Hardware.Id.ToString());
                resultProperties.Add(PropertyHardwareId(itemPath.Text));
                resultProperties.Add(PropertyHardwareName(replaceHardwareTaskResult.Hardware.Name));
            }

            return resultProperties.ToArray();
        }

        /// <summary>
        /// A successful firmware upgrade gives the hardware path, its name and the new firmware
        /// version string as reported in the result XML.
        /// </summary>
        public static Property[] CreateFirmwareUpgradeResultProperties(Task task)
        {
            var resultProperties = new List<Property>();

            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                var firmwareUpgradeTaskResult = FirmwareUpgradeTaskResult.FromXml(task.AsyncStatus.LastException);
                var itemPath = ConfigurationItemPath.CreateItemPath("Hardware", firmwareUpgradeTaskResult.HardwareId.ToString());
                resultProperties.Add(PropertyHardwareId(itemPath.Text));
                resultProperties.Add(PropertyHardwareName(firmwareUpgradeTaskResult.HardwareName));
                resultProperties.Add(PropertyNewFirmwareVersion(firmwareUpgradeTaskResult.NewFirmwareVersion));
            }

            return resultProperties.ToArray();
        }

        /// <summary>
        /// Receives the already formatted item path text, not a raw GUID. ItemReference is true so
        /// the value is treated as a reference to another configuration item.
        /// </summary>
        private static Property PropertyRecordingServerId(string recorderId)
        {
            return new Property(RecordingServerId, recorderId)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyRecordingServerId,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = "PropertyRecordingServerId",
                ToolTipTranslationId = "PropertyRecordingServerIdToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 1,
            };
        }

        /// <summary>
        /// Plain read-only string with no item reference; the name is passed through unchanged, so
        /// a null name from the result gives a property with a null value.
        /// </summary>
        private static Property PropertyHardwareName(string hardwareName)
        {
            return new Property(HardwareName, hardwareName)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyHardwareName,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareName",
                ToolTipTranslationId = "PropertyHardwareNameToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 1,
            };
        }


        /// <summary>
        /// Despite the key name, the value is a full item path (ValueType "Path"), not a bare id,
        /// and ItemReference marks it as a link to the hardware item.
        /// </summary>
        private static Property PropertyHardwareId(string hardwarePath)
        {
            return new Property(HardwareId, hardwarePath)
            {
                ValueType = "Path",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyUpdateHardwareHardwareId,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = "PropertyUpdateHardwareHardwareId",
                ToolTipTranslationId = "PropertyHardwareIdToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 1,
            };
        }

        /// <summary>
        /// The key is "HardwareChanged" although the value reports whether hardware events changed.
        /// The bool is written with the invariant culture, so true becomes "True" and false becomes
        /// "False" whatever the server locale.
        /// </summary>
        private static Property PropertyHardwareEventsChanged(bool hardwareChanged)
        {
            return new Property(HardwareChanged, hardwareChanged.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Tick",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyUpdateHardwareEventsChanged,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyUpdateHardwareEventsChanged",
                ToolTipTranslationId = "PropertyHardwareEventsChangedToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 1,
            };
        }

        /// <summary>
        /// Public so other builders can reuse it; isSettable decides whether a client may write the
        /// value back. The number is formatted invariantly, so 12345 becomes "12345" with no group
        /// separators. Unlike the other factories, it sets Summary importance and leaves SortKey at
        /// its default.
        /// </summary>
        public static Property SessionDataIdProperty(long sessionDataId, bool isSettable)
        {
            return new Property(SessionDataId, sessionDataId.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Int",
                IsSettable = isSettable,
                UIImportance = UIImportance.Summary,
                DisplayName = Properties.ConfigurationApiResources.PropertyUpdateHardwareSessionDataId,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyUpdateHardwareSessionDataId",
                ToolTipTranslationId = "PropertyUpdateHardwareSessionDataIdToolTip"
            };
        }

        /// <summary>
        /// Produces nothing but warnings: a successful move with no warnings returns an empty
        /// array, the same as a failed task.
        /// </summary>
        public static Property[] CreateMoveHardwareResultProperties(Task task)
        {
            var responseProperties = new List<Property>();

            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                var moveHardwareTaskResult = MoveHardwareTaskResult.FromXml(task.AsyncStatus.LastException);
                foreach (TaskWarning warning in moveHardwareTaskResult.Warnings)
                {
                    // Each warning code forms its own property name, e.g. code 3 gives
                    // "TaskWarning3". Two warnings with the same code therefore produce two
                    // properties sharing one name, in the order the result lists them.
                    string warningPropertyId = "TaskWarning" + warning.Code.ToString(CultureInfo.InvariantCulture);
                    responseProperties.Add(CreateMoveHardwareWarningProperty(warningPropertyId, LookupWarning(warning)));
                }
            }

            return responseProperties.ToArray();
        }

        /// <summary>
        /// Prefers a resource template keyed by the warning code, e.g. "PropertyHardwareWarning3",
        /// and falls back to the message carried in the warning itself. Both paths fill the same
        /// Arguments into the text.
        /// </summary>
        private static string LookupWarning(TaskWarning warning)
        {
            try
            {
                // The invariant culture is requested, so the neutral resource text is used rather
                // than a text localized for the caller.
                string warningTemplate = Properties.ConfigurationApiResources.ResourceManager.GetString("PropertyHardwareWarning" + warning.Code.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                if (warningTemplate != null)
                {
                    // Only the two resource exceptions below are caught, so an exception thrown by
                    // string.Format here reaches the caller.
                    return string.Format(CultureInfo.InvariantCulture, warningTemplate, warning.Arguments);
                }
            }
            catch (System.Resources.MissingManifestResourceException)
            {
            }
            catch (System.Resources.MissingSatelliteAssemblyException)
            {
            }
            // Reached when resource loading threw one of the two caught exceptions, or when a
            // missing resource key made GetString return null.
            return string.Format(CultureInfo.InvariantCulture, warning.Message, warning.Arguments);
        }

        /// <summary>
        /// All warning properties share one display name and translation id; only the property name
        /// and the formatted text tell them apart.
        /// </summary>
        private static Property CreateMoveHardwareWarningProperty(string propertyName, string warningString)
        {
            return new Property(propertyName, warningString)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyHardwareWarning,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyHardwareWarning",
                ToolTipTranslationId = "PropertyHardwareWarningToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 1,
            };
        }

        /// <summary>
        /// Returns one "invokeResult" child per device detail in the update result. Each child
        /// carries the device path, item type, name and change, and sits under the given parent
        /// path.
        /// </summary>
        public static ConfigurationItem[] CreateUpdateHardwareResultChildItems(Task task, string parentPath, ConfigurationItemPath path)
        {
            var childItems = new List<ConfigurationItem>();
            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                var updateHardwareTaskResult = UpdateHardwareTaskResult.FromXml(task.AsyncStatus.LastException);
                foreach (var updateHardwareTaskDetailResult in updateHardwareTaskResult.TaskDetails)
                {
                    var properties = new List<Property>();
                    // The device type reported by the task is mapped to a configuration item type,
                    // which is then used both to build the device path and as the type property.
                    var itemType = DeviceTypeRelation.TryGetItemType(updateHardwareTaskDetailResult.DeviceType);
                    ConfigurationItemPath itemPath = ConfigurationItemPath.CreateItemPath(itemType, updateHardwareTaskDetailResult.DeviceId.ToString());
                    properties.Add(HardwarePropertyDefinition.DevicePathProperty(itemPath));
                    properties.Add(HardwarePropertyDefinition.DeviceTypeProperty(itemType));
                    properties.Add(HardwarePropertyDefinition.DeviceNameProperty(updateHardwareTaskDetailResult.DeviceName));
                    properties.Add(HardwarePropertyDefinition.ChangeProperty(updateHardwareTaskDetailResult.Change));

                    // The empty string array is passed for the child's own child list, so each
                    // detail item is a leaf.
                    var childItem = TaskConfigurationApi.ConstructTaskResult(properties, parentPath, path,  new string[0], "invokeResult");
                    childItems.Add(childItem);
                }
            }

            return childItems.ToArray();
        }

        /// <summary>
        /// On success returns exactly four items in a fixed order: the hardware node, an
        /// added-devices folder, a deleted-devices folder and a mapped-devices folder. Every node
        /// in the tree, however deep, uses the task path as both its Path and ParentPath, so the
        /// tree shape lives only in the Children arrays.
        /// </summary>
        public static ConfigurationItem[] CreateReplaceHardwareResultChildItems(Task task, ConfigurationItemPath path)
        {
            var childItems = new List<ConfigurationItem>();
            // Copied into a local so the local functions below can capture it.
            var taskPath = path;
            if (task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded)
            {
                var replaceHardwareTaskResult = ReplaceHardwareTaskResult.FromXml(task.AsyncStatus.LastException);

                // The hardware node carries its item type, id and a settings-changed flag as
                // properties and has no children of its own.
                ConfigurationItem hardwareItem = new ConfigurationItem()
                {
                    ItemCategory = ItemCategories.ChildItem,
                    ItemType = "Hardware",
                    Path = taskPath.Text,
                    ParentPath = taskPath.Text,
                    DisplayName = replaceHardwareTaskResult.Hardware.Name,
                    UIHint = "DirectionHorizontal",
                    Properties = new[]
                    {
                        Property("Hardware"),
                        GeneralPropertyDefinitions.GetIdPropertyGuid(replaceHardwareTaskResult.Hardware.Id),
                        GetBooleanProperty(SettingsChanged, replaceHardwareTaskResult.Hardware.SettingsChanged)
                    },
                    ChildrenFilled = true
                };

                childItems.Add(hardwareItem);
                childItems.Add(AddedDevices(replaceHardwareTaskResult.AddedDevices, true));
                // The same folder builder serves both lists; false only switches the display name
                // to "Deleted devices".
                childItems.Add(AddedDevices(replaceHardwareTaskResult.DeletedDevices, false));
                childItems.Add(MappedDevices(replaceHardwareTaskResult.MappedDevices));
            }
            return childItems.ToArray();

            // Builds one folder with a leaf per device. The device sequence is enumerated here, so
            // a null list would fail at Select.
            ConfigurationItem AddedDevices(IEnumerable<ReplaceHardwareTaskDevice> devices, bool added)
            {
                return new ConfigurationItem()
                {
                    ItemCategory = ItemCategories.ChildItem,
                    ItemType = "InfoItemFolder",
                    Path = taskPath.Text,
                    ParentPath = taskPath.Text,
                    DisplayName = added ? "Added devices" : "Deleted devices",
                    UIHint = "DirectionHorizontal",
                    Properties = Array.Empty<Property>(),
                    Children = devices.Select(d => DeviceNode(d)).ToArray(),
                    ChildrenFilled = true,
                };
            }

            // Looks up the relation whose device type name matches the reported string exactly and
            // case-sensitively. First throws InvalidOperationException when no relation matches,
            // which aborts the whole tree.
            ConfigurationItem DeviceNode(ReplaceHardwareTaskDevice device)
            {
                var type = DeviceTypeRelation.Relations.First(r => r.DeviceType.ToString().Equals(device.DeviceType, StringComparison.Ordinal));

                return new ConfigurationItem()
                {
                    ItemCategory = ItemCategories.ChildItem,
                    ItemType = "InfoItem",
                    Path = taskPath.Text,
                    ParentPath = taskPath.Text,
                    DisplayName = device.Name,
                    UIHint = "DirectionHorizontal",
                    Properties = new[]
                    {
                        Property(type.ItemType),
                        GeneralPropertyDefinitions.GetIdPropertyGuid(device.Id)
                    },
                    ChildrenFilled = true
                };
            }

            // Mirrors AddedDevices, but each child is built by MappedDeviceNode and can carry
            // further sub-folders.
            ConfigurationItem MappedDevices(IEnumerable<ReplaceHardwareTaskDevice> mappedDevices)
            {
                return new ConfigurationItem()
                {
                    ItemCategory = ItemCategories.ChildItem,
                    ItemType = "InfoItemFolder",
                    Path = taskPath.Text,
                    ParentPath = taskPath.Text,
                    DisplayName = "Mapped devices",
                    UIHint = "DirectionHorizontal",
                    Properties = Array.Empty<Property>(),
                    Children = mappedDevices.Select(d => MappedDeviceNode(d)).ToArray(),
                    ChildrenFilled = true,
                };
            }

            // A mapped device node adds a settings-changed flag to its type and id, and nests
            // folders for items the mapping removed from the device.
            ConfigurationItem MappedDeviceNode(ReplaceHardwareTaskDevice mappedDevice)
            {
                var type = DeviceTypeRelation.Relations.First(r => r.DeviceType.ToString().Equals(mappedDevice.DeviceType, StringComparison.Ordinal));

                return new ConfigurationItem()
                {
                    ItemCategory = ItemCategories.ChildItem,
                    ItemType = "InfoItem",
                    Path = taskPath.Text,
                    ParentPath = taskPath.Text,
                    DisplayName = mappedDevice.Name,
                    UIHint = "DirectionHorizontal",
                    Properties = new[]
                    {
                        Property(type.ItemType),
                        GeneralPropertyDefinitions.GetIdPropertyGuid(mappedDevice.Id),
                        GetBooleanProperty(SettingsChanged, mappedDevice.SettingsChanged)
                    },
                    Children = MappedDeviceChildNodes(),
                    ChildrenFilled = true
                };

                // Event, stream and preset leaves differ only in their item type label; all three
                // go through NodeWithTypeAndNameAndId.
                ConfigurationItem DeletedEventsNode(ReplaceHardwareTaskEvent e)
                {
                    return NodeWithTypeAndNameAndId(e.Id, e.Name, e.Name, "HardwareDeviceEvent");
                }

                ConfigurationItem DeletedStreamNode(ReplaceHardwareTaskStream s)
                {
                    // Streams are identified by their ReferenceId rather than an Id field.
                    return NodeWithTypeAndNameAndId(s.ReferenceId, s.Name, s.Name, "Stream");
                }

                ConfigurationItem DeletedPresetNode(ReplaceHardwareTaskPtzPreset p)
                {
                    return NodeWithTypeAndNameAndId(p.Id, p.Name, p.Name, "PtzPreset");
                }

                // The node's display name is taken from the name argument, and the item type
                // argument becomes its ItemType property while the node itself is always an
                // "InfoItem".
                ConfigurationItem NodeWithTypeAndNameAndId(Guid id, string name, string displayName, string itemType)
                {
                    return new ConfigurationItem()
                    {
                        ItemCategory = ItemCategories.ChildItem,
                        ItemType = "InfoItem",
                        Path = taskPath.Text,
                        ParentPath = taskPath.Text,
                        DisplayName = name,
                        UIHint = "DirectionHorizontal",
                        Properties = new[]
                        {
                            Property(itemType),
                            GeneralPropertyDefinitions.GetIdPropertyGuid(id)
                        },
                        ChildrenFilled = true
                    };
                }

                // Collects the four optional folders in a fixed order: events, streams, PTZ
                // presets, patrolling profiles. Each builder returns null when its source list is
                // null, and that folder is then left out.
                ConfigurationItem[] MappedDeviceChildNodes()
                {
                    List<ConfigurationItem> l = new List<ConfigurationItem>();
                    {
                        var node = DeletedEvents();
                        if (node != null)
                        {
                            l.Add(node);
                        }
                    }

                    {
                        var node = DeletedStreams();
                        if (node != null)
                        {
                            l.Add(node);
                        }
                    }

                    {
                        var node = DeletedPresets();
                        if (node != null)
                        {
                            l.Add(node);
                        }
                    }

                    {
                        var node = DeletedPatrollingProfiles();
                        if (node != null)
                        {
                            l.Add(node);
                        }
                    }

                    return l.ToArray();
                }

                // A null list means the folder is omitted; an empty but non-null list still yields
                // a folder with no children.
                ConfigurationItem DeletedEvents()
                {
                    if (mappedDevice.DeletedEvents == null)
                    {
                        return null;
                    }
                    return new ConfigurationItem()
                    {
                        ItemCategory = ItemCategories.ChildItem,
                        ItemType = "InfoItemFolder",
                        Path = taskPath.Text,
                        ParentPath = taskPath.Text,
                        DisplayName = "Deleted events",
                        UIHint = "DirectionHorizontal",
                        Properties = Array.Empty<Property>(),
                        Children = mappedDevice.DeletedEvents.Select(DeletedEventsNode).ToArray(),
                        ChildrenFilled = true,
                    };
                }

                // Same null and empty rule as DeletedEvents, for the streams removed from the
                // mapped device.
                ConfigurationItem DeletedStreams()
                {
                    if (mappedDevice.DeletedStreams == null)
                    {
                        return null;
                    }
                    return new ConfigurationItem()
                    {
                        ItemCategory = ItemCategories.ChildItem,
                        ItemType = "InfoItemFolder",
                        Path = taskPath.Text,
                        ParentPath = taskPath.Text,
                        DisplayName = "Deleted streams",
                        UIHint = "DirectionHorizontal",
                        Properties = Array.Empty<Property>(),
                        Children = mappedDevice.DeletedStreams.Select(DeletedStreamNode).ToArray(),
                        ChildrenFilled = true,
                    };
                }

                // Same null and empty rule as DeletedEvents, for the PTZ presets removed from the
                // mapped device.
                ConfigurationItem DeletedPresets()
                {
                    if (mappedDevice.DeletedPtzPresets == null)
                    {
                        return null;
                    }
                    return new ConfigurationItem()
                    {
                        ItemCategory = ItemCategories.ChildItem,
                        ItemType = "InfoItemFolder",
                        Path = taskPath.Text,
                        ParentPath = taskPath.Text,
                        DisplayName ="Deleted ptz presets",
                        UIHint = "DirectionHorizontal",
                        Properties = Array.Empty<Property>(),
                        Children = mappedDevice.DeletedPtzPresets.Select(DeletedPresetNode).ToArray(),
                        ChildrenFilled = true,
                    };
                }

                // Same null and empty rule as the other deleted-item folders; the children come
                // from a separate loop because profile nodes carry no id.
                ConfigurationItem DeletedPatrollingProfiles()
                {
                    if (mappedDevice.DeletedPatrollingProfiles == null)
                    {
                        return null;
                    }
                    return new ConfigurationItem()
                    {
                        ItemCategory = ItemCategories.ChildItem,
                        ItemType = "InfoItemFolder",
                        DisplayName = "Deleted patrolling profiles",
                        Path = taskPath.Text,
                        ParentPath = taskPath.Text,
                        UIHint = "DirectionHorizontal",
                        Properties = Array.Empty<Property>(),
                        Children = DeletedPatrollingProfilesNodes(),
                        ChildrenFilled = true,
                    };
                }

                // Only called after DeletedPatrollingProfiles has checked the list for null, so
                // the foreach can enumerate it directly.
                ConfigurationItem[] DeletedPatrollingProfilesNodes()
                {
                    var l = new List<ConfigurationItem>();

                    foreach (var profile in mappedDevice.DeletedPatrollingProfiles)
                    {
                        // Each profile leaf has only an ItemType property set to
                        // "PatrollingProfile" and is shown by name.
                        var node = new ConfigurationItem()
                        {
                            ItemCategory = ItemCategories.ChildItem,
                            ItemType = "InfoItem",
                            Path = taskPath.Text,
                            DisplayName = profile.Name,
                            ParentPath = taskPath.Text,
                            UIHint = "DirectionHorizontal",
                            Properties = new[]
                            {
                                Property("PatrollingProfile")
                            },
                            ChildrenFilled = true,
                        };
                        l.Add(node);
                    }

                    return l.ToArray();
                }
            }
        }

        /// <summary>
        /// Used for the untranslated settings-changed flags in the replace tree: the display name
        /// is the raw key, and the value text and allowed values both come from
        /// PropertyTypesHelper.
        /// </summary>
        private static Property GetBooleanProperty(string name, bool value)
        {
            return new Property(name, PropertyTypesHelper.GetValue(value))
            {
                ValueType = "Tick",
                IsSettable = false,
                DisplayName = name,
                ItemReference = false,
                ServerValidation = false,
                ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos(),
            };
        }

        /// <summary>
        /// Carries the firmware version text as it appears in the upgrade result.
        /// </summary>
        private static Property PropertyNewFirmwareVersion(string newFirmwareVersion)
        {
            return new Property(NewFirmwareVersion, newFirmwareVersion)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = Properties.ConfigurationApiResources.PropertyNewFirmwareVersion,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyNewFirmwareVersion",
                ToolTipTranslationId = "PropertyNewFirmwareVersionToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 1,
            };
        }

        /// <summary>
        /// Tags a node with its item type under the private "ItemType" key; the replace tree relies
        /// on it for every hardware, device and deleted-item node.
        /// </summary>
        internal static Property Property(string itemType)
        {
            return new Property(ItemType, itemType);
        }
    }
}
