namespace VideoOS.Management.Server.ConfigurationApi
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;

    using VideoOS.ConfigurationAPI;
    using VideoOS.Management.Common;
    using VideoOS.Management.Server.BusinessObjects.EventTypes;
    using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
    using VideoOS.Rules.Interfaces;

    /// <summary>
    /// Constructs the Event Type folder maps and handles requests for events.
    /// </summary>
    [EntityName("ConfigAPIEventTypeGroupFolder")]
    [EntityName("ConfigAPIEventTypeGroup")]
    [EntityName("ConfigAPIEventTypeFolder")]
    [EntityName("ConfigAPIEventType")]
    internal class EventTypeConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// The analytics.
        /// </summary>
        private static readonly Guid AnalyticsPluginId = new Guid("9F6E7E9D-3FD2-49B2-9CA0-F7E7F8F8C3A7");

        /// <summary>
        /// The device pre-defined.
        /// </summary>
        private static readonly Guid DevicePredefined = new Guid("1AE79228-AD07-4E56-BE43-5EBF9B7C54A5");

        /// <summary>
        /// The device configurable.
        /// </summary>
        private static readonly Guid DeviceConfigurable = new Guid("44D45C4D-5B57-4F21-8629-CD2F9D3CE5DE");

        /// <summary>
        /// The hardware configurable.
        /// </summary>
        private static readonly Guid HardwareConfigurable = new Guid("EC4C53B4-0441-4811-B283-644E3B21F05B");

        /// <summary>
        /// The hardware pre-defined.
        /// </summary>
        private static readonly Guid HardwarePredefined = new Guid("E1391B62-2BD2-48DF-86E8-0EAAB6E1798A");

        /// <summary>
        /// The external user defined.
        /// </summary>
        private static readonly Guid ExternalUserDefined = new Guid("0D95643A-7C6A-4A68-8239-F78B109B47C2");

        /// <summary>
        /// The external generic.
        /// </summary>
        private static readonly Guid ExternalGeneric = new Guid("FD95643A-7C6A-4A68-8239-F78B109B47CF");

        /// <summary>
        /// The external system.
        /// </summary>
        private static readonly Guid ExternalSystem = new Guid("10FFBC6A-DD7B-4F74-8A37-5A3B2872B5FC");

        /// <summary>
        /// The recording server Folder.
        /// </summary>
        private static readonly Guid RecordingServerEvents = new Guid("365E2FC3-D6C1-414A-A05B-E6BB3DC2D7CD");

        /// <summary>
        /// The Other (Defined in Software) Event Group.
        /// </summary>
        private static readonly Guid OtherEvents = new Guid("7086E26E-AB37-4CEF-AE91-5DE43DCF7CD9");

        /// <summary>
        /// The ms fail over events.
        /// </summary>
        private static readonly Guid MSFailoverEvents = new Guid("7286E26E-AB37-4CEF-AE91-5DE43DCF7CD9");

        /// <summary>
        /// The Access Control Events.
        /// </summary>
        private static readonly Guid AccessControlEvents = new Guid("7E4893E3-4590-4073-9AA3-3CA8E2129402");

        /// <summary>
        /// The access control categories.
        /// </summary>
        private static readonly Guid AccessControlCategories = new Guid("8D09E754-2BAD-46D2-9BF6-3B292A424B38");

        /// <summary>
        /// The disk.
        /// </summary>
        private static readonly Guid SystemMonitorDisk = new Guid("3F28F187-F1C4-414B-9CA1-C90F59EFB2F5");

        /// <summary>
        /// The camera.
        /// </summary>
        private static readonly Guid SystemMonitorCamera = new Guid("60C7D021-4096-429B-B281-CE9A4FF05040");

        /// <summary>
        /// The storage.
        /// </summary>
        private static readonly Guid SystemMonitorStorage = new Guid("11323282-85D7-43B2-97B0-841A171AEBDE");

        /// <summary>
        /// The server.
        /// </summary>
        private static readonly Guid SystemMonitorServer = new Guid("98927BBC-E8F7-4041-8727-37EF2D6D1D41");

        /// <summary>
        /// The system events.
        /// </summary>
        private static readonly Guid SystemEvents = new Guid("518963C3-A795-4E07-9DCC-271612D0AC67");

        /// <summary>
        /// The lpr plugin.
        /// </summary>
        private static readonly Guid LprPluginId = new Guid("6f714690-e09f-4d6a-a0ca-9f913ca125e8");

        /// <summary>
        /// The lpr server event group.
        /// </summary>
        private static readonly Guid LprServerEventGroupId = new Guid("6530afe1-bd9d-447c-a796-380cbad2d11c");

        /// <summary>
        /// The event type groups.
        /// </summary>
        private static Dictionary<Guid, EventTypeGroupResources> eventTypeGroups = new Dictionary<Guid, EventTypeGroupResources>
             {
                  {
                       DevicePredefined,
                       new EventTypeGroupResources("EventTypeDevicePredefined", GeneratorType.Device, string.Empty)
                  },
                  {
                       DeviceConfigurable,
                       new EventTypeGroupResources("EventTypeDeviceConfigurable", GeneratorType.DriverDevice, string.Empty)
                  },
                  {
                       HardwareConfigurable,
                       new EventTypeGroupResources("EventTypeHardwareConfigurable", GeneratorType.DriverHardware, string.Empty)
                  },
                  {
                       HardwarePredefined,
                       new EventTypeGroupResources("EventTypeHardwarePredefined", GeneratorType.Hardware, string.Empty)
                  },
                  {
                       ExternalUserDefined,
                       new EventTypeGroupResources("ItemTypeExternalUserDefinedEvent", GeneratorType.External, "UserDefined")
                  },
                  {
                       ExternalGeneric,
                       new EventTypeGroupResources("ItemTypeExternalGenericEventFolder", GeneratorType.External, "Generic")
                  },
                  {
                       ExternalSystem,
                       new EventTypeGroupResources("EventTypeExternalSystem", GeneratorType.External, "System")
                  },
                  {
                       AnalyticsPluginId,
                       new EventTypeGroupResources("ItemTypeAnalyticFolder", GeneratorType.DRARIVELDevice, AnalyticsPluginId.ToString())
                  },
                  {
                       RecordingServerEvents,
                       new EventTypeGroupResources("EventTypeRecordingServerEvents", GeneratorType.Recorder, string.Empty)
                  },
                  {
                       OtherEvents,
                       new EventTypeGroupResources("EventTypeOtherEvents", GeneratorType.Server, string.Empty)
                  },
                  {
                       MSFailoverEvents,
                       new EventTypeGroupResources("EventTypeMSFailoverEvents", GeneratorType.Server, "MSFailover")
                  },
                  {
                       AccessControlEvents,
                       new EventTypeGroupResources("EventTypeAccessControlEvents", GeneratorType.DRARIVEL, string.Empty)
                  },
                  {
                       AccessControlCategories,
                       new EventTypeGroupResources("EventTypeAccessControlCategories", GeneratorType.DRARIVEL, string.Empty)
                  },
                  {
                       SystemMonitorDisk,
                       new EventTypeGroupResources("EventTypeSystemMonitorDisk", GeneratorType.SystemDashboard, "Disk")
                  },
                  {
                       SystemMonitorCamera,
                       new EventTypeGroupResources("EventTypeSystemMonitorCamera", GeneratorType.SystemDashboard, "Device")
                  },
                  {
                       SystemMonitorStorage,
                       new EventTypeGroupResources("EventTypeSystemMonitorStorage", GeneratorType.SystemDashboard, "Storage")
                  },
                  {
                       SystemMonitorServer,
                       new EventTypeGroupResources("EventTypeSystemMonitorServer", GeneratorType.SystemDashboard, "Server")
                  },
                  {
                       SystemEvents,
                       new EventTypeGroupResources("EventTypeSystem", GeneratorType.System, string.Empty)
                  },
             };

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTypeConfigurationApi"/> class.
        /// </summary>
        public EventTypeConfigurationApi()
        {
        }

        /// <summary>
        /// SetItem throws exception - not implemented operation
        /// </summary>
        /// <param name="requestContext">The requestContext</param>
        /// <param name="item">The item</param>
        /// <param name="path">The path</param>
        /// <param name="parentPath">The parentPath</param>
        /// <returns>exception</returns>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Event types are read-only through this interface, so all writes are refused.
            throw new NotSupportedException();
        }

        /// <summary>
        /// ValidateItem throws exception - not implemented operation
        /// </summary>
        /// <param name="requestContext">The requestContext</param>
        /// <param name="item">The item</param>
        /// <param name="path">The path</param>
        /// <param name="parentPath">The parentPath</param>
        /// <returns>exception</returns>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Validation is refused as well, since no item can be set.
            throw new NotSupportedException();
        }

        /// <summary>
        /// InvokeMethod throws exception - not implemented operation
        /// </summary>
        /// <param name="requestContext">The requestContext</param>
        /// <param name="item">The item</param>
        /// <param name="path">The path</param>
        /// <param name="parentPath">The parentPath</param>
        /// <param name="methodId">The methodId</param>
        /// <returns>exception</returns>
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            // No methods are offered on event type items.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the all the configuration item for the path requested.
        /// </summary>
        /// <param name="requestContext">The request context of the client.</param>
        /// <param name="path">a folder path specifying a set of items.</param>
        /// <returns>Collection of configuration items.</returns>
        /// <exception cref="ArgumentNullException">Thrown when path or request context is null.</exception>
        /// <exception cref="PathInvalidException">Thrown when path is not valid.</exception>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            // A null path is rejected before any lookup is made.
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (path.IsFolder)
            {
                // DRARIVEL groups get the system-level group folder as their parent, not the requested
                // path.
                ConfigurationItemPath parentPath = ConfigurationItemPath.CreateFolderPath(
                    ConfigurationItemPath.CreateSystemPath(),
                    "EventTypeGroupFolder");

                List<ConfigurationItem> configurationList = new List<ConfigurationItem>();
                switch (path.ItemType)
                {
                    case "EventTypeGroupFolder":
                        foreach (KeyValuePair<Guid, EventTypeGroupResources> item in eventTypeGroups)
                        {
                            configurationList.Add(BuildGroup("EventTypeGroup", item.Key, item.Value.ResourceId, path));
                        }

                        // DRARIVEL groups are appended after the built-in groups. Each distinct
                        // GeneratorGroupId appears once, named by the first event type seen with
                        // it.
                        configurationList.AddRange(ConstructDRARIVELEventGroups(requestContext, parentPath));

                        break;

                    case "EventTypeFolder":
                        Guid groupId;

                        if (!Guid.TryParse(path.Id, out groupId))
                        {
                            // A folder id that is not a guid lists every event type of every
                            // generator type. Each item is placed under the parent computed by
                            // LookupParentId, so items may get different parent paths.
                            configurationList.AddRange(ConstructItems(requestContext, "EventType"));
                        }
                        else
                        {
                            // Analytics must be tested before the dictionary lookup. It is in
                            // eventTypeGroups as a Plugin group whose subtype is its own id, but
                            // its event types are fetched by generator id with an empty subtype.
                            if (groupId == AnalyticsPluginId)
                            {
                                configurationList.AddRange(
                                    ConstructItems(
                                        requestContext,
                                        "EventType",
                                        path,
                                        GeneratorType.DRARIVELDevice,
                                        string.Empty,
                                        path.Id.ToString()));
                            }
                            else if (eventTypeGroups.TryGetValue(groupId, out EventTypeGroupResources eventTypeGroupResource)
                                && eventTypeGroupResource.GeneratorType != GeneratorType.DRARIVEL)
                            {
                                configurationList.AddRange(
                                    ConstructItems(
                                        requestContext,
                                        "EventType",
                                        path,
                                        eventTypeGroupResource.GeneratorType,
                                        eventTypeGroupResource.GeneratorSubType));
                            }
                            else if (groupId == AccessControlEvents)
                            {
                                configurationList.AddRange(
                                    ConstructItems(
                                        requestContext,
                                        "EventType",
                                        path,
                                        GeneratorType.DRARIVEL,
                                        string.Empty,
                                        SourceGuid.AccessControl.ToString(),
                                        AlarmDefinitionConstants.AccessControlEventGroup));
                            }
                            else if (groupId == AccessControlCategories)
                            {
                                configurationList.AddRange(
                                    ConstructItems(
                                        requestContext,
                                        "EventType",
                                        path,
                                        GeneratorType.DRARIVEL,
                                        string.Empty,
                                        SourceGuid.AccessControl.ToString(),
                                        AlarmDefinitionConstants.AccessControlCategoryEventGroup));
                            }
                            else
                            {
                                // Map legacy LPR group ID to DRARIVEL group ID for backward compatibility
                                if (groupId == LprPluginId)
                                {
                                    groupId = LprServerEventGroupId;
                                    // Legacy LPR plugin id is rewritten to the LPR server event
                                    // group id, and the path is rebuilt with it. The returned
                                    // items then carry a parent path under the DRARIVEL group, the same
                                    // parent that GetItem and LookupParentId report for LPR
                                    // events.
                                    path = ConfigurationItemPath.CreateFolderPath("EventTypeGroup", groupId.ToString(), "EventTypeFolder");
                                }

                                // For DRARIVEL plugins (LPR, etc.), filter based on EventGroup in the EventDefinition
                                configurationList.AddRange(
                                     ConstructItems(
                                         requestContext,
                                         "EventType",
                                         path,
                                         new string[]
                                         {
                                               GeneratorType.DRARIVEL.ToString(), GeneratorType.DRARIVELDevice.ToString(),
                                         },
                                         string.Empty,
                                         string.Empty,
                                         groupId));
                            }
                        }

                        break;

                    default:
                        throw new PathInvalidException();
                }

                // An empty array is returned when the group has no matching event types.
                return configurationList.ToArray();
            }
            else
            {
                List<ConfigurationItem> configurationList = new List<ConfigurationItem>();

                {
                    // Any non-folder path must carry a guid id; otherwise it is rejected as
                    // invalid.
                    if (!Guid.TryParse(path.Id, out Guid groupId))
                    {
                        throw new PathInvalidException();
                    }

                    // Event types are leaves, so their children are always an empty array.
                    if (path.ItemType == "EventType")
                    {
                        return configurationList.ToArray();
                    }

                    bool addFolderItem = false;

                    if (eventTypeGroups.ContainsKey(groupId))
                    {
                        // The external and analytics groups return dedicated folder types rooted
                        // at the system path. Every other built-in group gets a generic
                        // EventTypeFolder under the requested path.
                        if (groupId == ExternalUserDefined)
                        {
                            configurationList.Add(
                                GroupConfigurationItemFactory.CreateFolderItem("UserDefinedEventFolder", ConfigurationItemPath.CreateSystemPath()));
                        }
                        else if (groupId == ExternalGeneric)
                        {
                            configurationList.Add(
                                GroupConfigurationItemFactory.CreateFolderItem("GenericEventFolder", ConfigurationItemPath.CreateSystemPath()));
                        }
                        else if (groupId == AnalyticsPluginId)
                        {
                            configurationList.Add(
                                GroupConfigurationItemFactory.CreateFolderItem("AnalyticsEventFolder", ConfigurationItemPath.CreateSystemPath()));
                        }
                        else
                        {
                            configurationList.Add(BuildFolder("EventTypeFolder", path));
                        }

                        addFolderItem = true;
                    }

                    // DRARIVEL groups are queried only when the guid is not a built-in group. This
                    // avoids a database round trip for known groups.
                    if (!addFolderItem)
                    {
                        var drarivelEventGroups = GetDRARIVELEventGroups(requestContext);

                        if (drarivelEventGroups.ContainsKey(groupId))
                        {
                            configurationList.Add(BuildFolder("EventTypeFolder", path));
                        }
                    }

                    // A guid that matches neither built-in nor DRARIVEL groups returns an empty array
                    // rather than throwing.
                    return configurationList.ToArray();
                }
            }
        }

        /// <summary>
        /// Get the configuration item specified by the path.
        /// </summary>
        /// <param name="requestContext">The request context of the client.</param>
        /// <param name="path">the path to the item.</param>
        /// <returns>The configuration item if the path is valid.</returns>
        /// <exception cref="ArgumentNullException">Thrown when path or request context is null.</exception>
        /// <exception cref="PathInvalidException">Thrown when path is not valid.</exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">Thrown if the path is not found.</exception>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // Both arguments are required before any path is built.
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ConfigurationItemPath parentPath = ConfigurationItemPath.CreateSystemPath();

            ConfigurationItemPath groupParentPath = ConfigurationItemPath.CreateFolderPath(parentPath, "EventTypeGroupFolder");

            if (path.IsFolder)
            {
                if (path.ItemType == "EventTypeGroupFolder")
                {
                    return BuildFolder(path.ItemType, parentPath);
                }
                else
                {
                    // A folder path without a guid id, such as the top group folder or an
                    // unfiltered EventTypeFolder, is answered with a folder under the system path.
                    if (!Guid.TryParse(path.Id, out var guid))
                    {
                        return BuildFolder(path.ItemType, parentPath);
                    }

                    // The folder's parent is the group item itself, built from the parent item
                    // type and the same id.
                    var navglideParentPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);

                    // Check to see if the Folder Request is actually a request for an DRARIVEL plugin
                    if (GetDRARIVELEventGroups(requestContext).ContainsKey(guid))
                    {
                        // It is a special DRARIVEL plugin folder, return them a proper pseudo folder item
                        var eventType = GetDRARIVELEventType(requestContext, guid);

                        // The group can be present while no event type is found by generator id.
                        // The group key is a GeneratorGroupId, but the lookup is by generator id.
                        // That case reports path not found with the path text.
                        if (eventType == null)
                        {
                            throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                        }

                        return CreateDRARIVELPluginFolder(eventType, navglideParentPath);
                    }
                    else if (eventTypeGroups.TryGetValue(guid, out EventTypeGroupResources resource))
                    {
                        return BuildFolder(path.ItemType, navglideParentPath);
                    }

                    // A guid that is neither a DRARIVEL nor a built-in group is not found.
                    throw new ConfigurationFaultException.PathNotFoundException();
                }
            }
            else
            {
                // re-direct easy request first.
                if (!Guid.TryParse(path.Id, out Guid guid))
                {
                    throw new PathInvalidException();
                }

                if (path.ItemType == "EventTypeGroup")
                {
                    // Built-in groups are returned under the system-level group folder with their
                    // resource id as name.
                    if (eventTypeGroups.ContainsKey(guid))
                    {
                        return BuildGroup("EventTypeGroup", guid, eventTypeGroups[guid].ResourceId, groupParentPath);
                    }
                    else
                    {
                        // Check to see if its a special DRARIVEL group
                        if (guid == LprPluginId)
                        {
                            guid = LprServerEventGroupId;
                        }

                        var drarivelEventGroups = GetDRARIVELEventGroups(requestContext);

                        if (drarivelEventGroups.ContainsKey(guid))
                        {
                            // DRARIVEL groups are named by the stored GeneratorGroupName.
                            return BuildGroup("EventTypeGroup", guid, drarivelEventGroups[guid], groupParentPath);
                        }
                    }
                }
                else
                {
                    // Any non-group item type is looked up as an event type by id.
                    EventTypeInfo info = EventType.GetEventType(requestContext, guid);

                    if (info == null)
                    {
                        throw new ConfigurationFaultException.PathNotFoundException();
                    }

                    ConfigurationItemPath builtInFolderPath = null;

                    EventDefinition definition = new EventDefinition(info.Definition);

                    // String and Long too large for SQL Lookup, need to Analyze Event to Find Parent, This shouldn't change most of the time so Hardcoded for now!
                    Guid parentId = LookupParentId(info, definition);

                    // An event type whose parent cannot be derived is not returned. Control falls
                    // through to PathInvalidException below.
                    if (parentId != Guid.Empty)
                    {
                        builtInFolderPath = ConfigurationItemPath.CreateFolderPath("EventTypeGroup", parentId.ToString(), "EventTypeFolder");
                        return ConstructConfigurationItem("EventType", builtInFolderPath, info);
                    }
                }
            }

            // Also reached when an EventTypeGroup guid is neither built-in nor DRARIVEL.
            throw new PathInvalidException(path.Text);
        }

        /// <summary>
        /// Derives the group folder an event type belongs to. It returns Guid.Empty when no rule
        /// matches, and callers then skip or reject the event type.
        /// </summary>
        private static Guid LookupParentId(EventTypeInfo eventTypeInfo, EventDefinition definition)
        {
            Guid parentId = Guid.Empty;

            // Matching is on the generator type name and exact subtype string, so OtherEvents and
            // MSFailoverEvents are told apart only by subtype. When several groups match, the
            // first one enumerated is used. Access control groups are excluded because their type
            // and subtype are identical.
            var eventType = eventTypeGroups.Where(g => g.Value.GeneratorType.ToString() == eventTypeInfo.GeneratorType &&
                g.Value.GeneratorType != GeneratorType.DRARIVEL && g.Value.GeneratorSubType == eventTypeInfo.GeneratorSubType);

            if (eventType.Any())
            {
                parentId = eventType.First().Key;
            }
            else if (eventTypeInfo.GeneratorType == GeneratorType.DRARIVEL.ToString())
            {
                // Check to see if its a known folder id, if so map it appropriately to the folder Id.
                var generatorGroupId = new Guid(definition.GeneratorGroupId);
                // new Guid throws on a null or malformed GeneratorGroupId. An access control event
                // type without a valid group id therefore fails the whole request.
                if (generatorGroupId == AlarmDefinitionConstants.AccessControlEventGroup)
                {
                    parentId = AccessControlEvents;
                }
                else if (generatorGroupId == AlarmDefinitionConstants.AccessControlCategoryEventGroup)
                {
                    parentId = AccessControlCategories;
                }
                else
                {
                    // Unknown access control groups map to their own group id, which
                    // GetDRARIVELEventGroups also exposes as a group.
                    parentId = generatorGroupId;
                }
            }
            else if (eventTypeInfo.GeneratorType == GeneratorType.DRARIVELDevice.ToString())
            {
                // Check to see if its LPR, if so use its generator group ID.
                if (new Guid(definition.GeneratorID) == LprPluginId)
                {
                    parentId = new Guid(definition.GeneratorGroupId);
                }
                else
                {
                    parentId = new Guid(definition.GeneratorID);
                }
            }
            else if (eventTypeInfo.GeneratorType == GeneratorType.Device.ToString())
            {
                // Device Predefined are special in that the XML does not specify they are device predefined,
                // but the ItemType has to be of that type for their action to be selectable.
                parentId = DevicePredefined;
            }

            return parentId;
        }

        /// <summary>
        /// The build group.
        /// </summary>
        /// <param name="itemType">
        /// The item type.
        /// </param>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="resourceId">
        /// The resource id.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        private static ConfigurationItem BuildGroup(string itemType, Guid id, string resourceId, ConfigurationItemPath parentPath)
        {
            return GroupConfigurationItemFactory.CreateGroupItem(itemType, id, resourceId, parentPath);
        }

        /// <summary>
        /// The build folder.
        /// </summary>
        /// <param name="itemType">
        /// The item type.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        private static ConfigurationItem BuildFolder(string itemType, ConfigurationItemPath parentPath)
        {
            return GroupConfigurationItemFactory.CreateFolderItem(itemType, parentPath);
        }

        /// <summary>
        /// The construct items.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="itemType">
        /// The item type.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <param name="generator">
        /// The generator type.
        /// </param>
        /// <param name="generatorSubType">
        /// The generator sub type.
        /// </param>
        /// <param name="idGenerator">
        /// The id generator.
        /// </param>
        /// <returns>
        /// The <see cref="List{ConfigurationItem}"/>.
        /// </returns>
        private static List<ConfigurationItem> ConstructItems(
            IGeminiRequestContext requestContext,
            string itemType,
            ConfigurationItemPath parentPath,
            GeneratorType generator,
            string generatorSubType,
            string idGenerator = null)
        {
            return ConstructItems(requestContext, itemType, parentPath, generator, generatorSubType, idGenerator, Guid.Empty);
        }

        /// <summary>
        /// The construct items.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="itemType">
        /// The item type.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <param name="generator">
        /// The generator type.
        /// </param>
        /// <param name="generatorSubType">
        /// The generator sub type.
        /// </param>
        /// <param name="idGenerator">
        /// The id generator.
        /// </param>
        /// <param name="eventGroup">
        /// The eventGroup to filter by.
        /// </param>
        /// <returns>
        /// The <see cref="List{ConfigurationItem}"/>.
        /// </returns>
        private static List<ConfigurationItem> ConstructItems(
            IGeminiRequestContext requestContext,
            string itemType,
            ConfigurationItemPath parentPath,
            GeneratorType generator,
            string generatorSubType,
            string idGenerator,
            Guid eventGroup)
        {
            string[] generatorList;

            // The device predefined group (generator Device) also pulls the recorder plugins' event
            // types, as the rules' event type provider lists them under DevicePredefined.
            if (generator == GeneratorType.Device)
            {
                generatorList = new string[]
                {
                    GeneratorType.Device.ToString(), GeneratorType.RecorderPlugin.ToString(),
                };
            }
            else
            {
                generatorList = new string[]
                {
                    generator.ToString(),
                };
            }

            return ConstructItems(requestContext, itemType, parentPath, generatorList, generatorSubType, idGenerator, eventGroup);
        }

        /// <summary>
        /// The construct items.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="itemType">
        /// The item type.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <param name="generatorList">
        /// The generator type.
        /// </param>
        /// <param name="generatorSubType">
        /// The generator sub type.
        /// </param>
        /// <param name="idGenerator">
        /// The id generator.
        /// </param>
        /// <param name="eventGroup">
        /// The eventGroup to filer by.
        /// </param>
        /// <returns>
        /// The <see cref="List{ConfigurationItem}"/>.
        /// </returns>
        private static List<ConfigurationItem> ConstructItems(
            IGeminiRequestContext requestContext,
            string itemType,
            ConfigurationItemPath parentPath,
            string[] generatorList,
            string generatorSubType,
            string idGenerator,
            Guid eventGroup)
        {
            List<ConfigurationItem> configurationList = new List<ConfigurationItem>();
            // idGenerator null means no generator id filter is applied.
            EventTypeInfo[] types = EventType.GetEventTypes(requestContext, generatorList, idGenerator).ToArray();

            foreach (EventTypeInfo eventType in types)
            {
                EventDefinition definition = new EventDefinition(eventType.Definition);

                // Subtype must match exactly. An empty string filter does not match a null
                // subtype, and vice versa.
                if (eventType.GeneratorSubType == generatorSubType)
                {
                    // Guid.Empty means no group filter. Otherwise new Guid throws on an invalid
                    // GeneratorGroupId, failing the whole listing.
                    if (eventGroup == Guid.Empty || eventGroup == new Guid(definition.GeneratorGroupId as string))
                    {
                        configurationList.Add(ConstructConfigurationItem(itemType, parentPath, eventType));
                    }
                }
            }

            return configurationList;
        }

        /// <summary>
        /// The construct items.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="itemType">
        /// The item type.
        /// </param>
        /// <returns>
        /// The <see cref="List{ConfigurationItem}"/>.
        /// </returns>
        private static List<ConfigurationItem> ConstructItems(IGeminiRequestContext requestContext, string itemType)
        {
            List<ConfigurationItem> configurationList = new List<ConfigurationItem>();

            List<string> configuredEventTypeList = new List<string>();
            // Every GeneratorType name is queried, so new enum members are included automatically.
            foreach (var item in Enum.GetValues(typeof(GeneratorType)))
            {
                configuredEventTypeList.Add(item.ToString());
            }

            EventTypeInfo[] types = EventType.GetEventTypes(requestContext, configuredEventTypeList.ToArray(), null).ToArray();

            foreach (EventTypeInfo eventType in types)
            {
                EventDefinition definition = new EventDefinition(eventType.Definition);

                Guid lookupID = LookupParentId(eventType, definition);

                // Event types with no derivable parent are left out of the unfiltered listing.
                if (lookupID != Guid.Empty)
                {
                    ConfigurationItemPath configurationItemPath = ConfigurationItemPath.CreateFolderPath("EventTypeGroup", lookupID.ToString(), "EventTypeFolder");

                    configurationList.Add(ConstructConfigurationItem(itemType, configurationItemPath, eventType));
                }
            }

            return configurationList;
        }

        /// <summary>
        /// Queries the Rules EventType.ItemType table for unique event groups used by non standard items (DRARIVEL Plugins) and returns a list of groups.
        /// </summary>
        /// <param name="requestContext">The RequestContext</param>
        /// <param name="parentPath">The EventTypeFolder path</param>
        /// <returns>A list</returns>
        private static List<ConfigurationItem> ConstructDRARIVELEventGroups(IGeminiRequestContext requestContext, ConfigurationItemPath parentPath)
        {
            Dictionary<Guid, ConfigurationItem> returnItems = new Dictionary<Guid, ConfigurationItem>();

            EventTypeInfo[] eventTypes = EventType.GetEventTypes(requestContext, new string[]
            {
                    GeneratorType.DRARIVEL.ToString(), GeneratorType.DRARIVELDevice.ToString(),
            }, null).ToArray();

            foreach (EventTypeInfo eventType in eventTypes)
            {
                Guid generatorId = eventType.IDGenerator;

                // Some entries need to be filtered out
                if (generatorId == SourceGuid.AccessControl || generatorId == AnalyticsPluginId)
                {
                    continue;
                }

                EventDefinition definition = new EventDefinition(eventType.Definition);

                Guid groupId;

                // Unparsable group ids are skipped silently, and duplicate group ids keep the
                // first event type's group name.
                if (Guid.TryParse(definition.GeneratorGroupId as string, out groupId) && !returnItems.ContainsKey(groupId))
                {
                    // Create ConfigurationItem here
                    var configItem = CreateDRARIVELPluginGroup(eventType, groupId, parentPath);

                    returnItems.Add(groupId, configItem);
                }
            }

            return returnItems.Values.ToList();
        }

        /// <summary>
        /// Simulates a group item.
        /// </summary>
        /// <param name="eventType">EventType for that group</param>
        /// <param name="groupId">The Group ID</param>
        /// <param name="parentPath">The parentPath of this EventTypeFolder</param>
        /// <returns>A configurationItem</returns>
        private static ConfigurationItem CreateDRARIVELPluginGroup(EventTypeInfo eventType, Guid groupId, ConfigurationItemPath parentPath)
        {
            var eventDefinition = new EventDefinition(eventType.Definition);
            // The group path uses the group id alone. Its display name comes from the definition
            // of the first event type seen for that group.
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath("EventTypeGroup", groupId.ToString());
            return new ConfigurationItem
            {
                ItemCategory = ItemCategories.Item,
                ItemType = "EventTypeGroup",
                Path = path.Text,
                DisplayName = eventDefinition.GeneratorGroupName,
                ParentPath = parentPath.Text,
                UIHint = "DirectionHorizontal",
            };
        }

        private static ConfigurationItem CreateDRARIVELPluginFolder(EventTypeInfo eventType, ConfigurationItemPath parentPath)
        {
            // The folder path is built under the group item path passed in, with the
            // EventTypeFolder type.
            var pathBuilder = new ConfigurationItemPathBuilder(parentPath, "EventTypeFolder");
            ConfigurationItemPath path = pathBuilder.CreatePath();
            var eventDefinition = new EventDefinition(eventType.Definition);
            return new ConfigurationItem
            {
                ItemCategory = ItemCategories.Group,
                ItemType = "EventTypeFolder",
                Path = path.Text,
                DisplayName = eventDefinition.GeneratorName,
                ParentPath = parentPath.Text,
                UIHint = "DirectionHorizontal",
            };
        }

        /// <summary>
        /// The construct configuration item.
        /// </summary>
        /// <param name="itemType">
        /// The item type.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <param name="eventTypeInfo">
        /// The event Type Info.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        private static ConfigurationItem ConstructConfigurationItem(string itemType, ConfigurationItemPath parentPath, EventTypeInfo eventTypeInfo)
        {
            // The item id is the event type id, independent of which group folder lists it.
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath(itemType, eventTypeInfo.IDEventType.ToString());

            var definition = new EventDefinition(eventTypeInfo.Definition);

            ConfigurationItem configurationItem = new ConfigurationItem
            {
                UIHint = "DirectionHorizontal",
                DisplayName = definition.DisplayName,
                ItemType = path.ItemType,
                ItemCategory = ItemCategories.Item,
                ParentPath = parentPath.Text,
                Path = path.Text,
                ChildrenFilled = true,
            };

            // Sources and filters are built as parallel lists for the two array properties.
            List<string> sources = new List<string>();
            List<string> filters = new List<string>();

            foreach (EventSource source in definition.Sources)
            {
                string filterString = string.Empty;

                // Access control sources are all exposed as DRARIVELItem. The source type becomes the
                // filter entry, so sources and filters keep one entry each.
                if (definition.GeneratorType == GeneratorType.DRARIVEL.ToString())
                {
                    sources.Add("DRARIVELItem");
                    filters.Add(
                    string.Format(CultureInfo.InvariantCulture, "{0}", source.Type));
                    continue;
                }
                else
                {
                    var itemList = ConvertSourceTypeToItemTypes(source.Type);
                    sources.AddRange(itemList);

                    // When a source maps to more than one item type, a blank filter is added
                    // before the source's own filter string. For two item types, sources and
                    // filters each gain two entries.
                    if (itemList.Count > 1)
                    {
                        filters.Add(string.Empty);
                    }
                }

                foreach (EventSourceFilter filter in source.Filters)
                {
                    if (filter.FilterType == EventSource.FilterTypes.None)
                    {
                        // Regular filters contribute only their value. Other filter types are
                        // written as "Type,Value". All filters of one source are joined with no
                        // separator: a Regular "A" then a typed "X,B" give "AX,B".
                        filterString += string.Format(CultureInfo.InvariantCulture, "{0}", filter.Value);
                    }
                    else
                    {
                        filterString += string.Format(CultureInfo.InvariantCulture, "{0},{1}", filter.FilterType, filter.Value);
                    }
                }

                // One filter string is always added per source, empty when the source has no
                // filters.
                filters.Add(filterString);
            }

            var properties = new List<VideoOS.ConfigurationAPI.Property>();

            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(eventTypeInfo.IDEventType));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(eventTypeInfo.Name, false));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(eventTypeInfo.LastModified));
            properties.Add(EventTypeProperties.GetDescriptionProperty(definition.Description));
            properties.Add(EventTypeProperties.GetGeneratorTypeProperty(definition.GeneratorType));
            properties.Add(EventTypeProperties.GetGeneratorSubtypeProperty(definition.GeneratorSubtype));
            properties.Add(EventTypeProperties.GetGeneratorNameProperty(definition.GeneratorName));
            properties.Add(EventTypeProperties.GetGeneratorIDProperty(definition.GeneratorID));
            properties.Add(EventTypeProperties.GetGeneratorGroupNameProperty(definition.GeneratorGroupName));
            properties.Add(EventTypeProperties.GetGeneratorGroupIdProperty(definition.GeneratorGroupId));
            properties.Add(EventTypeProperties.GetOccursGloballyProperty(definition.OccursGlobally));
            properties.Add(EventTypeProperties.GetBuiltInProperty(definition.BuiltIn));
            // CounterEventID is converted to its string form before being stored as a property.
            properties.Add(EventTypeProperties.GetCounterEventIDProperty(definition.CounterEventID.ToString()));
            properties.Add(EventTypeProperties.GetSourceArrayProperty(sources.ToArray()));
            properties.Add(EventTypeProperties.GetSourceFilterArrayProperty(filters.ToArray()));
            properties.Add(EventTypeProperties.GetStateGroupId(definition.StateGroupId));
            properties.Add(EventTypeProperties.GetState(definition.State));

            configurationItem.Properties = properties.ToArray();

            return configurationItem;
        }

        /// <summary>
        /// The convert source type to item types.
        /// </summary>
        /// <param name="sourceIn">
        /// The source in.
        /// </param>
        /// <returns>
        /// The <see cref="List{String}"/>.
        /// </returns>
        private static List<string> ConvertSourceTypeToItemTypes(string sourceIn)
        {
            // May return several item types to allow showing item in multiple pick lists
            var list = EventTypeProxy.GetItemTypesFromEventSource(sourceIn).ToList();
            // A lone External item type is renamed to UserDefinedEvent. The item type list is
            // unchanged when External appears alongside other types.
            if (list.Count == 1 && list[0] == "External")
            {
                list[0] = "UserDefinedEvent";
            }

            return list;
        }

        /// <summary>
        /// Enumerates the access control and plugin event types and collects their event groups.
        /// </summary>
        /// <param name="requestContext">The RequestContext</param>
        /// <returns>A list of a Dictionary of EventGroup ID / Name</returns>
        private static Dictionary<Guid, string> GetDRARIVELEventGroups(IGeminiRequestContext requestContext)
        {
            // Access control and plugin event types are read on each call, so the group map
            // reflects the current database contents.
            IEnumerable<EventTypeInfo> allEvents = EventType.GetEventTypes(requestContext, new string[]
            {
                    GeneratorType.DRARIVEL.ToString(), GeneratorType.DRARIVELDevice.ToString(),
            }, null);

            var dictionary = new Dictionary<Guid, string>();

            foreach (EventTypeInfo eventType in allEvents)
            {
                Guid generatorId = eventType.IDGenerator;

                // Some entries need to be filtered out
                if (generatorId == SourceGuid.AccessControl || generatorId == AnalyticsPluginId)
                {
                    continue;
                }

                EventDefinition definition = new EventDefinition(eventType.Definition);

                Guid groupId;
                // The group name kept is the one from the first event type carrying that group id.
                if (Guid.TryParse(definition.GeneratorGroupId as string, out groupId) && !dictionary.ContainsKey(groupId))
                {
                    dictionary[groupId] = definition.GeneratorGroupName;
                }
            }

            return dictionary;
        }

        private static EventTypeInfo GetDRARIVELEventType(IGeminiRequestContext requestContext, Guid pluginId)
        {
            // The plugin id is passed upper-cased as the generator id filter.
            IEnumerable<EventTypeInfo> eventInfoList = EventType.GetEventTypes(requestContext, new string[]
            {
                    GeneratorType.DRARIVEL.ToString(), GeneratorType.DRARIVELDevice.ToString(),
            }, pluginId.ToString().ToUpperInvariant());

            // Returns the first matching event type or null. Callers treat null as not found.
            if (eventInfoList != null && eventInfoList.FirstOrDefault() != null)
            {
                return eventInfoList.FirstOrDefault();
            }

            return null;
        }
    }
}
