/*
 * Pairs a role id with the list of identities found for it; both properties remain writable after
 * construction.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Event.Server.Alarm
{
    public class RoleIdentities
    {
        public string RoleId { get; set; }
        public List<Identity> Identities { get; set; }

        public RoleIdentities(string roleId, List<Identity> identities)
        {
            RoleId = roleId;
            Identities = identities;
        }
    }
}
