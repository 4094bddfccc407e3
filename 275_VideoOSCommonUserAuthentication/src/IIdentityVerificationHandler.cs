/*
 * Contract for turning a user, or a SID string, into a security service Identity, in three
 * different ways.
 */
namespace VideoOS.Common.UserAuthentication
{
    using WebService.Common.SecurityService;

    internal interface IIdentityVerificationHandler
    {
        Identity VerifyBasicUser(IUser user);

        Identity VerifyCredential(IUser user);

        Identity VerifySid(string sid);
    }
}
