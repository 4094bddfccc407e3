/*
 * Disposable contract that checks whether a user holds a named permission in a security namespace.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    internal interface IPermissionLookup : IDisposable
    {
        bool HasPermission(IUser user, string securityNamespace, string permission);
    }
}
