/*
 * Builds an Identity purely from the SID, domain and account name passed in, without querying any
 * directory.
 */
using System;

using VideoOS.Management.Common;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// This accessor is used for retrieving unknown objects, such as Dial-up users
    /// </summary>
    class GenericIdentityAccessor : IdentityAccessor
    {
        public GenericIdentityAccessor(string sid, string domain, string userName, AccountType accountType)
            : base(sid, domain, userName, accountType)
        {
        }

        /// <summary>
        /// includeMembers is ignored, so Members keeps whatever value Identity gives it by default.
        /// </summary>
        public override Identity QueryIdentity(bool includeMembers)
        {
            Identity identity = new Identity();

            identity.AccountName = _userName;
            identity.DisplayName = _userName;
            identity.DistinguishedName = String.Empty;
            identity.Description = String.Empty;
            identity.Domain = _domain;
            identity.Sid = _sid;

            // Only the account type decides the identity type: users map to WindowsUser, plain and
            // well-known groups map to WindowsGroup, and every other type maps to
            // UnknownIdentityType.
            switch (_accountType)
            {
                case AccountType.SidTypeUser:
                    identity.Type = IdentityType.WindowsUser;
                    break;
                case AccountType.SidTypeGroup:
                case AccountType.SidTypeWellKnownGroup:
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
