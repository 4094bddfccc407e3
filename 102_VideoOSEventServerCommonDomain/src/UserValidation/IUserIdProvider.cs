/*
 * Resolves a user name to an IUser.
 */
#region

using VideoOS.Common.UserAuthentication;

#endregion

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public interface IUserIdProvider
    {
        IUser Get(string userName);
    }
}
