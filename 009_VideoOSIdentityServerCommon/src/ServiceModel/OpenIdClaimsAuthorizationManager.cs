using System;
using System.Linq;
using System.Security.Claims;

namespace VideoOS.IdentityServer.Common.ServiceModel
{
    /// <summary>
    /// Provides claims-based authorization functionality per WCF operation.
    /// </summary>
    internal class OpenIdClaimsAuthorizationManager : ClaimsAuthorizationManager
    {
        private readonly IOperationContextHelper _contextHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenIdClaimsAuthorizationManager"/> class.
        /// </summary>
        public OpenIdClaimsAuthorizationManager()
            : this(new OperationContextHelper())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenIdClaimsAuthorizationManager"/> class.
        /// </summary>
        /// <param name="contextHelper">Operation context</param>
        internal OpenIdClaimsAuthorizationManager(IOperationContextHelper contextHelper)
        {
            if (contextHelper == null)
            {
                throw new ArgumentNullException(nameof(contextHelper));
            }

            _contextHelper = contextHelper;
        }

        /// <summary>
        /// Checks whether the principal passed in the <paramref name="context"/> argument
        /// has all external claims required by the WCF operation.
        /// </summary>
        /// <param name="context">An <see cref="AuthorizationContext"/> representing the claims and policies.</param>
        /// <returns><see langword="true"/>, if all external claim requirements are satisfied.</returns>
        public override bool CheckAccess(AuthorizationContext context)
        {
            // Only the first action and the first resource claim are used.
            Claim[] requiredClaims = _contextHelper.CollectCurrentActionClaims(context.Action.First().Value, context.Resource.First().Value);

            return ValidateClaims(context.Principal, requiredClaims);
        }

        private static bool ValidateClaims(ClaimsPrincipal claimsPrincipal, Claim[] requiredClaims)
        {
            // With no requirements, any principal, including an unauthenticated one, is allowed.
            if (requiredClaims == null || !requiredClaims.Any())
            {
                return true;
            }

            // Every required claim must match both type and value; extra claims on the principal
            // do not matter.
            return requiredClaims.All(requiredClaim => claimsPrincipal.HasClaim(requiredClaim.Type, requiredClaim.Value));
        }
    }
}
