/*
 * Keeps access control group membership and the security object map in step, and answers read and
 * write permission questions for access control objects. Adding writes membership records first
 * and then registers security objects under the group. Removal unregisters first and then deletes
 * the records. Security registration failures are logged and swallowed, so membership changes go
 * through even when the security service fails. Ids passed to the security service are upper-cased
 * invariantly, so registrations, removals and permission lookups match whatever casing callers
 * use, and administrators pass every check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl
{
    internal static class GroupMemberUtility
    {
        /// <summary>
        /// Writes the membership record, then registers the member under the group. A failure in
        /// the second step is only logged.
        /// </summary>
        internal static void AddMember(IGeminiRequestContext requestContext, string groupId, string memberId)
        {
            AccessControlMember.AddAccessControlMember(requestContext, groupId, memberId);
            AddSecurityObject(requestContext, groupId, memberId);
        }

        /// <summary>
        /// When groupId is null, the owning group is looked up from the member's membership record
        /// before anything is removed.
        /// </summary>
        internal static void RemoveMember(IGeminiRequestContext requestContext, IMIPObjectProxy drarivelObjectProxy, string groupId, string memberId)
        {
            groupId ??= LookupGroupId(requestContext, memberId);

            RemoveSecurityObject(requestContext, groupId, memberId);
            AccessControlMember.RemoveAccessControlMember(requestContext, groupId, memberId);
        }
        
        /// <summary>
        /// Writes all membership records, then registers all security objects in one batch. A
        /// failing membership write throws before any security object is registered.
        /// </summary>
        internal static void AddMembers(IGeminiRequestContext requestContext, string groupId, string selectedMember, List<Guid> memberIds)
        {
            foreach (var it in memberIds)
            {
                AccessControlMember.AddAccessControlMember(requestContext, groupId, it.ToString());
            }
            // A single failure stops registering the remaining members, since the try wraps the
            // whole loop. The ids and parentId are upper-cased.
            AddSecurityObjects(requestContext, groupId, memberIds);
        }
        
        /// <summary>
        /// Unregisters the security objects before deleting the membership records, the reverse of
        /// AddMembers. groupId is used for the record deletion and the log message.
        /// </summary>
        internal static void RemoveMembers(IGeminiRequestContext requestContext, IMIPObjectProxy drarivelObjectProxy, string groupId, string selectedMemberId, List<Guid> memberIds)
        {
            RemoveSecurityObjects(requestContext, groupId, memberIds);
            foreach (var it in memberIds)
            {
                AccessControlMember.RemoveAccessControlMember(requestContext, groupId, it.ToString());
            }
        }

        /// <summary>
        /// Returns the member ids recorded for the group, in the order the query gives them.
        /// </summary>
        internal static List<Guid> QueryMembersInGroup(IGeminiRequestContext requestContext, string groupId)
        {
            return AccessControlMember.QueryAccessControlMembers(requestContext, groupId).Select(m => m.MemberId).ToList();
        }
        
        /// <summary>
        /// The result starts with the object's own id, without a permission check. It then adds the
        /// first object of each direct child server group whose id parses as a Guid and is
        /// readable. Only one level is searched. For example, an object O under server group S,
        /// whose children are C1 holding [A, B] and C2 holding none, gives [O, A] if A is readable.
        /// </summary>
        internal static List<Guid> CollectAllACUnitChildren(IGeminiRequestContext requestContext, IMIPObjectProxy drarivelObjectProxy, DRARIVELObject drarivelObject)
        {
            // Kind is compared exactly, including case.
            if (drarivelObject == null || drarivelObject.Kind != Constants.AccessControlSourceItemKind)
                throw new ArgumentException("Selected item not found, or is not an Access Control object");
            
            // collect all DRARIVEL Objects (description and sub-folders)
            var result = new List<Guid>(){new Guid(drarivelObject.Id)};
            var serverGroupId = drarivelObject.RelationIds
                    .Split(';')
                    .FirstOrDefault()
                    ?.Trim();
            // The child lookup uses the same DRARIVELObjectGroup structure type as the server
            // group proxy.
            var subServerGroups = DRARIVELServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.DRARIVELObjectGroup, serverGroupId);
            foreach (var serverGroup in subServerGroups)
            {
                var thisDrarivelObjects = drarivelObjectProxy.QueryDRARIVELObjects(requestContext, serverGroup.Id);
                // Child server groups with no DRARIVEL object are skipped.
                if (thisDrarivelObjects.Length < 1)
                {
                    continue;
                }
                var thisId = thisDrarivelObjects[0].Id;
                // The parsed, trimmed Guid is stored, but the permission check receives the
                // untrimmed id.
                if(Guid.TryParse(thisId.Trim(), out var trimId) && HasPermission(requestContext, thisId))
                    result.Add(trimId);
            }

            return result;
        }
        
        
        private static string LookupGroupId(IGeminiRequestContext requestContext, string memberId)
        {
            return AccessControlMember.QueryOwningGroupId(requestContext, memberId);
        }

        /// <summary>
        /// Registers the member with the group as its parent in the access control namespace.
        /// </summary>
        private static void AddSecurityObject(IGeminiRequestContext requestContext, string groupId, string memberId)
        {
            try
            {
                requestContext.GetSecurityManagerService().RegisterSecurityObject(requestContext, Constants.AccessControlSecurityNamespace, memberId.ToUpperInvariant(), groupId.ToUpperInvariant());
            }
            catch (Exception e)
            {
                GeminiTrace.Error("AccessControl: Failed to register security object for group: " + groupId + ", member: " + memberId, e);
            }
        }

        /// <summary>
        /// groupId appears only in the log message. Unregistering is keyed by member id alone.
        /// </summary>
        private static void RemoveSecurityObject(IGeminiRequestContext requestContext, string groupId, string memberId)
        {
            try
            {
                requestContext.GetSecurityManagerService().UnregisterSecurityObject(requestContext, Constants.AccessControlSecurityNamespace, memberId.ToUpperInvariant());
            }
            catch (Exception e)
            {
                GeminiTrace.Error("AccessControl: Failed to unregister security object for group: " + groupId + ", member: " + memberId, e);
            }
        }

        /// <summary>
        /// Gets the security service once and reuses it for every member.
        /// </summary>
        private static void AddSecurityObjects(IGeminiRequestContext requestContext, string parentId, List<Guid> memberIds)
        {
            try
            {
                var securityService = requestContext.GetSecurityManagerService();
                foreach (var memberId in memberIds)
                {
                    securityService.RegisterSecurityObject(requestContext, Constants.AccessControlSecurityNamespace, memberId.ToString().ToUpperInvariant(), parentId.ToUpperInvariant());
                }
            }
            catch (Exception e)
            {
                GeminiTrace.Error("AccessControl: Failed to register security object for group: " + parentId, e);
            }
        }

        /// <summary>
        /// parentId appears only in the log message.
        /// </summary>
        private static void RemoveSecurityObjects(IGeminiRequestContext requestContext, string parentId, List<Guid> memberIds)
        {
            try
            {
                var securityService = requestContext.GetSecurityManagerService();
                foreach (var memberId in memberIds)
                {
                    // Upper-cased to match the ids used when registering and when checking
                    // permission.
                    securityService.UnregisterSecurityObject(requestContext, Constants.AccessControlSecurityNamespace, memberId.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant());
                }
            }
            catch (Exception e)
            {
                GeminiTrace.Error("AccessControl: Failed to unregister security object for group: " + parentId, e);
            }
        }

        /// <summary>
        /// Administrators are allowed without a lookup. Otherwise the member's full path in the
        /// security map is resolved and checked for GENERIC_READ. Any exception, including for ids
        /// never registered, is logged and read as no permission.
        /// </summary>
        internal static bool HasPermission(IGeminiRequestContext requestContext, string memberId)
        {
            if (requestContext.GetSecurityManagerService().IsAdministrator(requestContext))
            {
                return true;
            }
            try
            {
                var path = requestContext.SecurityObjectMapCache.GetFullPath(requestContext, Constants.AccessControlSecurityNamespace, memberId.ToUpperInvariant());
                return requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, Constants.AccessControlSecurityNamespace, "GENERIC_READ", path, true);
            }
            catch (Exception e)
            {
                GeminiTrace.Error("AccessControl: could not check HasPermission for " + memberId, e);
                return false;
            }
        }

        /// <summary>
        /// Returns nothing. Denial is reported by CheckObjectPermission for GENERIC_WRITE, and
        /// unlike HasPermission, exceptions here are not caught.
        /// </summary>
        internal static void HasManagementPermission(IGeminiRequestContext requestContext, string memberId)
        {
            if (requestContext.GetSecurityManagerService().IsAdministrator(requestContext))
            {
                return;
            }
            var path = requestContext.SecurityObjectMapCache.GetFullPath(requestContext, Constants.AccessControlSecurityNamespace, memberId.ToUpperInvariant());
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, Constants.AccessControlSecurityNamespace, "GENERIC_WRITE", path);
        }
    }
}
