using System;
using VideoOS.Server.Properties;

namespace VideoOS.Server
{
    /// <summary>
    /// Security checks and account name handling of the server's own interfaces.
    /// </summary>
    internal static class VmoSecurityManager
    {
        /// <summary>
        /// Refuses a user <paramref name="userSid"/> who is not a member of the administrator role.
        /// </summary>
        /// <exception cref="UnauthorizedAccessException">The user is not an administrator.</exception>
        internal static void IsAdministrator(string userSid)
        {
            if (!AuthorizationAccessor.IsAdministrator(userSid))
                throw new UnauthorizedAccessException(Resources.UnauthorizedAccessException);
        }

        /// <summary>
        /// Splits "domain\user" (or "domain/user") into its domain and user; a name without a
        /// domain gives a null domain.
        /// </summary>
        internal static void ParseIdentityName(string name, out string domain, out string user)
        {
            domain = null;
            int slashIndex = name.IndexOfAny(new[] { '\\', '/' });
            if (slashIndex < 0)
            {
                user = name;
                return;
            }

            domain = name.Substring(0, slashIndex).Trim();
            user = name.Substring(slashIndex + 1);
        }
    }
}
