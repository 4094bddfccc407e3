/*
 * Performs a request with a token string against a given Uri and returns an IUser.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    internal interface ITokenValidator
    {
        IUser DoRequest(Uri uri, string tokenString);
    }
}
