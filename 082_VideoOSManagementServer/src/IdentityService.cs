namespace VideoOS.Management.Server
{
    /// <summary>
    /// Identity memberships for the security evaluators: whether an identity is a member (directly or through
    /// nested groups) of an access control entry's identity, over the identity cache's memberships.
    /// </summary>
    internal sealed class IdentityService : IGeminiServerService, IIdentityService
    {
        public void StartService(IGeminiRequestContext requestContext)
        {
        }

        public void StopService(IGeminiRequestContext requestContext)
        {
        }

        /// <summary>
        /// True when <paramref name="descriptor"/> is a member of <paramref name="identityDescriptor"/> (the entry's identity).
        /// </summary>
        public bool IsMember(IGeminiRequestContext requestContext, IdentityDescriptor identityDescriptor, IdentityDescriptor descriptor)
        {
            return IdentityCache.IsMember(requestContext, descriptor.Identifier, identityDescriptor.Identifier);
        }
    }
}
