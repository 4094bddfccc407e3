/*
 * Holds the four caches used for authentication: validated users, credential validation results,
 * tokens and permission results. It owns all four and disposes them together on the first Dispose.
 */
using System;
using System.Runtime.Caching;

namespace VideoOS.Common.UserAuthentication
{
    internal class UserAuthenticationCache : IUserAuthenticationCache, IDisposable
    {
        private bool _disposed;

        public IUserCache UserCache { get; }

        public IMemoryCacheWrapper<VMOValidationData> CredentialsCache { get; }

        public IMemoryCacheWrapper<Token> TokenCache { get; }

        /// <summary>
        /// Using bool? lets a stored false be told apart from a missing key, which Get returns as
        /// null.
        /// </summary>
        public IMemoryCacheWrapper<bool?> PermissionCache { get; }

        /// <summary>
        /// The permission cache parameter is typed as the concrete MemoryCacheWrapper, while the
        /// property exposes it through the interface.
        /// </summary>
        public UserAuthenticationCache(
            IUserCache userCache,
            IMemoryCacheWrapper<VMOValidationData> credentialsCache,
            IMemoryCacheWrapper<Token> tokenCache,
            MemoryCacheWrapper<bool?> permissionCache)
        {
            UserCache = userCache ?? throw new ArgumentNullException(nameof(userCache));
            CredentialsCache = credentialsCache ?? throw new ArgumentNullException(nameof(credentialsCache));
            TokenCache = tokenCache ?? throw new ArgumentNullException(nameof(tokenCache));
            PermissionCache = permissionCache ?? throw new ArgumentNullException(nameof(permissionCache));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                UserCache.Dispose();
                CredentialsCache.Dispose();
                TokenCache.Dispose();
                PermissionCache.Dispose();
                // Disposal happens only once; a second call returns at once.
                _disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
