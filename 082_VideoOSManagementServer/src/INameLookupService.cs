using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Component for security token translation
    /// </summary>
    internal interface INameLookupService
    {
        /// <summary>
        /// Translates the securityToken to the namespace for the token
        /// </summary>
        /// <param name="requestContext">The identifier for the requestor</param>
        /// <param name="securityNamespaceId">namespace to find object in</param>
        /// <param name="objectId">object to locate the name for</param>
        /// <returns>The object name</returns>
        string GetObjectName(IGeminiRequestContext requestContext, string securityNamespaceId, string objectId);

        /// <summary>
        /// Load the DRARIVEL object namespaces
        /// </summary>
        /// <param name="requestContext">The identifier for the requestor</param>
        void InitializeDrarivelNamespaces(IGeminiRequestContext requestContext);

         /// <summary>
        /// Get the name of a role
        /// </summary>
        /// <param name="requestContext">The identifier for the requestor</param>
        /// <param name="roleId">role to lookup</param>
        /// <returns>The role name</returns>
        string GetRoleName(IGeminiRequestContext requestContext, Guid roleId);
    }
}
