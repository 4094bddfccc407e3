/*
 * Disposable contract that validates a token string and returns the matching IUser.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    internal interface ITokenValidation : IDisposable
    {
        IUser Validate(string tokenString);
    }
}
