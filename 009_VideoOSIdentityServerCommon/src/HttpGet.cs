/*
 * Performs one HTTP GET and returns the body text together with whether the server's TLS
 * certificate had no policy errors. GetResponseAsync builds a private request worker for each call
 * and runs it with the instance's CancelToken. It turns a WebException, or any AggregateException,
 * into a null result, so callers must treat null as "no response". Other exceptions propagate to
 * the caller.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Logging;
using VideoOS.IdentityServer.Common.Utilities;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    /// Encapsulates HTTP GET functionality
    /// </summary>
    public class HttpGet : IHttpGet
    {
        /// <summary>
        /// HttpWebRequestThread
        /// </summary>
        private class HttpWebRequestThread : AsyncThread<IHttpGetResult>
        {
            private const string ThreadName = "Http Get Web Request";
            /// <summary>
            /// _uri and _timeout are fixed at construction, so each worker carries exactly one
            /// request; _timeout is in milliseconds, as HttpWebRequest.Timeout expects.
            /// </summary>
            private Uri _uri;
            private int _timeout;

            public HttpWebRequestThread(Uri idpUri, int timeout) : base(ThreadPriority.AboveNormal, ThreadName)
            {
                _uri = idpUri;
                _timeout = timeout;
            }
            
            public override Task<IHttpGetResult> Run()
            {
                return Run(CancellationToken.None);
            }

            public override Task<IHttpGetResult> Run(CancellationToken cancellationToken)
            {
                // The request body is a delegate handed, with the token, to the base Run overload;
                // the parameterless Run above only supplies CancellationToken.None.
                return Run(() =>
                 {
                     var isValidCertificate = false;

                     HttpWebRequest req = (HttpWebRequest)WebRequest.Create(_uri); 
                     // The callback only records whether validation found no SslPolicyErrors and
                     // then returns true, so the request continues either way and the caller
                     // learns the outcome through HttpGetResult.IsValidCertificate; for plain http
                     // the callback never fires and the flag stays false.
                     req.ServerCertificateValidationCallback = ((_0, _1, _2, sslPolicyErrors) =>
                     {
                         isValidCertificate = sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
                         return true;
                     });

                     req.Method = "GET";
                     req.Timeout = _timeout;
                     using (var webResponse = (HttpWebResponse)req.GetResponse())
                     {
                         // Cancellation is checked only between steps, after GetResponse returns
                         // and again before reading, so a token cancelled during the blocking
                         // GetResponse or ReadToEnd takes effect only once that call finishes.
                         cancellationToken.ThrowIfCancellationRequested();
                         using (var reader = new System.IO.StreamReader(webResponse.GetResponseStream()))
                         {
                             cancellationToken.ThrowIfCancellationRequested();
                             return new HttpGetResult(reader.ReadToEnd(), isValidCertificate);
                         }                         
                     }
                 }, cancellationToken);
            }
        }

        #region Private Constants

        private const int DefaultTimeout = 60000; // Default to waiting one minute for a response

        #endregion Private Constants

        public HttpGet()
        {
            CancelToken = CancellationToken.None;
        }

        public HttpGet(CancellationToken cancellationToken)
        {
            CancelToken = cancellationToken;
        }
        #region Public Methods

        /// <summary>
        /// Gets the response as an asynchronous operation.
        /// </summary>
        /// <returns>A Task{IhttpResponse} representing the asynchronous operation.</returns>
        public Task<IHttpGetResult> GetResponseAsync(Uri uri)
        {
            return GetResponseAsync(uri, DefaultTimeout);
        }

        /// <summary>
        /// Gets the response as an asynchronous operation.
        /// </summary>
        /// <returns>A Task{IhttpResponse} representing the asynchronous operation.</returns>
        public async Task<IHttpGetResult> GetResponseAsync(Uri uri, int timeout)
        {
            // A fresh worker is built for every call, so each request carries its own uri and
            // timeout.
            var t = new HttpWebRequestThread(uri, timeout);

            try
            {
                return await t.Run(CancelToken).ConfigureAwait(false);
            }
            catch (AggregateException ae)
            {
                // A predicate that always returns true marks every inner exception as handled, so
                // nothing is rethrown and the caller gets null.
                ae.Handle((x) =>
                {
                    return true;
                });
                return null;
            }
            catch (Exception ex)
            {
                // GetResponse reports timeouts, unreachable hosts and non-success status codes as
                // WebException; anything else, including an OperationCanceledException arriving
                // here directly, is rethrown.
                if (ex is WebException)
                {
                    // We expect WebException, e.g. due to certificates or timeout
                    return null;
                }
                throw;
            }
        }

        /// <summary>
        /// The token is read at each GetResponseAsync call, so changing it affects only requests
        /// started afterwards.
        /// </summary>
        public CancellationToken CancelToken { get; set; }

        #endregion Public Methods
    }
}
