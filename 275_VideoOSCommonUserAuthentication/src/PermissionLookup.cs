/*
 * Answers permission questions for a user and keeps each answer in a nullable-bool memory cache.
 * Administrators get true at once. For everyone else the answer is looked up by a key built from
 * SID, namespace and permission. Only on a cache miss is the permission check handler asked, and
 * its answer, whether true or false, is then stored under that key.
 */
namespace VideoOS.Common.UserAuthentication
{
    using System;

    internal class PermissionLookup : IPermissionLookup
    {
        private readonly IPermissionCheckHandler _permissionCheckHandler;
        private readonly IMemoryCacheWrapper<bool?> _permissionCache;
        private bool _disposed;

        public PermissionLookup(IPermissionCheckHandler permissionCheckHandler, IMemoryCacheWrapper<bool?> permissionCache)
        {
            _permissionCheckHandler = permissionCheckHandler ?? throw new ArgumentNullException(nameof(permissionCheckHandler));
            _permissionCache = permissionCache ?? throw new ArgumentNullException(nameof(permissionCache));
        }

        public bool HasPermission(IUser user, string securityNamespace, string permission)
        {
            // IsAdministrator is derived from the user's Roles, so administrators never touch the
            // cache or the handler, and nothing is stored for them.
            if (user.IsAdministrator)
            {
                return true;
            }

            // The key puts the length in front of the Sid and of the namespace, so different
            // Sid/namespace/permission triples cannot give the same key.
            var id = (user.Sid?.Length ?? -1) + ":" + user.Sid + (securityNamespace?.Length ?? -1) + ":" + securityNamespace + permission;
            // For the key built above, Sid "S-1-5-21-9" (10 chars), namespace "ns" and permission
            // "read" give "10:S-1-5-21-92:nsread". A null Sid or namespace contributes "-1:" and
            // no text.
            var permitted = false;
            if (TryGetCachedValue(id, ref permitted))
            {
                return permitted;
            }

            permitted = _permissionCheckHandler.CheckPermission(user, securityNamespace, permission);

            // Denials are cached as well as grants, so a changed permission is seen only after the
            // cache drops this entry.
            _permissionCache.Set(id, permitted);
            return permitted;
        }

        /// <summary>
        /// Reports a hit only for a stored non-null value; an absent key and a stored null both
        /// count as a miss.
        /// </summary>
        private bool TryGetCachedValue(string id, ref bool permitted)
        {
            var value = _permissionCache.Get(id);
            if (value != null && value.HasValue)
            {
                permitted = value.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Disposes only the permission cache and leaves the check handler alone. A call with
        /// disposing false does nothing and leaves the instance undisposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _permissionCache.Dispose();
                _disposed = true;
            }
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
