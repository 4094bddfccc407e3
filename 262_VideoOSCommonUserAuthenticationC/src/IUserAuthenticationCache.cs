/*
 * Public contract for the combined cache: validate a user's credentials or a token, check a
 * permission, and reach the user cache, with Dispose releasing all of it.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.Cache;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Common.UserAuthenticationCache.Validation;

namespace VideoOS.Common.UserAuthenticationCache
{
    public interface IUserAuthenticationCache : IDisposable
    {
        IUserCache Cache { get; }

        IUser ValidateCredential(IUser user);

        IUser ValidateToken(string tokenString);

        bool HasPermission(IUser user, string securityNamespace, string permission);
    }
}
