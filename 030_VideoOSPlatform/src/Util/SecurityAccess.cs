using System;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Access to the permissions of the logged-on user.
    /// </summary>
    public static class SecurityAccess
    {
        /// <summary>
        /// Id of the built-in Administrators role.
        /// </summary>
        public static readonly Guid AdministratorRoleId = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc");

        /// <summary>
        /// Set when permissions were changed locally and must be written back to the server.
        /// </summary>
        public static bool Dirty { get; set; }
    }
}
