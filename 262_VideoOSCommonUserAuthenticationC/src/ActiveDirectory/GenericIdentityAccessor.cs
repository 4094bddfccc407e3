/*
 * Builds an identity without any directory lookup, using only the SID, domain, user name and
 * account type given at construction. The account and display names both take the user name, and
 * the distinguished name and description are empty strings. includeMembers is ignored, so a group
 * comes back with no members.
 */
using VideoOS.Common.UserAuthenticationCache.Interop;
using VideoOS.Management.Common;

namespace VideoOS.Common.UserAuthenticationCache.ActiveDirectory
{
    internal class GenericIdentityAccessor : IdentityAccessor
    {
        public GenericIdentityAccessor(string sid, string domain, string userName, NativeMethods.AccountType accountType)
            : base(sid, domain, userName, accountType){ }


        public override Management.Common.Identity QueryIdentity(bool includeMembers)
        {
            var identity =  new Management.Common.Identity
            {
                AccountName = _userName,
                DisplayName = _userName,
                DistinguishedName = string.Empty,
                Description = string.Empty,
                Domain = _domain,
                Sid = _sid
            };

            // Well-known groups map to WindowsGroup like ordinary groups, and any other account
            // type becomes UnknownIdentityType.
            switch (_accountType)
            {
                case NativeMethods.AccountType.SidTypeUser:
                    identity.Type = IdentityType.WindowsUser;
                    break;
                case NativeMethods.AccountType.SidTypeGroup:
                case NativeMethods.AccountType.SidTypeWellKnownGroup:
                    identity.Type = IdentityType.WindowsGroup;
                    break;
                default:
                    identity.Type = IdentityType.UnknownIdentityType;
                    break;
            }
            return identity;
        }
    }
}
