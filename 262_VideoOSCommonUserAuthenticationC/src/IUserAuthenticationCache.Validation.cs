/*
 * Public entry point that validates a token string or a user's credentials into an IUser and
 * checks named permissions in a namespace.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache
{
    public interface IUserAuthenticationCache : IDisposable   
    {
        IUser ValidateToken(string tokenString);
        IUser ValidateCredential(IUser user);
        bool HasPermission(IUser user, string securityNamespace, string permission);
    }
}
