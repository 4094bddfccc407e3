/*
 * Builds an Identity straight from the SID, domain, user name and account type given to the
 * constructor, without querying any directory, so includeMembers has no effect and Members is
 * never filled.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Common.UserAuthentication
{
    /// <summary>
    /// A generic accessor for well known identieis and identities that are still not
    /// recognised by our name translation.
    /// </summary>
    internal class GenericIdentityAccessor : IdentityAccessor
    {
        public GenericIdentityAccessor(string sid, string domain, string userName, NativeMethods.AccountType accountType)
            : base(sid, domain, userName, accountType)
        {
        }

        public override Identity QueryIdentity(bool includeMembers)
        {
            // AccountName and DisplayName both take UserName, and DistinguishedName and
            // Description are set to empty strings rather than left null.
            var identity = new Identity
            {
                AccountName = UserName,
                DisplayName = UserName,
                DistinguishedName = string.Empty,
                Description = string.Empty,
                Domain = Domain,
                Sid = Sid
            };

            // Well-known groups and ordinary groups both become Group; any other type besides a
            // user account becomes Unknown.
            switch (AccountType)
            {
                case NativeMethods.AccountType.SidTypeUser:
                    identity.Type = IdentityType.User;
                    break;
                case NativeMethods.AccountType.SidTypeWellKnownGroup:
                case NativeMethods.AccountType.SidTypeGroup:
                    identity.Type = IdentityType.Group;
                    break;
                default:
                    identity.Type = IdentityType.Unknown;
                    break;
            }
            return identity;
        }
    }
}
