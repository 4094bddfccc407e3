using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The security of plug-in items: a kind with security actions is a security namespace of its own (its id is
    /// the kind id), hierarchical and user-defined as the REST API creates them; each item is an object in it
    /// under its parent.
    /// </summary>
    internal static class DRARIVELItemConfigurationApiSecurity
    {
        /// <summary>
        /// Creates the kind's namespace, or updates its actions; a display name missing from the list is the
        /// action's name, and ADMIN_SECURITY is not shown (as the REST API requires of user-defined namespaces).
        /// </summary>
        internal static void RegisterKindNamespace(IGeminiRequestContext requestContext, Guid kindId, string name, List<string> actionNames, List<string> actionDisplayNames)
        {
            string namespaceId = kindId.ToString().ToUpperInvariant();
            var securityNamespaceInfo = new SecurityNamespaceInfo
            {
                NamespaceId = namespaceId,
                Name = name,
                DisplayName = name,
                Separator = '/',
                Structure = (int)SecurityNamespaceStructure.Hierarchical,
                UserDefined = true,
            };
            for (int i = 0; i < actionNames.Count; i++)
            {
                securityNamespaceInfo.Actions.Add(new ActionDefinition
                {
                    Name = actionNames[i],
                    DisplayName = i < actionDisplayNames.Count ? actionDisplayNames[i] : actionNames[i],
                    Visible = actionNames[i] != "ADMIN_SECURITY",
                    PermissionBit = 0uL,
                    NamespaceId = namespaceId
                });
            }

            ISecurityManagerService securityManager = requestContext.GetSecurityManagerService();
            if (securityManager.GetSecurityNamespace(requestContext, kindId) == null)
                securityManager.CreateSecurityNamespace(requestContext, securityNamespaceInfo, Guid.Empty.ToString());
            else
                securityManager.UpdateSecurityNamespace(requestContext, securityNamespaceInfo);
        }

        internal static void RegisterItem(IGeminiRequestContext requestContext, Guid parentId, Guid objectId, Guid kindId)
        {
            requestContext.GetSecurityManagerService().RegisterSecurityObject(requestContext, kindId, objectId.ToString(), parentId.ToString());
        }

        internal static void UnregisterItem(IGeminiRequestContext requestContext, Guid objectId, Guid kindId)
        {
            requestContext.GetSecurityManagerService().UnregisterSecurityObject(requestContext, kindId, objectId.ToString());
        }
    }
}
