/*
 * Lists the security object strings of a security namespace Guid, selected by a userDefined flag,
 * and refreshes one resource by name.
 */
using System;

namespace VideoOS.Management.Server.Service
{
    interface ISecurityObjectCacheService
    {
        string[] GetSecurityObjectsInSecurityNamespace(IGeminiRequestContext requestContext,
            Guid securityNamespaceId, bool userDefined);
        
        void RefreshResource(string resourceName);
    }
}
