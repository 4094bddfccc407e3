using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Implementation of QueryEffectivePermissions for one endpoint / resource type.
    /// The requestContext contains the current working identity that we should query for.
    /// The token identifies the specific resource to query permissions for.
    /// </summary>
    internal abstract class SecurityEvaluatorBase : ISecurityEvaluator
    {
        protected GeminiSecurityNamespace SecurityNamespace { get; set; }
        protected IIdentityService IdentityService { get; set; }

        public bool HasPermission(IGeminiRequestContext requestContext, string token, ulong requestedPermission, bool alwaysAllowAdministrator)
        {
            return HasPermission(requestContext, token, requestContext.UserContext, requestedPermission, alwaysAllowAdministrator);
        }

        public bool HasPermission(IGeminiRequestContext requestContext, string token, IdentityDescriptor descriptor, ulong requestedPermission, bool alwaysAllowAdministrator)
        {
            bool hasPermission = false;
            var accessControlEntry = QueryEffectivePermissions(requestContext, token, descriptor);
            if (accessControlEntry != null)
                hasPermission = (accessControlEntry.Allow & requestedPermission) == requestedPermission;

            // Up's typically don't give specific permissions to Admin users, so if the caller cares we do some additional checks
            if (!hasPermission && alwaysAllowAdministrator)
            {
                var identity = IdentityCache.ReadIdentityFromCache(requestContext, descriptor.Identifier, QueryMembership.Expanded);
                // Any null identity or null role list counts as not an administrator, leaving the
                // result false.
                hasPermission = identity != null && identity.MemberOfRoles != null && identity.MemberOfRoles.Any(f => f == VideoOS.Common.Integration.Security.SecurityManager.AdministratorRoleId);
            }

            return hasPermission;
        }

        /// <summary>
        /// Returns null when no entry applies, which the checks above treat as no permission.
        /// </summary>
        public abstract AccessControlEntry2 QueryEffectivePermissions(IGeminiRequestContext requestContext, string token, IdentityDescriptor identity);
    }
}
