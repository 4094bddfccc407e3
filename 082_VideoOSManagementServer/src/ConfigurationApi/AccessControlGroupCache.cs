/*
 * Caches access control groups and their members in memory under the single key
 * "AccessControlGroup", so that group hierarchy and member queries are answered without further
 * server calls. Prepare must run first: it queries every group-member link into a map from group
 * id to member ids, and queries the permission-checked groups, which the nested AccessControlCache
 * turns into a list of parent/child pairs and a lookup by id. QuerySubGroups and
 * QueryMembersInGroup read those structures. LoadMembersForGroup and LoadMembersForHierarchy fill
 * the member object map later, keeping only objects the user has permission to see, and
 * LoadMembersFromCache turns cached members into configuration items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.AccessControl;
using VideoOS.Management.Server.ConfigurationApi.AccessControl.Builders;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal class AccessControlGroupCache
    {
        /// <summary>
        /// Set only after the load returns, so later Prepare calls do nothing, whatever
        /// includeMembers they pass; if the load throws, the next call tries again.
        /// </summary>
        private bool _prepareDone = false;

        /// <summary>
        /// Every method here reads or writes only the key "AccessControlGroup", so this map holds
        /// at most one entry.
        /// </summary>
        private Dictionary<string, AccessControlCache> _cache = new Dictionary<string, AccessControlCache>();

        internal void Prepare(IGeminiRequestContext context, bool includeMembers)
        {
            if (_prepareDone)
                return;

            LoadGroupsAndMembers(context, includeMembers);
            _prepareDone = true;
        }

        private void LoadGroupsAndMembers(IGeminiRequestContext requestContext, bool includeMembers)
        {
            string context = "AccessControlGroup";

            // This guard keeps the Add below from ever meeting a duplicate key.
            if (!_cache.ContainsKey(context))
            {
                Dictionary<Guid, HashSet<Guid>> groupMembers = new Dictionary<Guid, HashSet<Guid>>();
                // Builds a map from group id to member ids. For example, the links (G1,M1),
                // (G1,M2) and (G2,M1) give G1 -> {M1,M2} and G2 -> {M1}. A link that repeats is
                // absorbed by the HashSet.
                foreach (AccessControlMember member in AccessControlMember.QueryAccessControlAllMembers(requestContext))
                {
                    HashSet<Guid> memberIds;
                    if (!groupMembers.TryGetValue(member.GroupId, out memberIds))
                    {
                        memberIds = new HashSet<Guid>();
                        groupMembers[member.GroupId] = memberIds;
                    }
                    memberIds.Add(member.MemberId);
                }

                bool groupsLoaded = false;
                // Always load all accessible AccessControlGroup groups unconditionally 
                // so we can filter by user permission
                ServerGroup[] allGroupsForUser = ServerGroup.QueryServerGroupAllChecked(requestContext, ServerGroup.EnumStructureType.AccessControlGroup);
                // The constructor already stores these groups in Groups, so the cache is marked as
                // loaded and LoadGroupsForHierarchy does not fetch them again.
                groupsLoaded = true;

                var accessControlCache = new AccessControlCache(allGroupsForUser) { GroupMembers = groupMembers, GroupsLoaded = groupsLoaded };
                _cache.Add(context, accessControlCache);
            }
        }

        /// <summary>
        /// Scans every parent/child pair, so the cost grows with the number of groups. Passing
        /// Guid.Empty returns the top-level groups. A missing cache throws
        /// DeviceGroupNotFoundException, but an unknown parent gives an empty list.
        /// </summary>
        internal IEnumerable<Guid> QuerySubGroups(Guid parentGroupId)
        {
            AccessControlCache cache;
            if (_cache.TryGetValue("AccessControlGroup", out cache))
            {
                List<Guid> groupIds = new List<Guid>();

                foreach (Tuple<Guid, Guid> tuple in cache.GroupGroups)
                {
                    if (tuple.Item1 == parentGroupId)
                        groupIds.Add(tuple.Item2);
                }

                return groupIds;
            }
            throw new DeviceGroupNotFoundException();
        }

        /// <summary>
        /// Returns the cached set itself, so a caller that modifies the result also changes the
        /// cache. An unknown group or a missing cache gives a new empty set instead.
        /// </summary>
        internal IEnumerable<Guid> QueryMembersInGroup(Guid groupId)
        {
            AccessControlCache cache;
            HashSet<Guid> deviceIds;
            if (_cache.TryGetValue("AccessControlGroup", out cache))
            {
                if (cache.GroupMembers.TryGetValue(groupId, out deviceIds))
                    return deviceIds;
            }
            return new HashSet<Guid>();
        }

        /// <summary>
        /// Collects every id found in the pairs, skipping Guid.Empty parents. It fetches all of
        /// them in one query and stores them by id, overwriting entries already there. This runs
        /// once per cache, because GroupsLoaded is set at the end.
        /// </summary>
        internal void LoadGroupsForHierarchy(IGeminiRequestContext requestContext)
        {
            AccessControlCache cache;
            if (_cache.TryGetValue("AccessControlGroup", out cache))
            {
                if (cache.GroupsLoaded == false)
                {
                    var allGroupIds = new HashSet<Guid>();
                    foreach (Tuple<Guid, Guid> tuple in cache.GroupGroups)
                    {
                        // Parent of the empty Guid do not exist as a group
                        if (tuple.Item1 != Guid.Empty)
                        {
                            allGroupIds.Add(tuple.Item1);
                        }
                        allGroupIds.Add(tuple.Item2);
                    }

                    ServerGroup[] serverGroups = ServerGroup.QueryServerGroupsByIds(requestContext, allGroupIds.Select((g) => g.ToString()).ToArray());
                    foreach (ServerGroup group in serverGroups)
                    {
                        // If a returned Id is not a valid GUID string, new Guid throws
                        // FormatException.
                        cache.Groups[new Guid(group.Id)] = group;
                    }

                    cache.GroupsLoaded = true;
                }
            }
        }

        /// <summary>
        /// Ids not found in Groups are skipped. The result can be shorter than the input, and it
        /// keeps the order of the input ids.
        /// </summary>
        internal IEnumerable<ServerGroup> LoadGroupsFromCache(IEnumerable<Guid> groupIds)
        {
            var groups = new List<ServerGroup>();
            AccessControlCache cache;
            if (_cache.TryGetValue("AccessControlGroup", out cache))
            {
                foreach (var groupId in groupIds)
                {
                    ServerGroup group;
                    if (cache.Groups.TryGetValue(groupId, out group))
                    {
                        groups.Add(group);
                    }
                }
            }
            return groups;
        }

        /// <summary>
        /// Only members that one of the member load methods has already placed in Members produce
        /// items; all other ids are dropped.
        /// </summary>
        internal IEnumerable<ConfigurationItem> LoadMembersFromCache(IEnumerable<Guid> memberIds)
        {
            var configurationItems = new List<ConfigurationItem>();
            AccessControlCache cache;
            if (_cache.TryGetValue("AccessControlGroup", out cache))
            {
                var itemBuilder = new ConfigurationItemBuilder();
                foreach (Guid memberId in memberIds)
                {
                    Guid lookedUpGroupId = cache.LookupGroupIdFromMemberId(memberId);
                    DRARIVELObject tmp;
                    if (cache.Members.TryGetValue(memberId, out tmp))
                    {
                        var configPath = ConfigurationItemPath.CreateItemPath("AccessControlUnit", memberId.ToString());
                        // The folder path puts an AccessControlUnitFolder under the item path of
                        // the member's group. When the member is in no group, that group id is
                        // Guid.Empty.
                        var configFolderPath = ConfigurationItemPath.CreateFolderPath(ConfigurationItemPath.CreateItemPath("AccessControlGroup", lookedUpGroupId.ToString()), "AccessControlUnitFolder");

                        ConfigurationItem item = itemBuilder.BuildAccessControlItem(configPath, configFolderPath, tmp.Name, tmp, new[] { "ChangeSecurityPermissions" });
                        configurationItems.Add(item);
                    }
                }
            }
            return configurationItems;
        }

        /// <summary>
        /// Queries only ids that pass the permission check and are not yet cached, all in one call.
        /// Calling again with the same ids costs only the permission checks.
        /// </summary>
        internal void LoadMembersForGroup(IGeminiRequestContext requestContext, IEnumerable<Guid> memberIds)
        {
            string context = "AccessControlGroup";
            AccessControlCache cache;
            if (_cache.TryGetValue(context, out cache))
            {
                List<string> idsToFetch = new List<string>();
                foreach (Guid memberId in memberIds)
                {
                    // Security filter: Only load objects the user has permission to see
                    if (GroupMemberUtility.HasPermission(requestContext, memberId.ToString()) && 
                        cache.Members.ContainsKey(memberId) == false)
                    {
                        idsToFetch.Add(memberId.ToString());
                    }
                }

                // Skips the server query when every id is already cached or filtered out.
                if (idsToFetch.Count > 0)
                {
                    var drarivelObjects = DRARIVELObject.QueryDRARIVELObjectsByIds(requestContext, idsToFetch.ToArray(), false);
                    foreach (var drarivelObject in drarivelObjects)
                    {
                        cache.Members[new Guid(drarivelObject.Id)] = drarivelObject;
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per cache, because MembersLoaded is set at the end. It loads every object of
        /// the given kind that the user may see. It does not consult GroupMembers, so objects
        /// outside any group are cached too.
        /// </summary>
        internal void LoadMembersForHierarchy(IGeminiRequestContext requestContext)
        {
            string context = "AccessControlGroup";
            AccessControlCache cache;
            if (_cache.TryGetValue(context, out cache))
            {
                if (cache.MembersLoaded == false)
                {
                    foreach (var drarivelObject in DRARIVELObject.QueryDRARIVELObjectsByKind(requestContext, "6d3bdb33-d913-470f-8784-3dd4ee94db8c", null))
                    {
                        // Security filter: Only load objects the user has permission to see
                        if (GroupMemberUtility.HasPermission(requestContext, drarivelObject.Id))
                        {
                            cache.Members[new Guid(drarivelObject.Id)] = drarivelObject;
                        }
                    }
                    cache.MembersLoaded = true;
                }
            }
        }

        /// <summary>
        /// Holds one snapshot: group links, group objects and member objects, with flags that mark
        /// when the lazily filled parts are complete.
        /// </summary>
        internal class AccessControlCache
        {
            internal bool MembersLoaded = false;
            internal bool GroupsLoaded = false;
            internal Dictionary<Guid, HashSet<Guid>> GroupMembers = new Dictionary<Guid, HashSet<Guid>>();
            /// <summary>
            /// Each pair is (parent id, group id); a top-level group has Guid.Empty as its parent.
            /// </summary>
            internal List<Tuple<Guid, Guid>> GroupGroups = new List<Tuple<Guid, Guid>>();
            internal Dictionary<Guid, DRARIVELObject> Members = new Dictionary<Guid, DRARIVELObject>();
            internal Dictionary<Guid, ServerGroup> Groups = new Dictionary<Guid, ServerGroup>();

            internal AccessControlCache(ServerGroup[] allGroupsForUser)
            {
                GroupMembers = new Dictionary<Guid, HashSet<Guid>>();
                GroupGroups = new List<Tuple<Guid, Guid>>();
                Members = new Dictionary<Guid, DRARIVELObject>();
                Groups = new Dictionary<Guid, ServerGroup>();

                foreach (ServerGroup tmp in allGroupsForUser)
                {
                    Guid groupId = new Guid(tmp.Id);
                    // A blank or whitespace ParentId marks a top-level group. Groups.Add throws
                    // ArgumentException if two groups share an id.
                    Guid parentId = string.IsNullOrWhiteSpace(tmp.ParentId) ? Guid.Empty : new Guid(tmp.ParentId);
                    Groups.Add(groupId, tmp);
                    GroupGroups.Add(new Tuple<Guid, Guid>(parentId, groupId));
                }
            }

            /// <summary>
            /// Searches the groups one by one. For a member in several groups it returns whichever
            /// group the dictionary enumerates first, and Guid.Empty when the member is in none.
            /// </summary>
            internal Guid LookupGroupIdFromMemberId(Guid memberId)
            {
                foreach (KeyValuePair<Guid, HashSet<Guid>> kvp in GroupMembers)
                {
                    if (kvp.Value.Contains(memberId))
                    {
                        return kvp.Key;
                    }
                }
                return Guid.Empty;
            }
        }
    }
}
