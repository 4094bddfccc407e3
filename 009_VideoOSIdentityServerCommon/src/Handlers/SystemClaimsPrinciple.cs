using System.Collections.Generic;
using System.IO;
using System.Security.Claims;
using System.Security.Principal;

namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// SystemClaimsPrinciple is a ClaimsPrincipal that is specialized for "system"
    /// and "application" principals. This means that any roles included in an
    /// IIdentity that is SystemIdentity will always include the Manager or SuperUser role,
    /// but also other roles added using AddRole().
    /// For claims based authentication, ClaimsIdentity is used instead of IIdentity, which makes
    /// the extra roles not valid.
    /// However, since the "organizationRole" claim is also added for each account, we can make all
    /// "system" principals include the added roles.
    /// </summary>
    public class SystemClaimsPrinciple : ClaimsPrincipal
    {
        /// <summary>
        /// Initializes a new instance of the SystemClaimsPrinciple class.
        /// </summary>
        public SystemClaimsPrinciple()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SystemClaimsPrinciple class
        /// with the IEnumerable&lt;ClaimsIdentity&gt;.
        /// </summary>
        /// <param name="identities">IEnumerable&lt;ClaimsIdentity&gt;.</param>
        public SystemClaimsPrinciple(IEnumerable<ClaimsIdentity> identities) : base(identities)
        {
        }


        /// <summary>
        /// Initializes a new instance of the SystemClaimsPrinciple class
        /// with the IIdentity.
        /// </summary>
        /// <param name="identity">IIdentity.</param>
        public SystemClaimsPrinciple(IIdentity identity) : base(identity)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SystemClaimsPrinciple class
        /// with the IPrincipal.
        /// </summary>
        /// <param name="principal">IPrincipal.</param>
        public SystemClaimsPrinciple(IPrincipal principal) : base(principal)
        {
        }

        /// <summary>
        /// Initializes a new instance of the SystemClaimsPrinciple class
        /// using a BinaryReader.
        /// </summary>
        /// <param name="reader">A BinaryReader pointing to a ClaimsPrincipal.</param>
        public SystemClaimsPrinciple(BinaryReader reader) : base(reader)
        {
        }
    }
}
