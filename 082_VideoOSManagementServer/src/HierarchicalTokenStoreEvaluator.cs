namespace VideoOS.Management.Server
{
    /// <summary>
    /// Evaluates permissions in a hierarchical namespace: the lists of the token (or its nearest stored
    /// ancestor) and of its ancestors apply together, up to and including the first list that does not inherit
    /// from its parent; a bit denied at any of those levels is not allowed.
    /// </summary>
    internal class HierarchicalTokenStoreEvaluator : SecurityEvaluatorBase
    {
        private readonly HierarchicalStore<AccessControlList> _aclStore;

        public HierarchicalTokenStoreEvaluator(HierarchicalStore<AccessControlList> aclStore, GeminiSecurityNamespace securityNamespace, IIdentityService identityService)
        {
            _aclStore = aclStore;
            SecurityNamespace = securityNamespace;
            IdentityService = identityService;
        }

        public override AccessControlEntry2 QueryEffectivePermissions(IGeminiRequestContext requestContext, string token, IdentityDescriptor descriptor)
        {
            ulong allow = 0, deny = 0;
            foreach (EnumeratedHierarchicalNode<AccessControlList> node in _aclStore.EnumParents(token))
            {
                if (node.ReferencedObject == null)
                    continue;
                GeminiSecurityNamespace.EvaluatePermissions(requestContext, IdentityService, descriptor, node.ReferencedObject, out ulong levelAllow, out ulong levelDeny);
                allow |= levelAllow;
                deny |= levelDeny;
                // The loader marks the namespace's no-inheritance tokens with false.
                if (!node.ReferencedObject.IsRootNamespace)
                    break;
            }
            return new AccessControlEntry2(descriptor, allow & ~deny, deny);
        }
    }
}
