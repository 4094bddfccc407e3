using VideoOS.Management.Common;
using VideoOS.Management.Common.Interfaces;
using VideoOS.Server.Security.Identity;
using VideoOS.Server.Security.Roles;
using VideoOS.Server.Security.Security;
using VideoOS.Server.Security.AccessVerification;
using VideoOS.Utilities;
using VideoOS.Server.Monitoring;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server
{
    /// <summary>
    /// ServerCallContext provides call-context information about the
    /// user on whose behalf the server is acting.
    /// </summary>
    internal static class ServerCallContext
    {
        /// <summary>
        /// Reads the identity from the cache with recursive membership, so groups nested inside
        /// groups are included.
        /// </summary>
        internal static Identity GetCallingUser(string userSid)
        {
           return IdentityCache.ReadIdentityFromCache(userSid, QueryMembership.Expanded);
        }
    }
}
