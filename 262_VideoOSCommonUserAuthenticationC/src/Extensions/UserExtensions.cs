using System;
using System.Linq;
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache.Extensions
{
    internal static class UserExtensions
    {
        /// <summary>
        /// Membership of this role makes a user an administrator, whom PermissionLookup grants
        /// every permission.
        /// </summary>
        private static readonly Guid AdministratorsRole = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc");

        public static bool IsAdministrator(this IUser user)
        {
            return user.Roles != null && user.Roles.Contains(AdministratorsRole);
        }
    }
}
