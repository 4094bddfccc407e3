/*
 * Answers effective-permission queries against a flat token store. The ACL found under the exact
 * token is folded for the descriptor by GeminiSecurityNamespace.EvaluatePermissions, and a token
 * with no ACL yields zero allow and zero deny bits.
 */
namespace VideoOS.Management.Server
{
    internal class FlatTokenStoreEvaluator : SecurityEvaluatorBase
    {
        private FlatStore<AccessControlList> _aclStore;

        public FlatTokenStoreEvaluator(FlatStore<AccessControlList> aclStore, IIdentityService identityService)
		{
            _aclStore = aclStore;
            // Sets the identity service member inherited from the base class, which
            // EvaluatePermissions receives for its group-membership checks.
            IdentityService = identityService;
		}

        public override AccessControlEntry2 QueryEffectivePermissions(IGeminiRequestContext requestContext, string token, IdentityDescriptor descriptor)
        {
            AccessControlList accessControlList;
            if (_aclStore.TryGetValue( token, out accessControlList))
            {
                ulong allow, deny;
                GeminiSecurityNamespace.EvaluatePermissions(requestContext, IdentityService, descriptor, accessControlList, out allow, out deny);
                
                return new AccessControlEntry2(descriptor, allow, deny);
            }
            return new AccessControlEntry2(descriptor, 0, 0);
        }
    }
}
