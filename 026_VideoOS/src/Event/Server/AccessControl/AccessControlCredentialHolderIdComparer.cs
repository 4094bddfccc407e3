/*
 * Lets hash-based collections treat two credential holders as equal when their
 * AccessControlCredentialHolderId values match, whatever their other fields hold.
 */
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.Event.Server.AccessControl
{
    internal class AccessControlCredentialHolderIdComparer : IEqualityComparer<AccessControlCredentialHolder>
    {
        public bool Equals(AccessControlCredentialHolder x, AccessControlCredentialHolder y)
        {
            if (ReferenceEquals(x, y))
                return true;

            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            return x.AccessControlCredentialHolderId.Equals(y.AccessControlCredentialHolderId);
        }

        public int GetHashCode(AccessControlCredentialHolder obj)
        {
            // A null holder hashes to 0, which matches Equals treating two nulls as equal.
            if (ReferenceEquals(obj, null))
                return 0;

            return obj.AccessControlCredentialHolderId.GetHashCode();
        }
    }
}
