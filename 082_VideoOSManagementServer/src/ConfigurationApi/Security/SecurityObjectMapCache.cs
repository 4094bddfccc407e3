/*
 * Caches, per security namespace, a map from upper-cased security object id to its full path. Each
 * namespace is filled once from the security component on its first lookup and is never evicted.
 * All reads and loads run under a lock on the outer dictionary, so concurrent callers wait while a
 * namespace loads.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Server.GeminiWebService;

namespace VideoOS.Management.Server.ConfigurationApi.Security
{
    class SecurityObjectMapCache : ISecurityObjectMapCache
    {
        private Dictionary<Guid, Dictionary<string, string>> _namespaceMap = new Dictionary<Guid, Dictionary<string, string>>();
        private void LoadCache(IGeminiRequestContext requestContext, Guid securityNameSpaceId)
        {
            lock (_namespaceMap)
            {
                // Checked again inside the lock, so a namespace is queried only once even when
                // LoadCache is reached without the check in GetFullPath.
                if (_namespaceMap.ContainsKey(securityNameSpaceId))
                {
                    return;
                }

                var objectMap = new Dictionary<String, String>();
                using (var securityComponent = requestContext.CreateSecurityComponent())
                {
                    foreach (var nodes in securityComponent.QuerySecurityObjectMaps(securityNameSpaceId))
                    {
                        // Ids are upper-cased so lookups ignore case; ids that differ only in case
                        // overwrite each other, and the last one wins.
                        var securityObjectId = nodes.Item1.ToUpperInvariant();
                        var securityObjectFullPath = nodes.Item2;
                        objectMap[securityObjectId] = securityObjectFullPath;
                    }
                }
                // Stored only after the query completes; if it throws, nothing is cached and the
                // next lookup tries again. An empty result is cached as an empty map.
                _namespaceMap[securityNameSpaceId] = objectMap;
            }
        }


        public string GetFullPath(IGeminiRequestContext geminiRequest, Guid securityNamespaceId, string objectId)
        {
            // Null, empty or whitespace ids return null without loading anything.
            if (string.IsNullOrWhiteSpace(objectId))
            {
                return null;
            }

            // LoadCache takes this same lock again on the same thread; C# locks are re-entrant, so
            // this does not block.
            lock (_namespaceMap)
            {
                if (!_namespaceMap.ContainsKey(securityNamespaceId))
                {
                    LoadCache(geminiRequest, securityNamespaceId);
                }

                if (_namespaceMap.TryGetValue(securityNamespaceId, out var map) && map.TryGetValue(objectId.ToUpperInvariant(), out var fullPath))
                {
                    return fullPath;
                }

                return null;
            }
        }

    }
}
