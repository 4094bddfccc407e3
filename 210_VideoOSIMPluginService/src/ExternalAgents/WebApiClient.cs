using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VideoOS.IM.Common.Service.Builders.HttpRequestMessages;
using VideoOS.IM.Common.Service.ExternalAgents;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Utilities.Validation;

namespace VideoOS.IM.Plugin.Service.ExternalAgents
{
    /// <summary>
    /// Provides access to the IncidentManager's web API.
    /// </summary>
    public sealed class WebApiClient : IWebApiClient
    {
        #region Private Static Readonly Properties

        /// <summary>
        /// One HttpClient is shared by all requests, so no per-request header or timeout may be set
        /// on it; the bearer token goes on each request message instead.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        private static readonly Lazy<IWebApiClient> LazyInstance = new Lazy<IWebApiClient>(() => { return new WebApiClient(); });

        #endregion

        #region Private Constructors

        private WebApiClient() { }

        #endregion
        
        #region Public Methods

        /// <summary>
        /// Executes a GET request on IManager's public endpoint to retrieve the <see typeparamref="TResponse"/> object.
        /// </summary>
        /// <typeparam name="TResponse">Type to deserialize the response.</typeparam>
        /// <param name="apiHostName">The endpoint host name.</param>
        /// <param name="path">The relative path of the endpoint.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The <see typeparamref="TResponse"/> object.</returns>
        public async Task<TResponse> ExecuteGetRequestAsync<TResponse>([NotNull] Uri apiHostName, [NotNull] string path, CancellationToken cancellationToken = default) where TResponse : class
        {
            apiHostName.NullCheck(nameof(apiHostName));
            path.NullCheck(nameof(path));

            // The token is read while the message is built, so each call picks up the current
            // site's latest identity token.
            var baseHttpRequestMessage = BuildHttpRequestMessage(apiHostName, path, HttpMethod.Get);

            return await SendRequestAsync<TResponse>(baseHttpRequestMessage, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Executes a POST request on IManager's public endpoint to retrieve the <see typeparamref="TResponse"/> object.
        /// </summary>
        /// <typeparam name="TResponse">Type to deserialize the response.</typeparam>
        /// <typeparam name="TRequestBody">Type to dedicate to request body.</typeparam>
        /// <param name="apiHostName">The endpoint host name.</param>
        /// <param name="path">The relative path of the endpoint.</param>
        /// <param name="requestBody">Body of the request.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The <see typeparamref="TResponse"/> object.</returns>
        public async Task<TResponse> ExecutePostRequestAsync<TRequestBody, TResponse>([NotNull] Uri apiHostName, [NotNull] string path, [CanBeNull] TRequestBody requestBody = null, CancellationToken cancellationToken = default) where TRequestBody : class where TResponse : class
        {
            apiHostName.NullCheck(nameof(apiHostName));
            path.NullCheck(nameof(path));

            var baseHttpRequestMessage = BuildHttpRequestMessage(apiHostName, path, HttpMethod.Post, requestBody);

            return await SendRequestAsync<TResponse>(baseHttpRequestMessage, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Executes a PUT request on IManager's public endpoint to retrieve the <see typeparamref="TResponse"/> object.
        /// </summary>
        /// <typeparam name="TResponse">Type to deserialize the response.</typeparam>
        /// <typeparam name="TRequestBody">Type to dedicate to request body.</typeparam>
        /// <param name="apiHostName">The endpoint host name.</param>
        /// <param name="path">The relative path of the endpoint.</param>
        /// <param name="requestBody">Body of the request.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The <see typeparamref="TResponse"/> object.</returns>
        public async Task<TResponse> ExecutePutRequestAsync<TRequestBody, TResponse>([NotNull] Uri apiHostName, [NotNull] string path, [CanBeNull] TRequestBody requestBody = null, CancellationToken cancellationToken = default) where TRequestBody : class where TResponse : class
        {
            apiHostName.NullCheck(nameof(apiHostName));
            path.NullCheck(nameof(path));

            var baseHttpRequestMessage = BuildHttpRequestMessage(apiHostName, path, HttpMethod.Put, requestBody);

            return await SendRequestAsync<TResponse>(baseHttpRequestMessage, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Executes a DELETE request on IManager's public endpoint to retrieve the <see typeparamref="TResponse"/> object.
        /// </summary>
        /// <typeparam name="TResponse">Type to deserialize the response.</typeparam>
        /// <param name="apiHostName">The endpoint host name.</param>
        /// <param name="path">The relative path of the endpoint.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>The <see typeparamref="TResponse"/> object.</returns>
        public async Task<TResponse> ExecuteDeleteRequestAsync<TResponse>([NotNull] Uri apiHostName, [NotNull] string path, CancellationToken cancellationToken = default) where TResponse : class
        {
            apiHostName.NullCheck(nameof(apiHostName));
            path.NullCheck(nameof(path));

            var baseHttpRequestMessage = BuildHttpRequestMessage(apiHostName, path, HttpMethod.Delete);

            return await SendRequestAsync<TResponse>(baseHttpRequestMessage, cancellationToken).ConfigureAwait(false);
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// The path is resolved against apiHostName with Uri rules: a path starting with "/"
        /// replaces the base path, and a base without a trailing "/" loses its last segment.
        /// </summary>
        private static HttpRequestMessage BuildHttpRequestMessage([NotNull] Uri apiHostName, [NotNull] string path, [NotNull] HttpMethod httpMethod, [CanBeNull] object requestBody = null)
        {
            apiHostName.NullCheck(nameof(apiHostName));
            path.NullCheck(nameof(path));
            httpMethod.NullCheck(nameof(httpMethod));

            var httpRequestMessageBuilder = new HttpRequestMessageBuilder()
                .WithHttpUri(new Uri(apiHostName, path))
                .WithHttpMethod(httpMethod)
                .WithBearerToken(GetAccessTokenFromCurrentSite());
            
            // With no body, no content is attached, which keeps GET and DELETE and body-less POST
            // or PUT free of a payload.
            if (requestBody is null)
            {
                return httpRequestMessageBuilder.Build();
            }
            
            httpRequestMessageBuilder.WithHttpContent(requestBody);
                
            return httpRequestMessageBuilder.Build();
        }
        
        private static async Task<TResponse> SendRequestAsync<TResponse>([NotNull] HttpRequestMessage httpRequestMessage, CancellationToken cancellationToken = default) where TResponse : class
        {
            httpRequestMessage.NullCheck(nameof(httpRequestMessage));

            HttpResponseMessage httpResponseMessage;
            try
            {
                // Only a failure to send or receive is caught here; it is logged with the method
                // and URI and rethrown unchanged, cancellation included.
                httpResponseMessage = await Client.SendAsync(httpRequestMessage, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(nameof(WebApiClient), true, nameof(SendRequestAsync), "Unknown error while sending the request", GetRequestInfo(httpRequestMessage).Append(e).ToArray());
                throw;
            }

            // Only 200 counts as success; 201, 204 and other 2xx codes are treated as errors just
            // like 4xx and 5xx.
            if (httpResponseMessage.StatusCode != HttpStatusCode.OK)
            {
                var message = $"Server returned status code '{httpResponseMessage.StatusCode}' with reason phrase '{httpResponseMessage.ReasonPhrase}'";
                EnvironmentManager.Instance.Log(nameof(WebApiClient), true, nameof(SendRequestAsync), message, GetRequestInfo(httpRequestMessage));

                // 403 becomes UnauthorizedAccessException so callers can tell a denied permission
                // apart from other failures, which surface as InvalidOperationException.
                if (httpResponseMessage.StatusCode is HttpStatusCode.Forbidden)
                {
                    throw new UnauthorizedAccessException(message);
                }

                throw new InvalidOperationException(message);
            }

            // The body is read without the cancellation token, so cancellation has no effect once
            // the status has been checked.
            return DeserializeResponse<TResponse>(await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false));
        }

        private static object[] GetRequestInfo(HttpRequestMessage requestMessage)
        {
            return new object[] { $"Method={requestMessage.Method}", $"RequestUri='{requestMessage.RequestUri}'" };
        }

        private static TResponse DeserializeResponse<TResponse>([NotNull] string webApiContentResponse) where TResponse : class
        {
            webApiContentResponse.NullCheck(nameof(webApiContentResponse));

            try
            {
                // An empty or "null" body yields null instead of throwing, so callers must allow
                // for a null result even after a 200.
                return JsonConvert.DeserializeObject<TResponse>(webApiContentResponse);
            }
            catch (Exception e)
            {
                // The whole response body goes into the log, so large or sensitive replies end up
                // in the log as they are.
                EnvironmentManager.Instance.Log(nameof(WebApiClient), true, nameof(DeserializeResponse), $"Error while deserializing the content response: '{webApiContentResponse}'", e);
                throw;
            }
        }

        private static string GetAccessTokenFromCurrentSite()
        {
            // The token comes from the login settings cached for the current site's server, the
            // same site WebApiUriProvider builds its URI from.
            return LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.CurrentSite.ServerId).IdentityTokenCache.Token;
        }

        #endregion

        #region Public Static Properties

        public static IWebApiClient Instance
        {
            get
            {
                return LazyInstance.Value;
            }
        }

        #endregion
    }
}
