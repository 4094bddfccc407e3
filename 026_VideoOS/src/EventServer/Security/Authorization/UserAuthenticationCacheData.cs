/*
 * Caches authorization results per item id, guarded by locking the dictionary. UpdatePermission
 * stores Ok or NotOk unless newer data is already held; CheckAuthorization reports whether the
 * cache can answer or the caller must fetch.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Security.Authorization
{
    internal class UserAuthenticationCacheData
    {
        private class PermissionCacheEntry
        {
            public DateTime LastUpdate { get; set; }
            public AuthorizationType Authorization { get; set; }
        }

        private Dictionary<string, PermissionCacheEntry> PermissionCache { get; }

        public UserAuthenticationCacheData(int initialCapacity)
        {
            PermissionCache = new Dictionary<string, PermissionCacheEntry>(initialCapacity);
        }

        public void UpdatePermission(string itemId, bool result, DateTime dataTimestampUtc)
        {
            lock (PermissionCache)
            {
                if (!PermissionCache.TryGetValue(itemId, out var entry))
                {
                    entry = new PermissionCacheEntry();
                    PermissionCache.Add(itemId, entry);
                }

                // Strictly older data is ignored and equal timestamps overwrite; a new entry
                // starts at DateTime.MinValue, so its first update always applies.
                if (dataTimestampUtc < entry.LastUpdate)
                {
                    return;
                }

                entry.LastUpdate = dataTimestampUtc;
                entry.Authorization = result ? AuthorizationType.Ok : AuthorizationType.NotOk;
            }
        }

        /// <summary>
        /// Returns true with a usable value for cached Ok or NotOk, or, when forceCheck is false,
        /// for cached Error or a missing entry (which yields Error); e.g. a missing id with
        /// forceCheck true returns false.
        /// </summary>
        public bool CheckAuthorization(string id, bool forceCheck, out AuthorizationType authorizationType)
        {
            lock (PermissionCache)
            {
                authorizationType = AuthorizationType.Unknown;
                if (PermissionCache.TryGetValue(id, out var entry))
                {
                    authorizationType = entry.Authorization;
                    if (authorizationType == AuthorizationType.Ok || authorizationType == AuthorizationType.NotOk)
                    {
                        return true;
                    }
                    if (authorizationType == AuthorizationType.Error && !forceCheck)
                    {
                        return true;
                    }
                }
                else if (!forceCheck)
                {
                    authorizationType = AuthorizationType.Error;
                    return true;
                }

                // Reached when forceCheck finds a missing or Error entry, or for any other cached
                // value; the found value is discarded.
                authorizationType = AuthorizationType.Unknown;
                return false;
            }
        }
    }
}
