/*
 * Provides a shared base for components that call the identity provider's administration client
 * synchronously. Each call first refreshes a token from the IDP token cache. It then passes the
 * administration client and the token's raw data to the supplied delegate and blocks until the
 * result is ready. Any failure other than out-of-memory is rethrown: IDP exceptions go through a
 * mapper supplied by the caller, and all others become a generic IDP exception.
 */
using System;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.DataComponents.Idp
{
    internal abstract class IdpComponentBase
    {
        private readonly IdpClientService _idpClientService;
        private readonly ITokenCache _tokenCache;

        protected IdpComponentBase(IdpClientService idpClientService, ITokenCacheService tokenCacheService)
        {
            if (idpClientService == null)
            {
                throw new ArgumentNullException(nameof(idpClientService));
            }
            if (tokenCacheService == null)
            {
                throw new ArgumentNullException(nameof(tokenCacheService));
            }

            _idpClientService = idpClientService;
            _tokenCache = tokenCacheService.IdpTokenCache;
        }

        /// <summary>
        /// Blocks the calling thread on both the token refresh and the call. handleException
        /// returns the exception to throw rather than throwing it, and it runs only for
        /// IdpException failures.
        /// </summary>
        protected T CallIdp<T>(Func<IIdpAdministrationClient, string, Task<T>> call, Func<IdpException, Exception> handleException)
        {
            try
            {
                var token = _tokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult();

                return call(_idpClientService.GetAdministrationClient(), token.RawData).ConfigureAwait(false).GetAwaiter().GetResult();
            }
            catch (Exception ex) when (!(ex is OutOfMemoryException))
            {
                if (ex is IdpException)
                {
                    throw handleException((IdpException)ex);
                }

                // Failures that are not IDP errors, including ones from the token refresh or from
                // getting the client, are wrapped with the generic resource message together with
                // the original exception.
                throw new GenericIdpException(VmoResources.VMO68000, ex);
            }
        }

        protected void CallIdp(Func<IIdpAdministrationClient, string, System.Threading.Tasks.Task> call, Func<IdpException, Exception> handleException)
        {
#pragma warning disable VSTHRD101 // Avoid unsupported async delegates
            // Adapts the non-generic task to the generic overload by returning a completed task as
            // a dummy result, which is then discarded.
            CallIdp(async (idpAdminClient, token) =>
            {
                await call(idpAdminClient, token).ConfigureAwait(false);
                return System.Threading.Tasks.Task.CompletedTask;
            }, handleException).ConfigureAwait(false);
#pragma warning restore VSTHRD101 // Avoid unsupported async delegates
        }
    }
}
