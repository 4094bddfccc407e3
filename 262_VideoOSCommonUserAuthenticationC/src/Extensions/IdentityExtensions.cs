using System;
using VideoOS.Common.UserAuthenticationCache.User;
using VideoOS.Management.Common;

namespace VideoOS.Common.UserAuthenticationCache.Extensions
{
    internal static class IdentityExtensions
    {
        /// <summary>
        /// Sid and LocalSid both take the identity's SID; Name is "domain\account". The identity
        /// type maps to the user type of the same name.
        /// </summary>
        public static IUser ToUser(this Identity identity)
        {
            return new User.User
            {
                Name = identity.DomainAccountName,
                Sid = identity.Sid,
                LocalSid = identity.Sid,
                Deleted = identity.Deleted,
                Description = identity.Description,
                DisplayName = identity.DisplayName,
                DistinguishedName = identity.DistinguishedName,
                MemberOf = identity.MemberOf,
                Members = identity.Members,
                Type = Enum.TryParse(identity.Type.ToString(), out UserType type) ? type : UserType.UnknownIdentityType
            };
        }
    }
}
