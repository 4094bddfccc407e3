using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to security namespace.
    /// </summary>
    internal interface IGeminiSecurityNamespace
    {
        /// <summary>
        /// Gets the namespace information.
        /// </summary>
        /// <value>The namespace information.</value>
        SecurityNamespaceInfo NamespaceInfo { get; }

        /// <summary>
        /// Gets whether or not this namespace knows about other objects.
        /// </summary>
        bool IsHierachical { get; }

        /// <summary>
        /// Check permission for namespace and token.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestedPermission">The requested permission to accept.</param>
        void CheckPermission(IGeminiRequestContext requestContext, string token, string requestedPermission);

        /// <summary>
        /// Query if a permission is accepted.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="token">The token.</param>
        /// <param name="requestedPermission">The requested permission to accept.</param>
        /// <param name="checkAdministrator">Use true to also include non-administrator permission.</param>
        /// <returns>True if requested permission is accepted false otherwise.</returns>
        bool HasPermission(IGeminiRequestContext requestContext, string token, ulong requestedPermission, bool checkAdministrator);

        /// <summary>
        /// Query if identity has permissions for action on object.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="identitySid">The identity to query the permissions for.</param>
        /// <param name="actionId">The action id to use.</param>
        /// <param name="objectId">The object id to use.</param>
        /// <param name="checkAdministrator">Use true to also include non-administrator permission.</param>
        /// <returns>True if requested permission is accepted false otherwise.</returns>
        bool HasPermission(IGeminiRequestContext requestContext, string identitySid, string actionId, string objectId, bool checkAdministrator);

        /// <summary>
        /// Query permission for token.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="token">The token.</param>
        /// <returns>Access control entry for current user and namespace object.</returns>
        AccessControlEntry2 QueryPermissionMask(IGeminiRequestContext requestContext, string token);

        /// <summary>
        /// Query permission for token for different user based on user sid.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        /// <param name="token">The token.</param>
        /// <param name="userSid">The user sid.</param>
        /// <returns>Access control entry for current user and namespace object.</returns>
        AccessControlEntry2 QueryPermissionMaskForOther(IGeminiRequestContext requestContext, string token, string userSid);

        /// <summary>
        /// Force reload of namespace.
        /// Use when permsions has been changed internally in an action and reload of namespace is forced.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        void ForceNamespaceReload(IGeminiRequestContext requestContext);

        /// <summary>
        /// Query if action is known for component namespace.
        /// </summary>
        /// <param name="actionId">The action to locate.</param>
        /// <returns>True if action id is known false otherwise.</returns>
        bool HasAction(string actionId);
    }
}
