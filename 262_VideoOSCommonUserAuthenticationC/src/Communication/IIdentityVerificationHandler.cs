/*
 * Verifies an IUser and returns the resulting management Identity, with separate methods for basic
 * users and for credentials.
 */
using VideoOS.Common.UserAuthenticationCache.ActiveDirectory;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Management.Common;

namespace VideoOS.Common.UserAuthenticationCache.Communication
{
    internal interface IIdentityVerificationHandler
    {
        Identity VerifyBasicUser(IUser user);
        Identity VerifyCredential(IUser user);
    }
}
