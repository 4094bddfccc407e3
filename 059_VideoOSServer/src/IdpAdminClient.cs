/*
 * Wraps an identity provider administration client behind a synchronous interface for adding and
 * deleting administrators and deleting users. Every operation first refreshes a token from the
 * token cache and passes its raw data to the client call. The calls block on the async results, so
 * the calling thread waits and any exception is rethrown as is, not wrapped.
 */
using System;

using IIdpAdministrationClient = VideoOS.IdentityServer.Common.IIdpAdministrationClient;
using IdpAdministrationClient = VideoOS.IdentityServer.Common.IdpAdministrationClient;
using CreateAdminModel = VideoOS.IdentityServer.Common.CreateAdminModel;
using ITokenCache = VideoOS.IdentityServer.Common.Handlers.ITokenCache;

namespace VideoOS.Server
{
    internal sealed class IdpAdminClient : IIdpAdminClient, IDisposable
    {
        private bool _isDisposed;
        /// <summary>
        /// Disposed by this class even when supplied by the caller through the second constructor.
        /// </summary>
        private IIdpAdministrationClient _idpAdministrationClient;
        /// <summary>
        /// Not disposed here; its lifetime belongs to whoever created it.
        /// </summary>
        private ITokenCache _tokenCache;

        public IdpAdminClient(ITokenCache tokenCache, Uri authorizationServerUrl)
            : this(tokenCache, new IdpAdministrationClient(authorizationServerUrl))
        {
        }

        public IdpAdminClient(ITokenCache tokenCache, IIdpAdministrationClient communicationClient)
        {
            _idpAdministrationClient = communicationClient;
            _tokenCache = tokenCache;
        }

        public void AddAdministrator(string userId)
        {
            var createAdminModel = new CreateAdminModel
            {
                Identity = userId
            };

            // A token is refreshed on every call rather than reused, so each request carries a
            // token obtained just before it.
            var token = _tokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult();

            _idpAdministrationClient.CreateAdmin(token.RawData, createAdminModel).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public void DeleteAdministrator(string userId)
        {
            var token = _tokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult();
            _idpAdministrationClient.DeleteAdmin(token.RawData, userId).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public void DeleteUser(string userId)
        {
            var token = _tokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult();
            _idpAdministrationClient.DeleteUser(token.RawData, userId).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The flag makes repeated Dispose calls dispose the client only once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _idpAdministrationClient?.Dispose();
                }
            }
            _isDisposed = true;
        }
    }
}
