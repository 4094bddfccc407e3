/*
 * Disposable contract that validates a user's credentials and returns the resulting IUser.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    internal interface ICredentialValidation : IDisposable
    {
        IUser Validate(IUser user);
    }
}
