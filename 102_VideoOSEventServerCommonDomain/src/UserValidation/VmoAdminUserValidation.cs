/*
 * Credential validation that accepts only administrators: the synchronous Validate returns null
 * for a failed or non-administrator user, while the inherited ValidateAsync does not apply this
 * check.
 */
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Domain.UserValidation
{
    public class VmoAdminUserValidation : VmoCredentialValidation
    {
        public VmoAdminUserValidation(IUserAuthentication userValidator, IUserAuthenticationAsync userValidatorAsync, IUserIdProvider userIdProvider)
            : base(userValidator, userValidatorAsync, userIdProvider)
        {
        }

        public override IUser Validate()
        {
            var user = base.Validate();

            if (user == null || user.IsAdministrator == false)
                return null;

            return user;
        }
    }
}
