/*
 * Performs a single HTTP GET and reports both the response body and whether the server certificate
 * passed standard TLS validation. Each call builds its own handler and client and records the
 * validation outcome in a captured local from the certificate callback. Both the handler and the
 * client are disposed in a finally block. The token set on the instance applies both to sending
 * the request and to reading the body.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// Class to get http responses. Async.
    /// </summary>
    public class HttpGetAsync : IHttpGet
    {
        /// <summary>
        /// 60000 milliseconds, which is 60 seconds, used by the one-argument overload.
        /// </summary>
        private const int DefaultTimeout = 60000;

        /// <summary>
        /// Token to cancel get http request.
        /// </summary>
        public CancellationToken CancelToken { get; set; }
            
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpGetAsync"/> class.
        /// </summary>
        public HttpGetAsync()
        {
            this.CancelToken = CancellationToken.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpGetAsync"/> class.
        /// </summary>
        /// <param name="cancellationToken">Token to cancel get http request.</param>
        public HttpGetAsync(CancellationToken cancellationToken)
        {
            this.CancelToken = cancellationToken;
        }

        /// <summary>
        /// Uses <see cref="GetResponseAsync(Uri, int)" /> with the default timeout.
        /// </summary>
        /// <param name="uri">The massage uri.</param>
        /// <returns>A task containing http response content and information whether a certificate is trusted or not.</returns>
        public Task<IHttpGetResult> GetResponseAsync(Uri uri)
        {
            return this.GetResponseAsync(uri, DefaultTimeout);
        }

        /// <summary>
        /// Makes an http get request, and disposes respective objects after usage.
        /// </summary>
        /// <param name="uri">The massage uri.</param>
        /// <param name="timeout">Timeout in milliseconds.</param>
        /// <returns>A task containing http response content and information whether a certificate is trusted or not.</returns>
        public async Task<IHttpGetResult> GetResponseAsync(Uri uri, int timeout)
        {
            HttpClientHandler clientHandler = new HttpClientHandler();

            // check if server certificate is trusted
            bool isValidCertificate = false;
            clientHandler.ClientCertificateOptions = ClientCertificateOption.Manual;
            clientHandler.ServerCertificateCustomValidationCallback = (httpRequestMessage, cert, cetChain, sslPolicyErrors) =>
            {
                // Set during the TLS handshake, before GetAsync completes, so the value is final
                // when the result is built. For a plain http URI no handshake happens, and the
                // flag stays false.
                isValidCertificate = sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                return true; // always use the callback with the custom ssl policy errors handling
            };

            HttpClient httpMessageInvoker = new HttpClient(clientHandler);

            // timeout param is in milliseconds
            httpMessageInvoker.Timeout = TimeSpan.FromMilliseconds(timeout);

            try
            {
                HttpResponseMessage response = await httpMessageInvoker.GetAsync(uri, this.CancelToken).ConfigureAwait(false);
                // The body is read whatever the status code, so an error response comes back as
                // content instead of being thrown.
                string responseString = await response.Content.ReadAsStringAsync(this.CancelToken).ConfigureAwait(false);

                return new HttpGetResult(responseString, isValidCertificate);
            }
            finally
            {
                // Also runs on timeout or cancellation; an HttpClient timeout surfaces from
                // GetAsync as a TaskCanceledException.
                httpMessageInvoker.Dispose();
                clientHandler.Dispose();
            }
        }
    }
}
