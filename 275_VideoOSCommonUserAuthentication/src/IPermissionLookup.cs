namespace VideoOS.Common.UserAuthentication
{
    using System;

    /// <summary>
    /// Administrators are granted every permission without a lookup.
    /// </summary>
    internal interface IPermissionLookup : IDisposable
    {
        /// <summary>
        /// Performs a lookup (from cache if found, or by asking the SecurityService if not found) to check if the
        /// given user has a given permission.
        /// </summary>
        /// <param name="user">The user to check permission for.</param>
        /// <param name="securityNamespace">The security namespace of the item to check permission for.</param>
        /// <param name="permission">The permission to check.</param>
        /// <returns>True if <paramref name="user"/> is granted <paramref name="permission"/>, otherwise false.</returns>
        bool HasPermission(IUser user, string securityNamespace, string permission);
    }
}
