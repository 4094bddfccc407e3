/*
 * Answers whether a user holds a permission in a security namespace. It asks the permission check
 * handler only on a cache miss and stores every answer, denials included, under a key built from
 * Sid, namespace and permission.
 */
using System;
using VideoOS.Common.UserAuthenticationCache.Cache;
using VideoOS.Common.UserAuthenticationCache.Communication;
using VideoOS.Common.UserAuthenticationCache.Extensions;
using VideoOS.Common.UserAuthenticationCache.User;

namespace VideoOS.Common.UserAuthenticationCache.Validation
{
    class PermissionLookup : IPermissionLookup
    {
        private readonly IPermissionCheckHandler _permissionCheckHandler;
        private readonly IMemoryCacheWrapper<bool?> _permissionCache;
        private bool _disposed;

        public PermissionLookup(IPermissionCheckHandler permissionCheckHandler, IMemoryCacheWrapper<bool?> permissionCache)
        {
            if (permissionCheckHandler == null)
            {
                throw new ArgumentNullException(nameof(permissionCheckHandler));
            }
            if (permissionCache == null)
            {
                throw new ArgumentNullException(nameof(permissionCache));
            }

            _permissionCheckHandler = permissionCheckHandler;
            _permissionCache = permissionCache;
        }

        public bool HasPermission(IUser user, string securityNamespace, string permission)
        {
            // Users for which IsAdministrator is true are granted everything without a key being
            // built or the cache or handler being touched.
            if (user.IsAdministrator())
            {
                return true;
            }
          
            // The key puts the length in front of the Sid and of the namespace, so different
            // Sid/namespace/permission triples cannot give the same key.
            string id = (user.Sid?.Length ?? -1) + ":" + user.Sid + (securityNamespace?.Length ?? -1) + ":" + securityNamespace + permission;

            // Example: Sid "S-1", namespace "Cam" and permission "View" give "3:S-13:CamView"; a
            // null Sid or namespace contributes "-1:".
            var permitted = false;
            if (TryGetCachedValue(id, out permitted))
            {
                return permitted;
            }

            // Two concurrent misses on the same key each call the handler, and the later Set
            // overwrites the earlier one with its own answer.
            permitted = _permissionCheckHandler.CheckPermission(user, securityNamespace, permission);
            _permissionCache.Set(id, permitted);

            return permitted;
        }

        private bool TryGetCachedValue(string id, out bool permitted)
        {
            var item = _permissionCache.Get(id);
            // A missing entry and a stored null both count as a miss, so only true or false is
            // treated as cached.
            if (item != null && item.HasValue)
            {
                permitted = item.Value;
                return true;
            }

            permitted = false;
            return false;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the cache is disposed; the permission check handler is not disposed here.
                _permissionCache.Dispose();
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
