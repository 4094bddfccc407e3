using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Null identity accessor
    /// </summary>
    internal class IdleAccessor : IdentityAccessor
    {
        /// <summary>
        /// Object constructor
        /// </summary>
        /// <param name="sid"></param>
        public IdleAccessor(string sid)
            : base(sid, null, null, AccountType.SidTypeUnknown)
        { }

        /// <summary>
        /// Query for the identity
        /// </summary>
        /// <param name="requestContext">Request context</param>
        /// <param name="includeMembers"></param>
        /// <returns></returns>
        public override Identity QueryIdentity(IGeminiRequestContext requestContext, bool includeMembers)
        {
            // This accessor always yields no identity, so callers must handle null.
            return null;
        }
    }
}
