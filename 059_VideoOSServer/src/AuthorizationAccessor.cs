using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;
using VideoOS.Server.Properties;
using VideoOS.Utilities;
using VideoOS.Utilities.Database;
using VideoOS.Vms.Types;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server
{
    /// <summary>
    /// Provides APIs to access information from the Authorization subsystem.
    /// </summary>
    internal sealed class AuthorizationAccessor
    {
        /// <summary>
        /// Returns true if the given user <paramref name="userSid"/> is a member of the System Administrator role.
        /// </summary>
        /// <param name="userSid">Security identifier of the user to check.</param>
        /// <returns>True if the user is a member of the System Administrator role, false otherwise.</returns>
        public static bool IsAdministrator(string userSid)
        {
            // Membership is checked against the administrator role id in string form, using the
            // identity cache rather than a fresh query.
            return IdentityCache.IsMember(userSid, SecurityManager.AdministratorRoleId.ToString());
        }

        /// <summary>
        /// Returns true if the given user <paramref name="userSid"/> exists.
        /// </summary>
        /// <param name="userSid">Security identifier of the user to check.</param>
        /// <returns>True if the user exists, false otherwise.</returns>
        public static bool IsMember(string userSid)
        {
            // Membership is not needed to prove the user exists, so the lookup asks for the
            // identity without it.
            Identity result = IdentityCache.ReadIdentityFromCache(userSid, QueryMembership.None);
            // The user is treated as existing only when the cache returns an identity; a null
            // result means not found.
            return result != null;
        }
    }
}
