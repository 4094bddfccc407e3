/*
 * Stores each role's identity list in a synchronized collection keyed by role id. AddIdentities
 * wraps the role id and its identities in a RoleIdentities, and GetKeyForItem throws
 * ArgumentException for a null item.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Event.Server.Alarm
{
    class AlarmSecurityCache : SynchronizedKeyedCollection<string, RoleIdentities>
    {
        public void AddIdentities(string roleId, List<Identity> identities)
        {
            Add(new RoleIdentities(roleId, identities));
        }

        protected override string GetKeyForItem(RoleIdentities roleIdentities)
        {
            if (roleIdentities == null)
            {
                throw new System.ArgumentException("roleIdentities");
            }
            return roleIdentities.RoleId;
        }
    }
}
