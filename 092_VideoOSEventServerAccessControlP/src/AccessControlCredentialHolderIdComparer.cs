/*
 * Treats two credential holders as equal when their AccessControlCredentialHolderId values match,
 * so hash-based collections dedupe holders by id whatever their other fields hold.
 */
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    public sealed class AccessControlCredentialHolderIdComparer : IEqualityComparer<AccessControlCredentialHolder>
    {
        public bool Equals(AccessControlCredentialHolder x, AccessControlCredentialHolder y)
        {
            // Reference-equal pairs, including two nulls, are equal. A single null never equals a
            // non-null holder.
            if (x == y)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            return x.AccessControlCredentialHolderId == y.AccessControlCredentialHolderId;
        }

        public int GetHashCode(AccessControlCredentialHolder obj)
        {
            if (obj == null)
            {
                return 0;
            }
            return obj.AccessControlCredentialHolderId.GetHashCode();
        }
    }
}
