using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Communication.Rest.Client
{
    /// <summary>
    /// The request and response handling that the generated REST clients (alarms, events) share.
    /// </summary>
    public abstract partial class ClientWithBearerTokenBase
    {
        /// <summary>PATCH, which .NET Framework's HttpMethod does not name.</summary>
        protected static readonly HttpMethod Patch = new HttpMethod("PATCH");

        private HttpClient _httpClient;

        /// <summary>
        /// The API's base address, e.g. the API gateway's rest/v1 or the event server's /rest/alarms/v1/.
        /// </summary>
        public string BaseUrl { get; set; }

        /// <summary>
        /// Extra headers added to every request (see <see cref="IRestApiCustomHeaderFactory"/>).
        /// </summary>
        public Func<IEnumerable<KeyValuePair<string, string>>> CustomHeaders { get; set; }

        protected void Initialize(string baseUrl, HttpClient httpClient)
        {
            BaseUrl = baseUrl;
            _httpClient = httpClient;
        }

        /// <summary>
        /// The API's exception for an answer that is not a success, with its status and body.
        /// </summary>
        protected abstract Exception CreateApiException(string message, int statusCode, string response, Exception innerException);

        /// <summary>
        /// Sends the request to BaseUrl/path with the bearer token, the custom headers and the body
        /// as JSON, and reads the JSON answer. query holds name, value pairs; null values are left out.
        /// </summary>
        protected async Task<T> SendAsync<T>(HttpMethod method, string path, object body, CancellationToken cancellationToken, params object[] query)
        {
            var url = new StringBuilder(BaseUrl?.TrimEnd('/')).Append('/').Append(path);
            var separator = '?';
            for (int i = 0; i + 1 < query.Length; i += 2)
            {
                if (query[i + 1] == null)
                    continue;
                var value = query[i + 1] is bool flag ? (flag ? "true" : "false") : Convert.ToString(query[i + 1], CultureInfo.InvariantCulture);
                url.Append(separator).Append(Uri.EscapeDataString((string)query[i])).Append('=').Append(Uri.EscapeDataString(value));
                separator = '&';
            }

            using (var request = await CreateHttpRequestMessageAsync(cancellationToken).ConfigureAwait(false))
            {
                request.Method = method;
                request.RequestUri = new Uri(url.ToString(), UriKind.RelativeOrAbsolute);
                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                if (CustomHeaders != null)
                {
                    foreach (var header in CustomHeaders())
                        request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                if (body != null)
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

                using (var response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, cancellationToken).ConfigureAwait(false))
                {
                    var text = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    var status = (int)response.StatusCode;
                    if (!response.IsSuccessStatusCode)
                        throw CreateApiException("The HTTP status code of the response was not expected (" + status + ").", status, text, null);
                    if (string.IsNullOrEmpty(text))
                        return default(T);
                    try
                    {
                        return JsonConvert.DeserializeObject<T>(text);
                    }
                    catch (JsonException e)
                    {
                        throw CreateApiException("Could not deserialize the response body.", status, text, e);
                    }
                }
            }
        }
    }
}
