/*
 * Finds, among a set of users, the access control user for a given system or for a given access
 * control element. Both methods return the first match in enumeration order, or null when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Domain.Repository;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    public class AccessControlUserIdUtilities : IAccessControlUserIdUtilities
    {
        public IUser FindAccessControlUserIdBySystemId(IEnumerable<IUser> userIds, Guid acSystemId)
        {
            if (userIds == null) throw new ArgumentNullException(nameof(userIds));

            foreach (var u in userIds)
            {
                if (u.SystemId == acSystemId && u.Type == UserType.AccessControlUser)
                {
                    return u;
                }
            }

            return null;
        }

        public IUser FindAccessControlUserIdByItemId(IUser[] userIds, string itemId)
        {
            if (userIds == null) throw new ArgumentNullException(nameof(userIds));
            // Unlike the system-id lookup, this method throws on an empty array instead of
            // returning null.
            if (userIds.Length == 0) throw new ArgumentException("userIds does not contain any elements", nameof(userIds));
            if (itemId == null) throw new ArgumentNullException(nameof(itemId));

            // Check if id is guid
            if (!Guid.TryParse(itemId, out var item))
            {
                return null;
            }

            foreach (var u in userIds)
            {
                if (u.Type == UserType.AccessControlUser)
                {
                    // Users whose system the manager does not know are skipped. The first access
                    // control user whose system manager resolves the element wins.
                    var acSystem = AccessControlManager.Instance.GetAccessControlSystem(u.SystemId);
                    if (acSystem != null)
                    {
                        if (acSystem.GetAccessControlSystemManager().GetAccessControlElement(item) != null)
                        {
                            return u;
                        }
                    }
                }
            }

            return null;
        }
    }
}
