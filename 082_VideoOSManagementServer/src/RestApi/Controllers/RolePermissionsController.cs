/*
 * Exposes a REST endpoint that reads and writes role permissions, time profiles and priorities on
 * secured objects, choosing the operation from a task parameter on the request. Reads turn the
 * incoming paths into sets of object Guids per resource name, query the security component, and
 * fold the stored permission entries, time profiles and priorities into one
 * PermissionObjectSecurity per object or per role. Writes parse and group the requested entries
 * and validate every entry against its security namespace before any change. Each entry is then
 * compared with its stored state, and only the differing permission bits, time profiles and
 * priorities are sent to the security manager. Device namespaces take separate query, name lookup
 * and update paths from all other namespaces throughout.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Web.Http;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi;
using VideoOS.Management.Server.RestApi.DataAccess;
using VideoOS.Management.Server.RestApi.Utils;
using VideoOS.Management.Server.SecurityModel;
using VideoOS.Platform.Proxy.RestApi;
using VideoOS.Utilities;

namespace VideoOS.Management.Server.RestApi.Controllers
{
    /// <summary>
    /// Both Post overloads share this route; the overload taking roleId reads it from the optional
    /// segment, while the other serves the all-roles query.
    /// </summary>
    [Route("api/rolePermissions/{roleId?}")]
    public class RolePermissionsController : ApiController
    {
        /// <summary>
        /// Creates the per-request context that each endpoint opens first and disposes when the
        /// request ends.
        /// </summary>
        readonly IRestApiRequestContextFactory _requestContextFactory;
        /// <summary>
        /// Parameterless constructor used by normal hosting; it supplies the concrete
        /// RestApiRequestContextFactory.
        /// </summary>
        public RolePermissionsController() : this(new RestApiRequestContextFactory())
        {
        }

        /// <summary>
        /// Lets another IRestApiRequestContextFactory be supplied; the factory is stored as is and
        /// used for every request.
        /// </summary>
        internal RolePermissionsController(IRestApiRequestContextFactory requestContextFactory)
        {
            _requestContextFactory = requestContextFactory;
        }

        #region Internal methods to convert and deliver data
        /// <summary>
        /// Namespace ids whose time profiles and priorities live in the device-specific store;
        /// IsDeviceNamespace tests membership here and so picks device or non-device queries, name
        /// lookups and updates.
        /// </summary>
        static HashSet<Guid> _deviceSecNamespaces = new HashSet<Guid>()
        {
            SecurityNamespaceIdentifier.Camera, SecurityNamespaceIdentifier.Microphone,
            SecurityNamespaceIdentifier.Speaker, SecurityNamespaceIdentifier.Input,
            SecurityNamespaceIdentifier.Output, SecurityNamespaceIdentifier.Metadata,
        };
        // Useful when checking to see if we are dealing with a device
        static List<string> _deviceResourceNames = new List<string>()
        {
            "cameras",
            "microphones",
            "speakers",
            "metadata",
            "outputs",
            "inputEvents",
        };
        /// <summary>
        /// Resource names accepted as device-group path types in GetPermissions; a path of one of
        /// these types expands to the group's member devices.
        /// </summary>
        static HashSet<string> _deviceGroupResourceNames = new HashSet<string>()
        {
            "cameraGroups",
            "microphoneGroups",
            "speakerGroups",
            "metadataGroups",
            "outputGroups",
            "inputEventGroups",
        };
        /// <summary>
        /// Maps each device-group resource name to the device resource name its members are filed
        /// under, so expanded members join the same set as directly listed devices, e.g.
        /// cameraGroups members merge into cameras.
        /// </summary>
        static Dictionary<string, string> _deviceGroupToDeviceName = new Dictionary<string, string>()
        {
            { "cameraGroups", "cameras" },
            { "microphoneGroups", "microphones" },
            { "speakerGroups", "speakers" },
            { "metadataGroups", "metadata" },
            { "outputGroups", "outputs" },
            { "inputEventGroups", "inputEvents" },
        };

        /// <summary>
        /// Rejects a whole SetPermissions request before anything is written. Each resource name
        /// must map to a security namespace. Each entry needs a path with id and type and a
        /// permission mask within the possible bits. Its time profiles need an allowed
        /// relatedToMask, a known time profile id and an in-range timeBackwards, and the translater
        /// must accept its priorities. The first failing check throws ArgumentException.
        /// </summary>
        static private void ValidateRequest(IGeminiRequestContext requestContext, ISecurityManagerService securityManagerService, Dictionary<string, List<PermissionObjectSecurity>> groupRequestByResource, HashSet<Guid> allConfiguredTimeProfileIds)
        {
            foreach (var resourceName in groupRequestByResource.Keys)
            {
                // Get the security namespace id from the resource name
                if (!SecurityNamespaceResourceNameConverter.TryGetSecurityNamespaceId(resourceName, out var securityNamespaceId))
                {
                    throw new ArgumentException("Security namespace not found from resourceName: " + resourceName);
                }

                // The namespace is fetched once per resource name, and its possible mask is reused
                // for all entries of that resource.
                var securityNamespace = securityManagerService.GetSecurityNamespace(requestContext, securityNamespaceId);

                var possiblePermissions = SecurityPermissionDataTranslater.GetPossiblePermissionsMask(securityNamespace);
                // Allowed time profile bits depend only on the resource name, not on the namespace
                // object.
                var possibleTimeprofiles = SecurityPermissionDataTranslater.GetPossibleTimeprofileMask(resourceName);
                foreach (var requestContent in groupRequestByResource[resourceName])
                {
                    if (requestContent.Path == null || requestContent.Path.Id == null || requestContent.Path.Type == null)
                    {
                        throw new ArgumentException("Invalid path in request");
                    }
                    // Any bit outside the possible mask rejects the entry, e.g. possible 0b0111
                    // and requested 0b1001 give 0b1001 & 0b1000 = 0b1000, which is non-zero.
                    if ((requestContent.PermissionMask & ~possiblePermissions) != 0)
                    {
                        throw new ArgumentException("Invalid permission mask");
                    }
                    if (requestContent.TimeProfiles != null)
                    {
                        foreach (var timeprofile in requestContent.TimeProfiles)
                        {
                            // A time profile must share at least one bit with the allowed mask, so
                            // a relatedToMask of 0 always fails.
                            if ((timeprofile.RelatedToMask & possibleTimeprofiles) == 0)
                            {
                                throw new ArgumentException($"Invalid relatedToMask in timeprofile {resourceName}\\{requestContent.Path.Id}");
                            }

                            // A missing TimeProfilePath passes a null id, which
                            // CheckValidTimeProfileId accepts.
                            CheckValidTimeProfileId(timeprofile.TimeProfilePath?.Id, allConfiguredTimeProfileIds);

                            // Both bounds are inclusive: 0 and MaxTimeBackwards are accepted, -1
                            // or MaxTimeBackwards + 1 are not.
                            if (timeprofile.TimeBackwards < 0 || timeprofile.TimeBackwards > SecurityPermissionDataTranslater.MaxTimeBackwards)
                            {
                                throw new ArgumentException($"Invalid timeBackwards in timeprofile {resourceName}\\{requestContent.Path.Id}");
                            }
                        }
                    }
                    if (requestContent.Priorities != null)
                    {
                        foreach (var priority in requestContent.Priorities)
                        {
                            // Priority validity is decided per resource name from the related mask
                            // and the priority value together.
                            if (!SecurityPermissionDataTranslater.IsPriorityValid(resourceName, priority.RelatedToMask, priority.Priority))
                            {
                                throw new ArgumentException($"Invalid priority in {resourceName}\\{requestContent.Path.Id}");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a map from each requested id string to a display name, which the write calls
        /// pass to the security manager. Device namespaces resolve all ids in one device component
        /// query. Other namespaces look each id up in turn through the name lookup service.
        /// </summary>
        static private Dictionary<string, string> GetObjectNames(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, string resourceName, HashSet<string> ids)
        {
            if (IsDeviceNamespace(securityNamespace.NamespaceInfo.NamespaceGuid))
            {
                using (var dc = requestContext.CreateDeviceComponent())
                {
                    return dc.QueryDeviceNamesByIds(ids);
                }
            }

            var returnValue = new Dictionary<string, string>();
            // The security component is held open while the lookups run and is disposed when they
            // finish.
            using (requestContext.CreateSecurityComponent())
            {
                var nameLookupService = requestContext.GetNameLookupService();
                foreach (var id in ids)
                {
                    returnValue[id] = nameLookupService.GetObjectName(requestContext, securityNamespace.NamespaceInfo.NamespaceId, id);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Builds one PermissionObjectSecurity per requested object Guid for one role, in three
        /// passes per resource. It pre-fills empty entries, stores the bit of each stored
        /// permission action, then attaches time profiles or priorities. Stored rows whose object
        /// id or action name does not match a requested object or a known action are skipped.
        /// GetPermissions uses the result as its answer, and UpdateSecurityEntries uses it to read
        /// the current state before a write.
        /// </summary>
        static private Dictionary<Guid, PermissionObjectSecurity> GetAndCompileSecurityEntries(IRestApiRequestContext requestContext, ISecurityManagerService securityManagerService, string roleId, Dictionary<string, HashSet<Guid>> groupByResource)
        {
            var returnValue = new Dictionary<Guid, PermissionObjectSecurity>();

            // Query entire security wall for each item not in returnValue dict
            foreach (var resourceName in groupByResource.Keys)
            {
                var objectIds = groupByResource[resourceName];
                // Empty id sets are skipped before the namespace lookup, so an unknown resource
                // name with no ids does not throw.
                if (objectIds.Count == 0)
                {
                    continue;
                }

                // pre-stuff all objectIds with empty entry so response can list all, when there are no entries found within the security namespace id
                foreach (var id in objectIds)
                {
                    // The dictionary is keyed by object Guid alone, so an id requested under two
                    // resource names keeps only the entry created for the resource processed last.
                    returnValue[id] = new PermissionObjectSecurity(resourceName, id.ToString());
                }

                if (!SecurityNamespaceResourceNameConverter.TryGetSecurityNamespaceId(resourceName, out var securityNamespaceId))
                {
                    throw new ArgumentException($"No security namespace found for resource name: {resourceName}");
                }

                {
                    var securityNamespaceConverter = new SecurityNamespaceActionConverter(securityManagerService.GetSecurityNamespace(requestContext, securityNamespaceId).NamespaceInfo);

                    using (var sc = requestContext.CreateSecurityComponent())
                    {
                        // Returns the role's stored action entries for these objects; a null
                        // result leaves the pre-filled empty entries in place.
                        var permObjEntries = sc.QueryRolePermissionsForObjects(securityNamespaceId, roleId, objectIds);
                        if (permObjEntries != null)
                        {
                            foreach (var entry in permObjEntries)
                            {
                                // new Guid throws FormatException if a stored object id is not a
                                // Guid string.
                                var id = new Guid(entry.ObjectId);
                                var actionName = entry.ActionName;
                                if (returnValue.TryGetValue(id, out var obj)
                                        && securityNamespaceConverter.TryGetActionBit(actionName, out var permBit))
                                {
                                    obj.StoreEntry(permBit);
                                }
                            }
                        }

                        if (IsDeviceNamespace(securityNamespaceId))
                        {
                            // Device time profile rows hold both time profiles and priorities; the
                            // checks below tell them apart by action id and value.
                            var deviceTimeprofiles = sc.QueryTimeProfiles(roleId, objectIds);

                            foreach (var timeProfile in deviceTimeprofiles)
                            {
                                // check if time profile is priority (same action ID as priority action)
                                if (SecurityPermissionDataTranslater.IsTimeProfileInFactAPriority(timeProfile.ActionId, timeProfile.Value, out var priorityActionName, out var priority))
                                {
                                    // A priority row is stored only when its priority action maps
                                    // to a bit in this namespace and the device was requested.
                                    if (securityNamespaceConverter.TryGetActionBit(priorityActionName, out var priorityPermissionBit)
                                        && returnValue.TryGetValue(timeProfile.DeviceId, out var obj))
                                    {
                                        obj.StorePriority(priorityPermissionBit, priority);
                                    }
                                }
                                else
                                {
                                    // Device rows carry a legacy action id, which is translated to
                                    // an action name before the bit lookup; rows whose bit
                                    // ShouldBeIgnored reports are dropped.
                                    var actionName = SecurityPermissionDataTranslater.ConvertLegacyDeviceActionIdToActionName(timeProfile.ActionId);
                                    if (securityNamespaceConverter.TryGetActionBit(actionName, out var permBit)
                                        && !SecurityPermissionDataTranslater.ShouldBeIgnored(permBit)
                                        && returnValue.TryGetValue(timeProfile.DeviceId, out var obj))
                                    {
                                        // Device time profiles keep their own timeBackwards value
                                        // and default-profile flag.
                                        obj.StoreTimeProfile(permBit, timeProfile.IsDefaultTimeProfile, timeProfile.TimeProfileId, timeProfile.TimeBackward);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-device namespaces use their own time profile query keyed by
                            // namespace, and these rows carry no priorities.
                            var objTimeprofiles = sc.QueryNonDeviceTimeProfiles(securityNamespaceId, roleId, objectIds);

                            foreach (var timeProfile in objTimeprofiles)
                            {
                                if (securityNamespaceConverter.TryGetActionBit(timeProfile.ActionName, out var permBit) 
                                        && returnValue.TryGetValue(new Guid(timeProfile.ObjectId), out var obj))
                                {
                                    // Non-device time profiles are stored with timeBackwards fixed
                                    // at 0.
                                    obj.StoreTimeProfile(permBit, timeProfile.IsDefaultTimeProfile, timeProfile.TimeProfileId, 0);
                                }
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Gathers the permissions of every role on the single object named by path, keyed by role
        /// Guid, for GetAllPermissions. A role gets an entry only when it has at least one stored
        /// action that maps to a bit in the namespace. Time profiles and priorities of roles
        /// without such an entry are dropped. Throws ArgumentException when path.Type is not a
        /// known resource name.
        /// </summary>
        static private Dictionary<Guid, PermissionObjectSecurity> GetAndCompileAllSecurityEntries(IRestApiRequestContext requestContext, ISecurityManagerService securityManagerService, PathDataModel path)
        {
            if (SecurityNamespaceResourceNameConverter.TryGetSecurityNamespaceId(path.Type, out var securityNamespaceId))
            {
                var securityNamespaceConverter = new SecurityNamespaceActionConverter(securityManagerService.GetSecurityNamespace(requestContext, securityNamespaceId).NamespaceInfo);

                using (var sc = requestContext.CreateSecurityComponent())
                {
                    // new Guid throws FormatException when path.Id is not a Guid string.
                    var permObjEntries = sc.QueryPermissionsForObject(securityNamespaceId, new Guid(path.Id));

                    var returnValue = new Dictionary<Guid, PermissionObjectSecurity>();
                    if (permObjEntries != null)
                    {
                        foreach (var entry in permObjEntries)
                        {
                            // Rows whose role id is not a Guid, or whose action name is unknown,
                            // are skipped.
                            if (Guid.TryParse(entry.RoleId, out var rolesId)
                                    && securityNamespaceConverter.TryGetActionBit(entry.ActionName, out var permBit))
                            {
                                // The first action seen for a role creates its entry with that bit
                                // as the mask; later actions for the same role go through
                                // StoreEntry.
                                if (returnValue.TryGetValue(rolesId, out var obj))
                                {
                                    obj.StoreEntry(permBit);
                                }
                                else
                                {
                                    returnValue[rolesId] = new PermissionObjectSecurity(path.Type, path.Id)
                                    {
                                        PermissionMask = permBit
                                    };
                                }
                            }
                        }
                    }

                    if (IsDeviceNamespace(securityNamespaceId))
                    {
                        // Rows for all roles on this device are matched to entries by RoleId,
                        // whereas the per-role query matches them by DeviceId.
                        var deviceTimeprofiles = sc.QueryTimeProfilesAllRoles(new Guid(path.Id));

                        foreach (var timeProfile in deviceTimeprofiles)
                        {
                            // check if time profile is priority (same action ID as priority action)
                            if (SecurityPermissionDataTranslater.IsTimeProfileInFactAPriority(timeProfile.ActionId, timeProfile.Value, out var priorityActionName, out var priority))
                            {
                                if (securityNamespaceConverter.TryGetActionBit(priorityActionName, out var priorityPermissionBit)
                                    && returnValue.TryGetValue(timeProfile.RoleId, out var obj))
                                {
                                    obj.StorePriority(priorityPermissionBit, priority);
                                }
                            }
                            else
                            {
                                var actionName = SecurityPermissionDataTranslater.ConvertLegacyDeviceActionIdToActionName(timeProfile.ActionId);
                                if (securityNamespaceConverter.TryGetActionBit(actionName, out var permBit)
                                    && !SecurityPermissionDataTranslater.ShouldBeIgnored(permBit)
                                    && returnValue.TryGetValue(timeProfile.RoleId, out var obj))
                                {
                                    obj.StoreTimeProfile(permBit, timeProfile.IsDefaultTimeProfile, timeProfile.TimeProfileId, timeProfile.TimeBackward);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-device rows carry the role id as a string, converted with new Guid,
                        // which throws on a non-Guid value.
                        var objTimeprofiles = sc.QueryNonDeviceTimeProfilesAllRoles(securityNamespaceId, new Guid(path.Id));

                        foreach (var timeProfile in objTimeprofiles)
                        {
                            {
                                if (securityNamespaceConverter.TryGetActionBit(timeProfile.ActionName, out var permBit) 
                                        && returnValue.TryGetValue(new Guid(timeProfile.RoleId), out var obj))
                                {
                                    // As in the per-role query, non-device time profiles get
                                    // timeBackwards 0.
                                    obj.StoreTimeProfile(permBit, timeProfile.IsDefaultTimeProfile, timeProfile.TimeProfileId, 0);
                                }
                            }
                        }
                    }
                    return returnValue;
                }
            }
            throw new ArgumentException($"No security namespace found for resource name: {path.Type}");
        }

        /// <summary>
        /// Applies one resource's updates for a role. It reads the current state through
        /// GetAndCompileSecurityEntries and writes only the differences. Changed permission bits go
        /// to StoreAccessControlEntries, and changed time profiles and priorities go to
        /// UpdateChangedTimeProfiles. Time profiles or priorities absent from an update are left as
        /// stored, since only listed items are compared.
        /// </summary>
        static private void UpdateSecurityEntries(IRestApiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace, ISecurityManagerService securityManagerService,
            string roleId, string resourceName, List<PermissionObjectSecurity> updates, Dictionary<string, string> resourceObjectNames, HashSet<Guid> allConfiguredTimeProfileIds)
        {
            var securityNamespaceConverter = new SecurityNamespaceActionConverter(securityNamespace.NamespaceInfo);

            // new Guid throws FormatException for a path id that is not a Guid; validation does
            // not parse ids, so this is where such an id fails.
            var neededObjectIds = updates.Select(u => new Guid(u.Path.Id)).ToHashSet();
            var neededNamespaceObjects = new Dictionary<string, HashSet<Guid>>();
            neededNamespaceObjects[resourceName] = neededObjectIds;
            // Every update id is pre-filled in the result, so each update below finds a current
            // state even when nothing is stored for it yet.
            var compiledSecurityEntries = GetAndCompileSecurityEntries(requestContext, securityManagerService, roleId, neededNamespaceObjects);

            using (var sc = requestContext.CreateSecurityComponent())
            {
                foreach (var update in updates)
                {
                    // update must be found in compiled security entries, to be able to extract any changes
                    if (compiledSecurityEntries.TryGetValue(new Guid(update.Path.Id), out var dataModelContent))
                    {
                        // Permission writes happen only when the whole mask differs from the
                        // stored one.
                        if (dataModelContent.PermissionMask != update.PermissionMask)
                        {
                            // we have a change:
                            ulong removePermissions = dataModelContent.PermissionMask & (~update.PermissionMask);
                            // Remove holds bits that are set now but cleared in the update, and
                            // add holds bits set only in the update, e.g. current 0b0110 and
                            // update 0b0011 give remove 0b0100 and add 0b0001.
                            ulong addPermissions = (~dataModelContent.PermissionMask) & update.PermissionMask;

                            // An id without a looked-up name leaves objectName null, which is
                            // passed on as is.
                            resourceObjectNames.TryGetValue(update.Path.Id, out var objectName);
                            StoreAccessControlEntries(requestContext, securityNamespace, roleId, resourceName, update.Path.Id, objectName, removePermissions, addPermissions);
                        }

                        List<PermissionTimeprofile> changedProfiles = new();
                        var newPriorities = new Dictionary<ulong, int>();
                        // A null list counts as empty. A profile counts as changed when none is
                        // stored for the same relatedToMask, or its timeBackwards or time profile
                        // id differs; matching uses exact mask equality and takes the first stored
                        // match.
                        foreach (var newTp in (update.TimeProfiles ?? new List<PermissionTimeprofile>()))
                        {
                            var tp = dataModelContent.TimeProfiles?.FirstOrDefault(t => t.RelatedToMask == newTp.RelatedToMask);
                            if (tp == null || tp.TimeBackwards != newTp.TimeBackwards || tp.TimeProfilePath?.Id != newTp.TimeProfilePath?.Id)
                            {
                                changedProfiles.Add(newTp);
                            }
                        }

                        // A priority is recorded when none is stored for its mask or its value
                        // differs; a mask repeated in the update keeps its last value.
                        foreach (var priority in (update.Priorities ?? new List<SecurityPriority>()))
                        {
                            var existing = dataModelContent.Priorities?.FirstOrDefault(p => p.RelatedToMask == priority.RelatedToMask);
                            if (existing != null)
                            {
                                if (priority.Priority != existing.Priority)
                                {
                                    newPriorities[priority.RelatedToMask] = priority.Priority;
                                }
                            }
                            else
                            {
                                newPriorities[priority.RelatedToMask] = priority.Priority;
                            }
                        }

                        // UpdateChangedTimeProfiles is called only when there is at least one
                        // profile or priority to write.
                        if (changedProfiles.Count > 0 || newPriorities.Count > 0)
                        {
                            resourceObjectNames.TryGetValue(update.Path.Id, out var objectName);
                            UpdateChangedTimeProfiles(requestContext, securityNamespace, roleId, update.Path, objectName, changedProfiles, newPriorities);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the add and remove masks into one access control entry per set bit and sends them
        /// in a single security manager call. Both lists non-empty use AddRemovePermissions, a
        /// single non-empty list uses AddPermissions or RemovePermissions, and nothing is sent when
        /// both are empty.
        /// </summary>
        private static void StoreAccessControlEntries(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace,
            string roleId, string resourceName, string id, string objectName, ulong removePermissions, ulong addPermissions)
        {
            List<AccessControlEntry> addEntries = new();
            List<AccessControlEntry> removeEntries = new();

            // i runs from 1 to 39, so mask covers bits 0 through 38, e.g. i = 3 gives 1 << 2 = 4;
            // bits above 38 in either mask produce no entry.
            for (int i = 1; i < 40; i++)
            {
                ulong mask = (ulong)1 << (i - 1);
                if ((addPermissions & mask) != 0)
                {
                    // ConstructACE throws when a set bit has no action in the namespace, which
                    // aborts before any call for this object is made.
                    addEntries.Add(ConstructACE(securityNamespace, roleId, (ulong)mask));
                }
                if ((removePermissions & mask) != 0)
                {
                    removeEntries.Add(ConstructACE(securityNamespace, roleId, (ulong)mask));
                }
            }
            if (addEntries.Count > 0 && removeEntries.Count > 0)
            {
                requestContext.GetService<SecuredSecurityManager>().AddRemovePermissions(requestContext, securityNamespace, id, objectName, addEntries.ToArray(), removeEntries.ToArray());
            }
            else if (addEntries.Count > 0)
            {
                requestContext.GetService<SecuredSecurityManager>().AddPermissions(requestContext, securityNamespace, id, objectName, addEntries.ToArray());
            }
            else if (removeEntries.Count > 0)
            {
                requestContext.GetService<SecuredSecurityManager>().RemovePermissions(requestContext, securityNamespace, id, objectName, removeEntries.ToArray());
            }
        }

        /// <summary>
        /// Finds the action whose PermissionBit equals the single-bit mask and builds an entry for
        /// the role under that action's name; a bit with no matching action throws
        /// InvalidOperationException.
        /// </summary>
        private static AccessControlEntry ConstructACE(IGeminiSecurityNamespace securityNamespace, string roleId, ulong mask)
        {
            var actionDefinition = securityNamespace.NamespaceInfo.Actions.FirstOrDefault(a => a.PermissionBit == mask);
            if (actionDefinition == null)
            {
                throw new InvalidOperationException($"RolePermission: SecurityAction not found for mask {mask}, in NS:{securityNamespace.NamespaceInfo.NamespaceId} - ignored");
            }

            return new AccessControlEntry(actionDefinition.Name, roleId, false);
        }

        /// <summary>
        /// Writes the changed time profiles and priorities for one object and role. Device
        /// namespaces collect both into one list of device time profile entries and send it in a
        /// single call. Other namespaces handle time profiles one at a time, and newPriorities is
        /// not used on that path.
        /// </summary>
        private static void UpdateChangedTimeProfiles(IGeminiRequestContext requestContext, IGeminiSecurityNamespace securityNamespace,
            string roleId, PathDataModel path, string objectName, List<PermissionTimeprofile> changedProfiles, Dictionary<ulong, int> newPriorities)
        {
            if (IsDeviceNamespace(securityNamespace.NamespaceInfo.NamespaceGuid))
            {
                var devicePermissions = new List<AccessControlDeviceTimeProfileEntry>();
                foreach (var timeProfile in changedProfiles)
                {
                    // The Default id, a missing path or an empty id mark the default profile.
                    var isDefaultProfile = timeProfile.TimeProfilePath?.Id == SecurityPermissionDataTranslater.DefaultTimeProfileId || string.IsNullOrEmpty(timeProfile.TimeProfilePath?.Id);
                    // The stored time profile id follows from the request: the Always id maps to
                    // null, a default profile to an empty string, and anything else to the id
                    // itself. For example, a configured profile Guid is stored unchanged with
                    // IsDefaultTimeProfile false.
                    var timeProfileId = timeProfile.TimeProfilePath?.Id == SecurityPermissionDataTranslater.AlwaysTimeProfileId ? null : isDefaultProfile ? string.Empty : timeProfile.TimeProfilePath?.Id;
                    var timeBackwards = timeProfile.TimeBackwards;

                    // The relatedToMask bit is translated to the action id used by the device
                    // store.
                    var actionId = SecurityPermissionDataTranslater.GetActionIdFromMask(securityNamespace, timeProfile.RelatedToMask);

                    devicePermissions.Add(new AccessControlDeviceTimeProfileEntry
                    {
                        ActionId = actionId,
                        TimeProfileId = timeProfileId,
                        TimeBackward = timeBackwards,
                        DeviceId = new Guid(path.Id),
                        IsDefaultTimeProfile = isDefaultProfile,
                        RoleId = new Guid(roleId),
                        Value = "True"
                    });
                }

                // Each priority becomes an entry under the priority action id for its mask, with
                // no time profile, timeBackwards 0, and the number as its value in the invariant
                // culture, e.g. priority 5 becomes the string 5.
                foreach (var priority in newPriorities)
                {
                    var actionId = SecurityPermissionDataTranslater.ConvertPriorityActionId(securityNamespace, priority.Key);
                    devicePermissions.Add(new AccessControlDeviceTimeProfileEntry
                    {
                        ActionId = actionId,
                        TimeProfileId = null,
                        TimeBackward = 0,
                        DeviceId = new Guid(path.Id),
                        IsDefaultTimeProfile = false,
                        RoleId = new Guid(roleId),
                        Value = priority.Value.ToString(CultureInfo.InvariantCulture)
                    });
                }

                // An empty batch makes no call.
                if (devicePermissions.Count > 0)
                {
                    requestContext.GetService<SecuredSecurityManager>().UpdateDeviceTimeProfilePermissions(requestContext, securityNamespace, devicePermissions);
                }
            }
            else
            {
                foreach (var timeProfile in changedProfiles)
                {
                    // A converter is built per profile to turn the relatedToMask bit back into an
                    // action name.
                    var actionName = new SecurityNamespaceActionConverter(securityNamespace.NamespaceInfo).GetActionNameFromBit(timeProfile.RelatedToMask);

                    // The Always id deletes the time profile entry for this action; any other id
                    // adds or updates the entry.
                    if (timeProfile.TimeProfilePath?.Id == SecurityPermissionDataTranslater.AlwaysTimeProfileId)
                    {
                        requestContext.GetService<SecuredSecurityManager>().DeleteAccessControlTimeProfileEntry(requestContext, securityNamespace, path.Id, objectName, roleId, actionName);
                    }
                    else
                    {
                        bool isDefaultProfile = false;
                        string timeProfileId = null;
                        // The Default id sets the default flag with a null id; any other value,
                        // including a missing path, passes its id with the flag cleared.
                        if (timeProfile.TimeProfilePath?.Id == SecurityPermissionDataTranslater.DefaultTimeProfileId)
                        {
                            isDefaultProfile = true;
                        }
                        else
                        {
                            timeProfileId = timeProfile.TimeProfilePath?.Id;
                        }

                        requestContext.GetService<SecuredSecurityManager>().AddUpdateAccessControlTimeProfileEntry(requestContext, securityNamespace, path.Id, objectName, roleId, actionName, timeProfileId, isDefaultProfile);
                    }
                }
            }
        }

        static private bool IsDeviceNamespace(Guid securityNamespaceId)
        {
            return _deviceSecNamespaces.Contains(securityNamespaceId);
        }
        /// <summary>
        /// Expands GetPermissions paths into sets of object Guids per resource name. A
        /// securityNamespaces path stands for all objects in the namespace given by its id, with
        /// disabled devices filtered out. A device group path stands for the members of that group
        /// and its related groups, filed under the device resource name. Any other path is a single
        /// object id. Sets for the same resource name are merged, so duplicates collapse.
        /// </summary>
        static private Dictionary<string, HashSet<Guid>> GroupContentByResourceName(IRestApiRequestContext requestContext, ISecurityManagerService securityManagerService, List<(string, string)> itemIdList)
        {
            var returnValue = new Dictionary<string, HashSet<Guid>>();

            // groupByResourceName is used to verify existance of ids
            var groupByResourceName = new Dictionary<string, HashSet<Guid>>();
            foreach (var itemId in itemIdList)
            {
                // Validate type and id
                var type = itemId.Item1;
                var id = itemId.Item2;

                var resourceName = type;

                var newItemIds = new HashSet<Guid>();

                // Here the id is the namespace Guid and the resource name is derived from it; an
                // id that is empty, not a Guid or unknown throws ArgumentException.
                if (type == "securityNamespaces")
                {
                    resourceName = ConvertSecurityNamespaceIdToResourceName(id);
                    var allObjects = QueryAllObjectsWithinSecurityNamespace(requestContext, securityManagerService, id);
                    var objectsList = FilterEnabledObjects(requestContext, resourceName, allObjects);
                    newItemIds.UnionWith(objectsList);
                }
                else if (IsDeviceGroup(type))
                {
                    var objectsList = QueryAllObjectsFromGroup(requestContext, type, id);
                    newItemIds.UnionWith(objectsList);
                    // Members are filed under the device resource name, e.g. cameraGroups becomes
                    // cameras, so they merge with directly listed cameras.
                    resourceName = _deviceGroupToDeviceName[type];
                }
                else
                {
                    // Guid.Parse throws FormatException for a non-Guid id.
                    var guidId = Guid.Parse(id);

                    newItemIds.Add(guidId);

                    // groupByResourceName is used to verify the existance of all defined objects
                    // The verification only returns the first missing object id, not all at once, hence special handling here
                    if (groupByResourceName.TryGetValue(resourceName, out var list))
                    {
                        list.Add(guidId);
                    }
                    else
                    {
                        groupByResourceName[resourceName] = new HashSet<Guid>() { guidId };
                    }
                }

                // the returnValue contains the consolidated list of all ids given in the incoming path array method
                if (returnValue.TryGetValue(resourceName, out var itemsValue))
                {
                    itemsValue.UnionWith(newItemIds);
                }
                else
                {
                    returnValue[resourceName] = newItemIds;
                }
            }

            // validate existance of all item ids
            foreach (var type in groupByResourceName.Keys)
            {
                // Only directly listed ids are checked for existence here; ids expanded from
                // namespaces and groups come from queries and are not re-verified, and a type with
                // no namespace is rejected.
                if (!SecurityNamespaceResourceNameConverter.TryGetSecurityNamespaceId(type, out var securityNamespaceGuid))
                {
                    throw new System.ArgumentException("Invalid path type: " + type);
                }
                // Only the first missing id is reported, so a request with several missing ids
                // fails naming just one.
                var verifyErrorId = QuerySecurityObjectWithinNamespace(requestContext, securityManagerService, securityNamespaceGuid, groupByResourceName[type]);
                if (!String.IsNullOrEmpty(verifyErrorId))
                {
                    throw new System.ArgumentException("Path id:" + verifyErrorId + " not found within defined resource type: " + type);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Groups SetPermissions entries by their path type, keeping request order within each
        /// group; an entry without a path or type throws ArgumentException.
        /// </summary>
        static private Dictionary<string, List<PermissionObjectSecurity>> GroupRequestByResourceName(List<PermissionObjectSecurity> entries)
        {
            var returnValue = new Dictionary<string, List<PermissionObjectSecurity>>();

            foreach (var item in entries)
            {
                if (item.Path == null || item.Path.Type == null)
                {
                    throw new System.ArgumentException("Invalid path: " + item.Path?.ToString());
                }

                if (returnValue.TryGetValue(item.Path.Type, out var value))
                {
                    value.Add(item);
                }
                else
                {
                    returnValue[item.Path.Type] = new List<PermissionObjectSecurity>() { item };
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Reads the pathArray of a GetPermissions body into (type, id) pairs in request order. A
        /// null body, a missing pathArray, a non-object item or an item lacking id or type throws.
        /// </summary>
        private static List<(string, string)> ParseGetRequest(JObject postContent)
        {
            if (postContent == null)
            {
                throw new ArgumentNullException(nameof(postContent), "Post content cannot be null");
            }

            // Post must contain a "pathArray" 
            if (!postContent.TryGetValue("pathArray", out var pathArrayToken))
            {
                throw new ArgumentException("Post content must contain a 'pathArray' property", nameof(postContent));
            }

            var returnValue = new List<(string, string)>();

            foreach (var item in (pathArrayToken as JArray))
            {
                // Get id and type from the item
                if (item is not JObject jsonObject)
                {
                    throw new ArgumentException("Each item in 'pathArray' must be a JSON object", nameof(postContent));
                }
                var id = jsonObject["id"]?.Value<string>();
                var type = jsonObject["type"]?.Value<string>();
                if (id == null || type == null)
                {
                    throw new ArgumentException("Each item in 'pathArray' must contain 'id' and 'type' properties", nameof(postContent));
                }
                returnValue.Add((type.ToString(), id.ToString()));
            }
            return returnValue;
        }

        /// <summary>
        /// Reads the array of a SetPermissions body, deserializing each element into a
        /// PermissionObjectSecurity by round-tripping it through its JSON text; field checks are
        /// left to GroupRequestByResourceName and ValidateRequest.
        /// </summary>
        private static List<PermissionObjectSecurity> ParseSetRequest(JObject requestBody)
        {
            if (requestBody == null)
            {
                throw new ArgumentNullException(nameof(requestBody), "Post content cannot be null");
            }

            // Post must contain an "array" 
            if (!requestBody.TryGetValue("array", out var arrayToken))
            {
                throw new ArgumentException("Post content must contain an 'array' property", nameof(requestBody));
            }

            var entries = new List<PermissionObjectSecurity>();
            foreach (var entry in (arrayToken as JArray))
            {
                var parsedObject = JsonConvert.DeserializeObject<PermissionObjectSecurity>(entry.ToString());
                entries.Add(parsedObject);
            }
            return entries;
        }

        /// <summary>
        /// Reads the single path object of a GetAllPermissions body; it must be a JSON object with
        /// both id and type.
        /// </summary>
        private static PathDataModel ParseGetAllRequest(JObject postContent)
        {
            if (postContent == null)
            {
                throw new ArgumentNullException(nameof(postContent), "Post content cannot be null");
            }

            // Post must contain a "path" 
            if (!postContent.TryGetValue("path", out var pathToken) || pathToken is not JObject jsonObject)
            {
                throw new ArgumentException("Post content must contain a 'path' object", nameof(postContent));
            }

            // Get id and type from the item
            var id = jsonObject["id"]?.Value<string>();
            var type = jsonObject["type"]?.Value<string>();
            if (id == null || type == null)
            {
                throw new ArgumentException("The item in 'path' must contain 'id' and 'type' properties", nameof(postContent));
            }
            return new PathDataModel()
            {
                Id = id,
                Type = type
            };
        }

        /// <summary>
        /// Lists the object Guids in a security namespace. User-defined events come from the
        /// user-defined event component, leaving out ids in
        /// EventDefinition._external_System_events. Other namespaces come from the security
        /// component, with each entry passed through TrimPath and duplicates collapsing in the set.
        /// A null list from either source yields an empty set.
        /// </summary>
        private static HashSet<Guid> QueryAllObjectsWithinSecurityNamespace(IRestApiRequestContext requestContext, ISecurityManagerService securityManagerService, string securityNamespaceId)
        {
            // When called from GroupContentByResourceName, this id has already passed
            // Guid.TryParse in ConvertSecurityNamespaceIdToResourceName.
            var securityNamespaceGuid = new Guid(securityNamespaceId);

            var securityNamespace = securityManagerService.GetSecurityNamespace(requestContext, securityNamespaceGuid);

            var returnValue = new HashSet<Guid>();
            if (securityNamespaceGuid == SecurityNamespaceIdentifier.UserDefinedEvent)
            {
                using (var udeComponent = requestContext.CreateUserDefinedEventComponent())
                {
                    var idList = udeComponent.QueryUserDefinedEventIds();
                    if (idList != null)
                    {
                        foreach (var entryId in idList)
                        {
                            var guid = new Guid(entryId);
                            if (EventDefinition._external_System_events.Contains(guid))
                            {
                                // Ignore well known event ids
                                continue;
                            }
                            returnValue.Add(guid);
                        }
                    }
                }
                return returnValue;
            }

            using (var securityComponent = requestContext.CreateSecurityComponent())
            {
                // The namespace's UserDefined flag is passed along to the object query.
                var idList = securityComponent.QuerySecurityObjects(securityNamespaceGuid, securityNamespace.NamespaceInfo.UserDefined);
                if (idList != null)
                {
                    if (securityNamespaceGuid == SecurityNamespaceIdentifier.ViewGroup)
                    {
                        // Do not add the root View group
                        var viewGroup = new Guid("4BF8A8B0-54AB-4E82-994F-98D8E9584176");

                        // Entries that TrimPath turns into Guid.Empty are skipped along with the
                        // fixed group id below.
                        foreach (var entryId in idList)
                        {
                            var guid = EffectivePermissionsController.TrimPath(requestContext, entryId);
                            if (guid == viewGroup || guid == Guid.Empty)
                            {
                                // Ignore View group id
                                continue;
                            }
                            returnValue.Add(guid);
                        }
                    }
                    else
                    {
                        returnValue = idList.Select(o => EffectivePermissionsController.TrimPath(requestContext, o)).ToHashSet();
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Only device resource names are filtered, through the device component's list of enabled
        /// devices; other resources get the input set back unchanged.
        /// </summary>
        private static HashSet<Guid> FilterEnabledObjects(IRestApiRequestContext requestContext, string resourceName, HashSet<Guid> allSecurityObjects)
        {
            if (_deviceResourceNames.Contains(resourceName))
            {
                using (var dc = requestContext.CreateDeviceComponent())
                {
                    var objectsList = dc.FilterOnEnabledDevices(allSecurityObjects);
                    return objectsList.Select(o => new Guid(o)).ToHashSet();
                }
            }
            return allSecurityObjects;
        }

        private static bool IsDeviceGroup(string type)
        {
            return _deviceGroupResourceNames.Contains(type);
        }

        /// <summary>
        /// Collects the member device Guids of a device group and of the groups returned for it as
        /// parent and child pairs, or an empty set when none are found.
        /// </summary>
        private static HashSet<Guid> QueryAllObjectsFromGroup(IRestApiRequestContext requestContext, string groupResourceName, string groupId)
        {
            // Conversion from device group to device:
            var resourcePluralName = groupResourceName.Substring(0, groupResourceName.Length - 6);

            // The stripped name is converted to an item type and given the Group suffix before
            // being mapped to the device type used by the group query.
            var groupItemType = new NameConvert().ResourcePluralToItemType(resourcePluralName, true) + "Group";
            var type = DeviceGroupConfigurationApi.ConvertItemTypeToDeviceType(groupItemType);

            using (var dgc = requestContext.CreateDeviceGroupComponent())
            {
                var children = DeviceGroup.QueryDeviceGroupParentAndGroupIdsNonAdmin(requestContext, groupId, type);
                var list = new HashSet<Guid>();
                // The requested group itself is included, so its direct members are returned even
                // when the hierarchy query yields no pairs.
                list.Add(new Guid(groupId));
                foreach (var child in children)
                {
                    // We need to add both parent and the child id. The query above uses the child if to look for the parentId
                    list.Add(child.Item1);
                    list.Add(child.Item2);
                }
                // Members of all collected groups are fetched in one call, with the ids passed as
                // strings.
                var members = dgc.QueryDeviceGroupMembers(list.Select(id => id.ToString()).ToArray());
                if (members != null && members.Length > 0)
                {
                    return members.Select(m => new Guid(m)).ToHashSet();
                }
            }
            return new HashSet<Guid>();
        }

        // Method that verifies that all optained guids given by client have a corresponding object within the security namespace
        // Useful for validating request against
        private static string? QuerySecurityObjectWithinNamespace(IRestApiRequestContext requestContext,
            ISecurityManagerService securityManagerService,
            Guid securityNamespaceGuid, HashSet<Guid> idList)
        {
            // just return argument exception if not found
            _ = securityManagerService.GetSecurityNamespace(requestContext, securityNamespaceGuid);

            // Any id in the verify list is treated as missing; only the first is returned, and
            // null means none was reported.
            using (var securityComponent = requestContext.CreateSecurityComponent())
            {
                var verifyList = securityComponent.VerifySecurityObjects(securityNamespaceGuid, idList);
                if (verifyList != null && verifyList.Count > 0)
                {
                    return verifyList[0];
                }
            }
            return null;
        }

        // Helper method to convert security namespace ID to resource name
        // Throws ArgumentException if the namespace ID is invalid or not found
        private static string ConvertSecurityNamespaceIdToResourceName(string securityNamespaceId)
        {
            // Converts in three steps, each throwing ArgumentException on failure: null or empty,
            // not a Guid, then no resource name for that namespace.
            if (string.IsNullOrEmpty(securityNamespaceId))
            {
                throw new ArgumentException("Security namespace ID cannot be null or empty", nameof(securityNamespaceId));
            }

            if (!Guid.TryParse(securityNamespaceId, out var guid))
            {
                throw new ArgumentException($"Invalid security namespace ID: {securityNamespaceId}", nameof(securityNamespaceId));
            }

            if (!SecurityNamespaceResourceNameConverter.TryGetResourceName(guid, out var resourceName))
            {
                throw new ArgumentException($"No resource name found for security namespace ID: {securityNamespaceId}", nameof(securityNamespaceId));
            }

            return resourceName;
        }

        /// <summary>
        /// Accepts the Always id, the Default id, and null or empty; any other value must parse as
        /// a Guid, or new Guid throws FormatException, and must be among the configured time
        /// profile ids.
        /// </summary>
        private static void CheckValidTimeProfileId(string idString, HashSet<Guid> allConfiguredTimeProfileIds)
        {
            if (idString != SecurityPermissionDataTranslater.AlwaysTimeProfileId 
                && idString != SecurityPermissionDataTranslater.DefaultTimeProfileId 
                && !String.IsNullOrEmpty(idString)
                && !allConfiguredTimeProfileIds.Contains(new Guid(idString)))
            {
                throw new ArgumentException($"TimeProfile id {idString} not found in system");
            }
        }
        #endregion Internal methods to convert and deliver data

        #region Rest API methods
        /// <summary>
        /// Rest API method for retrieving the permissions of all roles on one object
        /// </summary>
        [HttpPost]
        public IHttpActionResult Post([FromBody] JObject postContent)
        {
            // The request context is disposed when the action returns.
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {

                var securityManagerService = requestContext.GetService<SecurityManagerService>();
                // Only administrators may read; other callers get 401 before the body is parsed.
                if (!securityManagerService.IsAdministrator(requestContext))
                {
                    return Unauthorized();
                }

                using (requestContext.CreateSecurityComponent())
                {
                    // The task query parameter picks the operation; only GetAllPermissions is
                    // served by this overload.
                    var task = requestContext.RestApiRequestParameters.Task;

                    if (task == "GetAllPermissions")
                    {
                        var path = ParseGetAllRequest(postContent);

                        var permissionObjects = GetAndCompileAllSecurityEntries(requestContext, securityManagerService, path);

                        var AllPermissions = new List<object>();
                        foreach (var entry in permissionObjects)
                        {
                            // ExpandoObject lets timeProfiles and priorities be left out of the
                            // JSON entirely when empty, instead of appearing as empty or null
                            // values.
                            dynamic AllPermission = new ExpandoObject();
                            dynamic permissionEntry = new ExpandoObject();
                            // Each entry's path names a role, so the response lists the roles
                            // holding permissions on the object, e.g. a role with one stored
                            // action gets an entry whose permissionMask is that single bit.
                            permissionEntry.type = "roles";
                            permissionEntry.id = entry.Key.ToString();

                            AllPermission.path = permissionEntry;
                            AllPermission.permissionMask = entry.Value.PermissionMask;
                            if (entry.Value.TimeProfiles != null && entry.Value.TimeProfiles.Count > 0)
                            {
                                AllPermission.timeProfiles = entry.Value.TimeProfiles;
                            }
                            if (entry.Value.Priorities != null && entry.Value.Priorities.Count > 0)
                            {
                                AllPermission.priorities = entry.Value.Priorities;
                            }

                            AllPermissions.Add(AllPermission);
                        }
                        // The result is wrapped under array, the same key that the set request
                        // reads.
                        var returnValue = new Dictionary<string, object>
                        {
                            { "array", AllPermissions },
                        };
                        return Ok(returnValue);
                    }
                    else
                    {
                        return BadRequest("Unknown task");
                    }
                }
            }
        }

        /// <summary>
        /// Rest API method for retrieving and setting the permissions, timeprofiles and priorities of a role
        /// </summary>
        [HttpPost]
        public IHttpActionResult Post([FromBody] JObject postContent, string roleId)
        {
            using (var requestContext = _requestContextFactory.GetRequestContext(Request))
            {
                // The role id check runs before the administrator check, so a missing id throws
                // for any caller.
                if (String.IsNullOrEmpty(roleId))
                {
                    throw new ArgumentException("Role id is required");
                }

                var securityManagerService = requestContext.GetService<SecurityManagerService>();
                if (!securityManagerService.IsAdministrator(requestContext))
                {
                    return Unauthorized();
                }

                // A role id that does not resolve to a role throws before the body is parsed.
                var role = Role.QueryRoleById(requestContext, roleId);
                if (role == null)
                {
                    throw new ArgumentException("Role does not exists");
                }

                using (requestContext.CreateSecurityComponent())
                {
                    var task = requestContext.RestApiRequestParameters.Task;

                    if (task == "GetPermissions")
                    {
                        var itemIdList = ParseGetRequest(postContent);
                        // Verifies directly listed ids and expands namespace and group paths
                        // before the read.
                        var groupedByResourceName = GroupContentByResourceName(requestContext, securityManagerService, itemIdList);
                        var requestResult = GetAndCompileSecurityEntries(requestContext, securityManagerService, roleId, groupedByResourceName);

                        var requestResultItems = new List<object>();
                        // Each object's compiled entry is returned as is, including empty entries
                        // for objects with nothing stored.
                        foreach (var item in requestResult)
                        {
                            requestResultItems.Add(item.Value);
                        }
                        var returnValue = new Dictionary<string, object>
                        {
                            { "array", requestResultItems },
                        };
                        return Ok(returnValue);
                    }
                    else if (task == "SetPermissions")
                    {
                        var entries = ParseSetRequest(postContent);
                        var groupedByResourceName = GroupRequestByResourceName(entries);

                        // Configured time profile ids are loaded once and shared by validation and
                        // the updates.
                        var allConfiguredTimeProfileIds = TimeProfile.QueryTimeProfileIds(requestContext).Select(p => new Guid(p)).ToHashSet();

                        // Validation covers every resource before any write, so an invalid entry
                        // anywhere rejects the request before anything is changed.
                        ValidateRequest(requestContext, securityManagerService, groupedByResourceName, allConfiguredTimeProfileIds);

                        foreach (var resourceName in groupedByResourceName.Keys)
                        {
                            var requestContentIds = groupedByResourceName[resourceName].Select(e => e.Path.Id).ToHashSet();
                            // ValidateRequest has already thrown for resource names without a
                            // namespace, so the ignored result here is true.
                            SecurityNamespaceResourceNameConverter.TryGetSecurityNamespaceId(resourceName, out var securityNamespaceGuid);
                            var securityNamespace = securityManagerService.GetSecurityNamespace(requestContext, securityNamespaceGuid);
                            // Names are looked up by the raw id strings from the request, the same
                            // keys UpdateSecurityEntries uses for its name lookups.
                            var objectNames = GetObjectNames(requestContext, securityNamespace, resourceName, requestContentIds);

                            UpdateSecurityEntries(requestContext, securityNamespace, securityManagerService, roleId, resourceName, groupedByResourceName[resourceName], objectNames, allConfiguredTimeProfileIds);
                        }

                        // Success returns 200 with no body.
                        return Ok();
                    }
                    else
                    {
                        // Any other task value gets 400.
                        return BadRequest("Unknown task");
                    }
                }
            }
        }
        #endregion Rest API methods
    }
}
