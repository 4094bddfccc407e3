/*
 * Finds the identity provider address by fetching the management server's well-known URI document
 * over HTTP, then caches the result. ResolveIdpAddressAsync returns the cached address or calls
 * ResolveAddressesAsync. That method, under a semaphore, polls the document once a second until it
 * yields an IdentityProvider value or the timeout or caller cancels. Transport and JSON errors are
 * logged and retried, while other errors propagate. Dispose releases the semaphore and the HTTP
 * client made in the constructor.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Authorization
{
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Extensions.Logging;
    using Newtonsoft.Json;
    using VideoOS.Common.EnvironmentServices.Web;

    public class VmsAddressResolver : IVmsAddressResolver
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Serializes resolution so concurrent callers do not poll the endpoint in parallel. A
        /// caller that waited finds the address already set and skips the loop.
        /// </summary>
        private readonly SemaphoreSlim _solverLockSemaphore = new SemaphoreSlim(1, 1);
        private readonly IHttpClient _httpClient;
        private readonly Uri _addressResolverUri;

        /// <summary>
        /// Set once and never cleared, so after the first success no further requests are made.
        /// </summary>
        private Uri _idpAddress;

        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="VmsAddressResolver"/> class.
        /// </summary>
        /// <param name="logger">The logger to use.</param>
        /// <param name="managementServerAddress">The URI used to resolve VMS owned addresses.</param>
        /// <param name="httpClientFactory">Factory to create the http client used for Uris request.</param>
        public VmsAddressResolver(
            ILogger logger,
            Uri managementServerAddress,
            IHttpClientFactory httpClientFactory)
        {
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
            // Throws ArgumentNullException both for a null factory and for a factory that returns
            // null.
            this._httpClient = httpClientFactory?.Create() ?? throw new ArgumentNullException(nameof(httpClientFactory));
            this.ManagementServerAddress = managementServerAddress ?? throw new ArgumentNullException(nameof(managementServerAddress));
            // UriBuilder keeps the scheme, host and port of the given address and replaces any
            // path it had with the well-known uris path.
            this._addressResolverUri = new UriBuilder(this.ManagementServerAddress)
            {
                Path = "/managementserver/.Well-known/uris"
            }.Uri;
        }

        public Uri ManagementServerAddress { get; }

        public async Task<Uri> ResolveIdpAddressAsync(
            int millisecondsTimeOut,
            CancellationToken cancellationToken)
        {
            // Unlocked check. Two callers can both reach ResolveAddressesAsync, but the loop there
            // sees the address already set and returns at once.
            if (this._idpAddress == null)
            {
                await this.ResolveAddressesAsync(millisecondsTimeOut, cancellationToken);
            }

            return this._idpAddress;
        }

        private async Task ResolveAddressesAsync(int millisecondsTimeOut, CancellationToken cancellationToken)
        {
            // The timeout covers the whole resolution, including the semaphore wait and every
            // retry. With the 5000 ms the client validator passes, at most about five one-second
            // retry cycles fit before cancellation throws.
            using var timeOutCancellationTokenSource = new CancellationTokenSource(millisecondsTimeOut);
            using var cancelOrTimeOutTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
                timeOutCancellationTokenSource.Token, cancellationToken);

            // A timeout or cancellation here throws before the try block, so the semaphore is
            // never released without being held.
            await this._solverLockSemaphore.WaitAsync(cancelOrTimeOutTokenSource.Token);

            try
            {
                const string ClassName = "VmsAddressResolver";
                string errorLogMessage = null;
                string lastErrorLogMessage = null;
                // Loops until an address is set. Only cancellation of the linked token, or an
                // exception other than the two caught ones, ends it without an address; for
                // example, a malformed IdentityProvider string makes the Uri constructor throw.
                while (this._idpAddress == null)
                {
                    ManagementServerUrisData managementServerUrisData = null;
                    try
                    {
                        managementServerUrisData =
                            await this.GetManagementServerUris(this._addressResolverUri, cancelOrTimeOutTokenSource.Token);
                        // A null document, such as from an empty body, or an empty
                        // IdentityProvider value counts as not found and is retried.
                        if (!string.IsNullOrEmpty(managementServerUrisData?.IdentityProvider))
                        {
                            this._idpAddress = new Uri(managementServerUrisData.IdentityProvider);
                            this._logger.LogInformation(
                                $"Identity Provider address set to: {this._idpAddress}",
                                ClassName);

                            break;
                        }
                        errorLogMessage = "EventStatusSubscription error: The Identity Provider address could not be found.";
                    }
                    catch (HttpRequestException hre)
                    {
                        errorLogMessage = $"EventStatusSubscription error: Could not get management server URIs from address: {this._addressResolverUri}. HttpRequestException: {hre.Message}";
                    }
                    catch (JsonSerializationException jse)
                    {
                        errorLogMessage = $"EventStatusSubscription error: Error deserializing management server URI data. JsonSerializationException: {jse.Message}";
                    }

                    // Logs only when the error differs from the previous one, so a server that
                    // keeps failing the same way is logged once rather than every second.
                    if (errorLogMessage != null && errorLogMessage != lastErrorLogMessage)
                    {
                        this._logger.LogError(errorLogMessage, ClassName);

                        lastErrorLogMessage = errorLogMessage;
                    }

                    // Could not resolve address. Wait a bit before trying again
                    await Task.Delay(1000, cancelOrTimeOutTokenSource.Token);
                }
            }
            finally
            {
                this._solverLockSemaphore.Release();
            }
        }

        private async Task<ManagementServerUrisData> GetManagementServerUris(Uri addressResolverUri, CancellationToken cancellationToken)
        {
            var result = await GetRawUris(addressResolverUri, cancellationToken);
            return JsonConvert.DeserializeObject<ManagementServerUrisData>(result);
        }

        private async Task<string> GetRawUris(Uri urisRequestAddress, CancellationToken cancellationToken)
        {
                using var urisResponse = await this._httpClient.GetAsync(urisRequestAddress, cancellationToken);
                // A non-success status throws HttpRequestException, which the loop logs and
                // retries.
                urisResponse.EnsureSuccessStatusCode();
                return await urisResponse.Content.ReadAsStringAsync(cancellationToken);
        }

        public void Dispose()
        {
             this.Dispose(true);
             GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Calls after the first do nothing. The http client came from the factory in the
            // constructor and is disposed here together with the semaphore.
            if (!disposing || this._disposed)
            {
                return;
            }

            this._solverLockSemaphore.Dispose();
            this._httpClient.Dispose();

            this._disposed = true;
        }
    }
}
