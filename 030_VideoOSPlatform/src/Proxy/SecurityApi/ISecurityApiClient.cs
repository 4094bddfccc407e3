/*
 * Defines the internal contract for permission checks. HasPermission can be asked with or without
 * an object id, and a cache can be preloaded for given namespaces and flushed either wholly or per
 * namespace.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Proxy.SecurityApi
{
    internal interface ISecurityApiClient
    {
        void Initialize(LoginSettings loginSettings, bool debugLog);
        void Close();
        bool HasPermission(Guid securityNamespaceId, Guid objectId, string permissionName);
        bool HasPermission(Guid securityNamespaceId, string permissionName);
        void PreloadCache(IEnumerable<Guid> securityNamespaceIds);
        void FlushCache();
        void FlushCache(Guid securityNamespaceId);
    }
}
