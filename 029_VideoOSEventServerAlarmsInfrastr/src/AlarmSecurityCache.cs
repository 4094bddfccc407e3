/*
 * Caches RoleIdentities keyed by role id in a SynchronizedKeyedCollection: AddIdentities wraps a
 * role id and its identity list, and GetKeyForItem hands the collection each item's RoleId as its
 * key.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    internal sealed class AlarmSecurityCache : SynchronizedKeyedCollection<string, RoleIdentities>
    {
        public void AddIdentities(string roleId, List<Identity> identities)
        {
            Add(new RoleIdentities(roleId, identities));
        }

        protected override string GetKeyForItem(RoleIdentities roleIdentities)
        {
            // A null item is rejected before RoleId is read.
            if (roleIdentities == null)
                throw new ArgumentException(nameof(roleIdentities));
            return roleIdentities.RoleId;
        }
    }
}
