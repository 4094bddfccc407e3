using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Generic identity accessor
    /// </summary>
    internal class GenericIdentityAccessor : IdentityAccessor
    {
        /// <summary>
        /// Object constructor
        /// </summary>
        /// <param name="sid"></param>
        /// <param name="domain"></param>
        /// <param name="userName"></param>
        /// <param name="accountType"></param>
        public GenericIdentityAccessor(string sid, string domain, string userName, AccountType accountType)
            : base(sid, domain, userName, accountType)
        { }

        /// <summary>
        /// Query for the identity
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="includeMembers"></param>
        /// <returns></returns>
        public override Identity QueryIdentity(IGeminiRequestContext requestContext, bool includeMembers)
        {
            // Builds an identity only from the values given at construction, with no directory
            // lookup; members are never filled in.
            Identity id = new Identity();
            //SAM name
            id.AccountName = _userName;
            //DN - same as SAM for now
            id.DisplayName = _userName;
            id.DistinguishedName = String.Empty;
            //Description
            id.Description = String.Empty;
            //Domain
            id.Domain = _domain;
            //SID
            id.Sid = _sid;
            switch (_accountType)
            {
                case AccountType.SidTypeUser:
                    id.Type = IdentityType.WindowsUser;
                    break;
                case AccountType.SidTypeGroup:
                // Well-known groups are reported as ordinary groups; every other account type,
                // aliases included, becomes a system-generated identity.
                case AccountType.SidTypeWellKnownGroup:
                    id.Type = IdentityType.WindowsGroup;
                    break;
                default:
                    id.Type = IdentityType.UnknownIdentityType;
                    break;
            }
            return id;
        }

    }
}
