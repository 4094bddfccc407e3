namespace VideoOS.Management.Server
{
    /// <summary>
    /// Evaluates permissions for security tokens
    /// </summary>
    internal interface ISecurityEvaluator
    {
        /// <summary>
        /// Checks whether the requestor has the requested permission on the token
        /// </summary>
        /// <param name="requestContext">The identifier for the requestor</param>
        /// <param name="token">The security token</param>
        /// <param name="requestedPermission">The requested permission</param>
        /// <param name="alwaysAllowAdministrator">Whether administrators are always allowed</param>
        /// <returns>True if permitted</returns>
        bool HasPermission(IGeminiRequestContext requestContext, string token, ulong requestedPermission, bool alwaysAllowAdministrator);

        /// <summary>
        /// Checks whether the given identity has the requested permission on the token
        /// </summary>
        /// <param name="requestContext">The identifier for the requestor</param>
        /// <param name="token">The security token</param>
        /// <param name="descriptor">The identity to evaluate</param>
        /// <param name="requestedPermission">The requested permission</param>
        /// <param name="alwaysAllowAdministrator">Whether administrators are always allowed</param>
        /// <returns>True if permitted</returns>
        bool HasPermission(IGeminiRequestContext requestContext, string token, IdentityDescriptor descriptor, ulong requestedPermission, bool alwaysAllowAdministrator);

        /// <summary>
        /// Query the effective permissions of an identity on the token
        /// </summary>
        /// <param name="requestContext">The identifier for the requestor</param>
        /// <param name="token">The security token</param>
        /// <param name="identity">The identity to evaluate</param>
        /// <returns>The effective permissions</returns>
        AccessControlEntry2 QueryEffectivePermissions(IGeminiRequestContext requestContext, string token, IdentityDescriptor identity);
    }
}
