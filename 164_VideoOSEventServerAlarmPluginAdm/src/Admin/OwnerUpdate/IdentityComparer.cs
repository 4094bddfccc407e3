/*
 * Treats identities as equal when their Sid values are equal with ==, and hashes a null Sid to 0.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.OwnerUpdate
{
    public class IdentityComparer : IEqualityComparer<Identity>
    {
        public bool Equals(Identity x, Identity y)
        {
            return x.Sid == y.Sid;
        }

        public int GetHashCode(Identity obj)
        {
            object sid = obj.Sid;
            return sid == null ? 0 : sid.GetHashCode();
        }
    }
}
