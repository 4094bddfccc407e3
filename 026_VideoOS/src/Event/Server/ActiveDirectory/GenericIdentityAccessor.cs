/*
 * Builds an Identity only from the SID, domain, user name and account type given to the
 * constructor, without any directory lookup. The account type maps to user, group or unknown. A
 * well-known group counts as a group. The distinguished name and description are empty, and
 * includeMembers is ignored, so Members is never filled.
 */
using System;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.ActiveDirectory;
using NativeMethods = VideoOS.EventServer.Common.Infrastructure.ActiveDirectory.NativeMethods;
using VideoOS.Management.Common;

namespace VideoOS.Event.Server.ActiveDirectory
{
    internal class GenericIdentityAccessor : IdentityAccessor
    {
        public GenericIdentityAccessor(string sid, string domain, string userName, NativeMethods.AccountType accountType)
            : base(sid, domain, userName, accountType)
        {
        }

        public override Identity QueryIdentity(bool includeMembers)
        {
            Identity identity = new Identity();
            identity.AccountName = _userName;
            identity.DisplayName = _userName;
            identity.DistinguishedName = String.Empty;
            identity.Description = String.Empty;
            identity.Domain = _domain;
            identity.Sid = _sid;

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
