/*
 * Abstract base for credential checks: subclasses supply sync and async Validate and share
 * CreateUserId, which resolves a user name through the provider required non-null at construction.
 */
using System.Threading.Tasks;
using VideoOS.Common.UserAuthentication;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public abstract class CredentialValidation
    {
        private readonly IUserIdProvider _userIdProvider;

        public abstract IUser Validate();
        public abstract Task<IUser> ValidateAsync();

        protected CredentialValidation(IUserIdProvider userIdProvider)
        {
            userIdProvider.NullCheck();
            _userIdProvider = userIdProvider;
        }

        protected IUser CreateUserId(string userName)
        {
            return _userIdProvider.Get(userName);
        }
    }
}
