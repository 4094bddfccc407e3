using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Shared.ServerAPI.ApiGatewayClient.ServerLogs;

namespace VideoOS.Shared.ServerAPI.ApiGatewayClient.ServerLogsSettings
{
    /// <summary>The server log settings: the lowest log level that the management server logs and its culture.</summary>
    public partial class ServerLogsSettingsResponse
    {
        [JsonProperty("logLevel")]
        public string LogLevel { get; set; }

        [JsonProperty("culture")]
        public string Culture { get; set; }
    }

    /// <summary>
    /// Reads the server log settings (the management server's serverLogsSettings, through the API gateway's rest/v1/).
    /// </summary>
    public partial class ApiGatewayClientServerLogsSettings
    {
        private const string RestApiPath = "rest/v1/";

        private readonly HttpClient _httpClient;
        private readonly ITokenCache _tokenCache;

        public ApiGatewayClientServerLogsSettings(HttpClient httpClient, ITokenCache tokenCache, Uri baseUrl)
        {
            _httpClient = httpClient;
            _tokenCache = tokenCache;
            BaseUrl = new Uri(baseUrl, RestApiPath).AbsoluteUri;
        }

        public string BaseUrl { get; }

        public virtual async Task<ServerLogsSettingsResponse> GetAsync(CancellationToken cancellationToken)
        {
            using (var request_ = new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(BaseUrl), "serverLogsSettings")))
            {
                request_.Headers.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));
                var jwtToken = await _tokenCache.RefreshToken(cancellationToken).ConfigureAwait(false);
                request_.Headers.Authorization = new AuthenticationHeaderValue("Bearer", jwtToken.RawData);

                using (var response_ = await _httpClient.SendAsync(request_, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    var headers_ = response_.Headers.Concat(response_.Content?.Headers ?? Enumerable.Empty<System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.IEnumerable<string>>>())
                        .GroupBy(h_ => h_.Key).ToDictionary(g_ => g_.Key, g_ => g_.Last().Value);
                    var status_ = (int)response_.StatusCode;
                    var responseText_ = response_.Content == null ? null : await response_.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (status_ != 200)
                    {
                        throw new ApiGatewayClientServerLogsException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                    }

                    try
                    {
                        return JsonConvert.DeserializeObject<ServerLogsSettingsResponse>(responseText_ ?? string.Empty)
                               ?? throw new ApiGatewayClientServerLogsException("Response was null which was not expected.", status_, responseText_, headers_, null);
                    }
                    catch (JsonException exception)
                    {
                        throw new ApiGatewayClientServerLogsException("Could not deserialize the response body string as " + typeof(ServerLogsSettingsResponse).FullName + ".", status_, responseText_, headers_, exception);
                    }
                }
            }
        }
    }
}
