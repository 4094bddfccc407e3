using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Contains information about device groups and their members, it is for EVERY device group, not only the requested devices.
    /// The information is used when querying subgroups and members of a group.
    /// Cache is only for one instance, the information is from the same SQL select statements as called in the customer case. e.g. no user security would be considered
    /// The caching is a performance optimization. The structure would not be valid if user administration is supported.
    /// </summary>
    internal class DeviceGroupCache
    {
        // eg. CameraGroup
        internal class ItemTypeCache
        {
            internal string ItemType { get; set; }

            internal bool DevicesLoaded;
            internal bool GroupsLoaded;

            internal Dictionary<Guid, HashSet<Guid>> GroupMembers = new Dictionary<Guid, HashSet<Guid>>();
            // Item1:ParentGroup, Item2: Group
            internal List<Tuple<Guid, Guid>> GroupGroups = new List<Tuple<Guid, Guid>>();

            // Device Cache
            internal Dictionary<Guid, Device> Devices = new Dictionary<Guid, Device>();

            // DeviceGroup Cache
            internal Dictionary<Guid, DeviceGroup> DeviceGroups = new Dictionary<Guid, DeviceGroup>();
        }

        /// <summary>
        /// Prepare takes effect only on its first call. Later calls with other item types or
        /// another administrator flag are ignored, so the first caller's arguments decide the whole
        /// cache.
        /// </summary>
        bool _prepareDone = false; // can be executed only once
        bool _isAdministrator = false;
        Dictionary<string, ItemTypeCache> _cache = new Dictionary<string, ItemTypeCache>();

        internal void Prepare(IGeminiRequestContext context, bool isAdministrator, HashSet<string> itemTypes, bool includeMembers)
        {
            if (_prepareDone) return;
            _isAdministrator = isAdministrator;

            LoadGroupsAndMembers(context, itemTypes, includeMembers);

            _prepareDone = true;
        }

        private void LoadGroupsAndMembers(IGeminiRequestContext requestContext, HashSet<string> itemTypes, bool includeMembers)
        {
            foreach (string itemType in itemTypes)
            {
                // Only the six group item types in IsDeviceGroup are cached. Types such as
                // "Camera" are skipped, and a type already cached is never reloaded.
                if (IsDeviceGroup(itemType) && !_cache.ContainsKey(itemType))
                {
                    DeviceType deviceType = DeviceGroupConfigurationApi.ConvertItemTypeToDeviceType(itemType);
                    Dictionary<Guid, HashSet<Guid>> groupMembers = null;

                    Dictionary<Guid, DeviceGroup> deviceGroups = new Dictionary<Guid, DeviceGroup>();
                    bool deviceGroupsLoaded = false;

                    List<Tuple<Guid, Guid>> groupGroups;

                    if (_isAdministrator)
                    {
                        groupGroups = new List<Tuple<Guid, Guid>>();

                        foreach (var deviceGroup in DeviceGroup.QueryDeviceGroupsNoSecurity(requestContext, deviceType))
                        {
                            // new Guid throws FormatException if the id text is not a valid Guid.
                            var deviceGroupId = new Guid(deviceGroup.Id);
                            // Top-level groups get Guid.Empty as parent. QuerySubGroups with
                            // Guid.Empty therefore returns the root groups.
                            var parentGroupId = String.IsNullOrEmpty(deviceGroup.ParentGroupId) ? Guid.Empty : new Guid(deviceGroup.ParentGroupId);

                            deviceGroups.Add(deviceGroupId, deviceGroup);
                            groupGroups.Add(new Tuple<Guid, Guid>(parentGroupId, deviceGroupId));
                        }
                        deviceGroupsLoaded = true;

                        // cache members
                        if (includeMembers)
                            groupMembers = DeviceGroupData.QueryDeviceGroupMembersForType(requestContext, deviceType);
                    }
                    else
                    {
                        groupGroups = DeviceGroup.QueryDeviceGroupParentAndGroupIdsNonAdmin(requestContext, null, deviceType);

                        if (includeMembers)
                            groupMembers = DeviceGroupData.QueryDeviceGroupMembersNonAdmin(requestContext, deviceType);
                        // we cannot cache deviceGroupsLoaded as client accessible groups cannot be assumed for all users
                    }


                    ItemTypeCache cache = new ItemTypeCache()
                    {
                        ItemType = itemType,
                        GroupGroups = groupGroups,
                        GroupMembers = groupMembers ?? new Dictionary<Guid, HashSet<Guid>>(),
                        DeviceGroups = deviceGroups,
                        GroupsLoaded = deviceGroupsLoaded,
                    };

                    _cache.Add(itemType, cache);
                }
            }
        }

        /// <summary>
        /// Unlike the Load and Query methods below, an unknown item type throws here instead of
        /// returning an empty result.
        /// </summary>
        internal IEnumerable<Guid> QuerySubGroups(string groupItemType, Guid parentGroupId)
        {
            if (_cache.TryGetValue(groupItemType, out ItemTypeCache cache))
            {
                List<Guid> retVal = new List<Guid>();

                // This is a linear scan over all parent and child pairs of the type on every call.
                // The order of the result follows GroupGroups.
                foreach (var pair in cache.GroupGroups)
                {
                    if (pair.Item1 == parentGroupId)
                        retVal.Add(pair.Item2);
                }
                return retVal;
            }

            // The situation should not happen, as device groups are pre-checked on entry to an API call
            throw new DeviceGroupNotFoundException();
        }

        internal IEnumerable<Guid> QueryDevicesInGroup(string groupItemType, Guid groupId)
        {
            if (_cache.TryGetValue(groupItemType, out ItemTypeCache cache))
            {
                // GroupMembers is empty when Prepare ran with includeMembers false, so every group
                // then gives an empty set.
                if (cache.GroupMembers.TryGetValue(groupId, out HashSet<Guid> retVal))
                {
                    // This is the cached set itself, not a copy. Changing it on the caller's side
                    // changes what later calls see.
                    return retVal;
                }
            }

            // A group with no members and a group unknown to the cache both give an empty set.
            return new HashSet<Guid>();
        }

        
        /// <summary>
        ///  Load group members from VMS when required and missing in cache
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="itemType">without reference to group, e.g. "Camera"</param>
        /// <param name="deviceIds"></param>
        internal void LoadDevicesForGroup(IGeminiRequestContext requestContext, string itemType, IEnumerable<Guid> deviceIds)
        {
            // The group key is built by appending "Group". For example, "Camera" looks up
            // "CameraGroup", so pass the device item type here, not the group type.
            string groupItemType = itemType + "Group"; // cache is by group, e.g. "CameraGroup"

            if (_cache.TryGetValue(groupItemType, out var cache))
            {
                // identify devices not in cache
                List<String> idsToQuery = new List<string>();
                foreach (Guid deviceId in deviceIds)
                {
                    if (!cache.Devices.ContainsKey(deviceId))
                    {
                        idsToQuery.Add(deviceId.ToString());
                    }
                }

                // load from VMS
                if (idsToQuery.Any())
                {
                    string[] noCachedDeviceIds = idsToQuery.ToArray();
                    Device[] devices = Device.QueryDevicesByIds(requestContext, noCachedDeviceIds);
                    // Ids the query does not return are not recorded. A later call asks for them
                    // again.
                    foreach (Device device in devices)
                    {
                        // Assigning by index instead of Add lets a device already cached by
                        // another path be overwritten without a duplicate key exception.
                        cache.Devices[new Guid(device.Id)] = device;
                    }
                }
            }
        }

        /// <summary>
        ///  Loads all devices of an item type when required and but data is missing in cache
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="itemType">without reference to group, e.g. "Camera"</param>
        /// <param name="checkDevicesEnabled"></param>
        internal void LoadDevicesForHierarchy(IGeminiRequestContext requestContext, string itemType, bool checkDevicesEnabled)
        {
            string groupItemType = itemType + "Group"; // cache is by group, e.g. "CameraGroup"

            if (_cache.TryGetValue(groupItemType, out var cache))
            {
                // DevicesLoaded is set even when the query returns no devices. The filter given by
                // checkDevicesEnabled on the first call therefore decides the content for the rest
                // of this instance.
                if (!cache.DevicesLoaded)
                {
                    // load from VMS
                    DeviceTypeSearch searchType = DeviceConfigurationApi.ConvertItemTypeToDeviceTypeSearch(itemType);
                    Device[] devices = Device.QueryDevicesByTypeAndFilter(requestContext, searchType, string.Empty, checkDevicesEnabled);
                    foreach (Device device in devices)
                    {
                        cache.Devices[new Guid(device.Id)] = device;
                    }

                    cache.DevicesLoaded = true;
                }
            }
        }

        /// <summary>
        /// Loads all groups of an item type when required and but data is missing in cache
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="groupItemType">With reference to group, e.g. "CameraGroup"</param>
        internal void LoadGroupsForHierarchy(IGeminiRequestContext requestContext, string groupItemType)
        {
            if (_cache.TryGetValue(groupItemType, out var cache))
            {
                if (!cache.GroupsLoaded)
                {
                    HashSet<Guid> allGroupIds = new HashSet<Guid>();
                    // Each id may appear as a parent and as a child in several pairs. The HashSet
                    // makes sure each group is queried only once.
                    foreach (var pair in cache.GroupGroups)
                    {
                        // Item1=parentId, Item2=groupId
                        if (pair.Item1 != Guid.Empty) // No group added for root device group
                            allGroupIds.Add(pair.Item1);

                        allGroupIds.Add(pair.Item2);
                    }

                    foreach (var group in DeviceGroup.QueryDeviceGroupsNoSecurity(requestContext, allGroupIds.Select(g => g.ToString()).ToArray()))
                    {
                        cache.DeviceGroups[new Guid(group.Id)] = group;
                    }

                    // GroupsLoaded is set after one bulk query, so groups added to GroupGroups
                    // afterwards would not be fetched by this method.
                    cache.GroupsLoaded = true;
                }
            }
        }

        /// <summary>
        ///  Load requested device groups from VMS when required and missing in cache ( mainly for "Is required group group known to caller check"
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="groupItemType">with reference to group, e.g. "CameraGroup"</param>
        /// <param name="groupIds"></param>
        internal void LoadGroupsForList(IGeminiRequestContext requestContext, string groupItemType, IEnumerable<Guid> groupIds)
        {
            if (_cache.TryGetValue(groupItemType, out var cache))
            {
                // identify groups not in cache
                List<string> idsToQuery = new List<string>();
                // Ids already in DeviceGroups are skipped. Only the missing ones cost a query.
                foreach (Guid groupId in groupIds)
                {
                    if (!cache.DeviceGroups.ContainsKey(groupId))
                    {
                        idsToQuery.Add(groupId.ToString());
                    }
                }

                // load from VMS
                foreach (var group in DeviceGroup.QueryDeviceGroupsNoSecurity(requestContext, idsToQuery.ToArray()))
                {
                    // An id that the query does not return stays absent. LoadDeviceGroupsFromCache
                    // then leaves it out of its result.
                    cache.DeviceGroups[new Guid(group.Id)] = group;
                }
            }
        }

        /// <summary>
        ///  For "Is in same subgroup as caller check"
        /// </summary>
        /// <param name="itemType">without reference to group, e.g. "Camera"</param>
        /// <param name="deviceIds"></param>
        /// <returns></returns>
        internal IEnumerable<Device> LoadDevicesFromCache(string itemType, IEnumerable<Guid> deviceIds)
        {
            string groupItemType = itemType + "Group"; // cache is by group, e.g. "CameraGroup"

            List<Device> retVal = new List<Device>();
            if (_cache.TryGetValue(groupItemType, out var cache))
            {
                foreach (Guid deviceId in deviceIds)
                {
                    // Devices not loaded before through LoadDevicesForGroup or
                    // LoadDevicesForHierarchy are silently left out. The result can be shorter
                    // than deviceIds.
                    if (cache.Devices.TryGetValue(deviceId, out var device))
                    {
                        retVal.Add(device);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// For "Is required group group known to caller check"
        /// </summary>
        /// <param name="groupItemType"></param>
        /// <param name="deviceGroupIds"></param>
        /// <returns></returns>
        internal IEnumerable<DeviceGroup> LoadDeviceGroupsFromCache(string groupItemType, IEnumerable<Guid> deviceGroupIds)
        {
            List<DeviceGroup> retVal = new List<DeviceGroup>();
            if (_cache.TryGetValue(groupItemType, out var cache))
            {
                foreach (Guid deviceGroupId in deviceGroupIds)
                {
                    // Missing groups are dropped without error. The result can be shorter than
                    // deviceGroupIds.
                    if (cache.DeviceGroups.TryGetValue(deviceGroupId, out var deviceGroup))
                    {
                        retVal.Add(deviceGroup);
                    }
                }
            }
            return retVal;
        }
        private static bool IsDeviceGroup(string itemType)
        {
            // Exact, case-sensitive match. These names must equal the keys built by appending
            // "Group" in the Load methods.
            return itemType == "CameraGroup" ||
                    itemType == "MicrophoneGroup" ||
                    itemType == "SpeakerGroup" ||
                    itemType == "MetadataGroup" ||
                    itemType == "InputEventGroup" ||
                    itemType == "OutputGroup";
        }
    }
}
