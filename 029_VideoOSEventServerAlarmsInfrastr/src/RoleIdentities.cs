/*
 * Holds a role id with its list of identities. The constructor stores both as given, and both stay
 * settable.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    public class RoleIdentities
    {
        public String RoleId { get; set; }
        public List<Identity> Identities { get; set; }

        public RoleIdentities(string roleId, List<Identity> identities)
        {
            RoleId = roleId;
            Identities = identities;
        }
    }
}
