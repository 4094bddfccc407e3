/*
 * Finds a server's API gateway and product version from its well-known JSON document. Each lookup
 * first tries api/.well-known/uris and falls back to ManagementServer/.well-known/uris, both
 * relative to the server URI. The LoginSettings path needs an OAuth login with a token cache,
 * caches each result per login instance for 60 seconds and probes gateways with the bearer token.
 * The Uri path is unauthenticated and uncached, and it takes the first listed gateway. Every HTTP
 * call blocks the caller and turns timeouts and request failures into null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Login;

namespace VideoOS.Platform.Proxy.RestApi
{
    public static class WellKnownInformation
    {
        private const string WellKnownIdpConfigPath = "/IDP/.well-known/openid-configuration";
        private const string WellKnownUrisManagementServer = "ManagementServer/.well-known/uris";
        private const string WellKnownApiGateway = "api/.well-known/uris";
        private const string ServerUpTestUri = "rest/v1/sites";
        private const string apiGatewayKey = "ApiGateways";
        private const string ProductVersionKey = "ProductVersion";
        private const int DefaultHttpTimeoutInSeconds = 15;

        /// <summary>
        /// Shared by all threads and guarded by locking the dictionary itself. It is keyed by
        /// LoginSettings.InstanceGuid, and failed lookups are stored too, as entries with a null
        /// JsonObject.
        /// </summary>
        private static Dictionary<Guid, WellKnownInformationResponse>
                _wellKnownInformationResponses = new Dictionary<Guid, WellKnownInformationResponse>();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "login")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings")]
        public static Uri GetApiGatewayUri(LoginSettings loginSettings)
        {
            var wellKnownInfo = GetWellKnownInfo(loginSettings);
            if (wellKnownInfo == null)
            {
                return null;
            }

            var apiGatewaysList = wellKnownInfo.GetChild(apiGatewayKey);

            // Starting from 23.1 we have implemented a HA (Load Balancing) solution so no need to search for the one responding to us.
            var productVersion = wellKnownInfo.GetString(ProductVersionKey);
            // The version is compared as a string; only values ordered after "23.1" reach the
            // probe, and "23.1" itself gives null.
            if (!string.IsNullOrEmpty(productVersion) &&
                productVersion.CompareTo("23.1") > 0)
            {
                if (apiGatewaysList != null && apiGatewaysList.IsArray && !apiGatewaysList.IsEmptyArray)
                {
                    var apiGatewaysListCollection = apiGatewaysList.GetChildren();
                    if (apiGatewaysListCollection.Count > 0)
                    {
                        // Probing starts at a random index and wraps round, so each gateway is
                        // tried once: with 3 gateways and a start of 2, the order is 2, 0, 1. Each
                        // try can last up to the HTTP timeout, so 3 silent gateways take 45
                        // seconds at the default 15.
                        var firstTryIndex = RandomIndex(apiGatewaysListCollection.Count);
                        var index = firstTryIndex;
                        do
                        {
                            // A list entry that is not an absolute URI throws UriFormatException,
                            // which is not caught here.
                            var apiGateway = new Uri(apiGatewaysListCollection[index].Value);
                            // Relative paths resolve against the gateway URI, so a gateway path
                            // ending in /api becomes /rest/v1/sites, while one ending in /api/
                            // becomes /api/rest/v1/sites; the returned rest/v1 URI follows the
                            // same rule.
                            var uriRequest = new Uri(apiGateway, ServerUpTestUri);
                            if (PerformHTTPGet(loginSettings, uriRequest) != null)
                            {
                                // We have a working api gateway
                                return new Uri(apiGateway, "rest/v1");
                            }

                            index++;
                            if (index >= apiGatewaysListCollection.Count)
                                index = 0;
                        } while (index != firstTryIndex);
                    }
                }
            }

            return null;

        }

        /// <summary>
        /// The API gateway of a server, found without logging in: the first one the server lists.
        /// Null for servers before 23.1 and when the server does not answer.
        /// </summary>
        public static Uri GetApiGatewayUri(Uri serverUri)
        {
            var wellKnownInfo = GetWellKnownInfo(serverUri);
            var productVersion = wellKnownInfo?.GetString(ProductVersionKey);
            var apiGatewaysList = wellKnownInfo?.GetChild(apiGatewayKey);
            // Same version and list rules as the login overload, but with no probing and no token:
            // the first listed gateway is returned without checking that it answers.
            if (string.IsNullOrEmpty(productVersion) || productVersion.CompareTo("23.1") <= 0 ||
                apiGatewaysList == null || !apiGatewaysList.IsArray || apiGatewaysList.IsEmptyArray)
            {
                return null;
            }
            return new Uri(new Uri(apiGatewaysList.GetChildAt(0).Value), "rest/v1");
        }

        /// <summary>
        /// The product version of a server, found without logging in; null when it does not answer.
        /// </summary>
        internal static string GetProductVersion(string serverUri)
        {
            // The string must be an absolute URI, or the Uri constructor throws.
            return GetWellKnownInfo(new Uri(serverUri))?.GetString(ProductVersionKey);
        }

        /// <summary>
        /// The management server document is fetched only when the gateway document gives no 200
        /// answer or the request fails.
        /// </summary>
        private static JsonObject GetWellKnownInfo(Uri serverUri)
        {
            var resultString = PerformHTTPGet(new Uri(serverUri, WellKnownApiGateway)) ??
                               PerformHTTPGet(new Uri(serverUri, WellKnownUrisManagementServer));
            return resultString == null ? null : JsonObject.Parse(resultString);
        }

        internal static string GetProductVersion(LoginSettings loginSettings)
        {
            var wellKnownInfo = GetWellKnownInfo(loginSettings);
            return wellKnownInfo?.GetString(ProductVersionKey);
        }

        private static JsonObject GetWellKnownInfo(LoginSettings loginSettings)
        {
            if (loginSettings == null)
                throw new ArgumentNullException(nameof(loginSettings));

            // Without an OAuth connection and a token cache, null is returned and nothing is
            // fetched or cached.
            if (!loginSettings.IsOAuthConnection || loginSettings.IdentityTokenCache == null)
            {
                return null;
            }
            lock (_wellKnownInformationResponses)
            {
                // A cached entry is used for its 60 seconds even when it holds null, so a failed
                // lookup is not retried within that time.
                if (_wellKnownInformationResponses.TryGetValue(loginSettings.InstanceGuid, out var wellKnownInformationResponse))
                {
                    if (wellKnownInformationResponse.ValidUntilDateTime > DateTime.UtcNow)
                        return wellKnownInformationResponse.JsonObject;
                }
            }

            // This takes a long time so no locking...
            var resultString = PerformHTTPGet(new Uri(loginSettings.Uri, WellKnownApiGateway));
            if (resultString == null)
            {
                resultString = PerformHTTPGet(new Uri(loginSettings.Uri, WellKnownUrisManagementServer));
            }
            // The lock was released during the fetch, so concurrent callers for one instance may
            // both fetch; whichever stores last replaces the other's entry.
            lock (_wellKnownInformationResponses)
            {
                if (resultString == null)
                {
                    _wellKnownInformationResponses[loginSettings.InstanceGuid] = new WellKnownInformationResponse(null);
                    return null;
                }
            }

            // Parsing runs outside the lock; if it throws, nothing is cached for this lookup.
            var json = JsonObject.Parse(resultString);

            lock (_wellKnownInformationResponses)
            {
                _wellKnownInformationResponses[loginSettings.InstanceGuid] =
                    new WellKnownInformationResponse(json);
                // Expired entries are pruned only after a successful fetch, and an entry keyed by
                // Guid.Empty is never removed here. ToList copies the matches first, so the
                // dictionary is not modified while it is enumerated.
                foreach (var wellKnownInformationResponse in _wellKnownInformationResponses
                             .Where(w => w.Value.ValidUntilDateTime < DateTime.UtcNow)
                             .ToList())
                {
                    if (wellKnownInformationResponse.Key != Guid.Empty)
                        _wellKnownInformationResponses.Remove(wellKnownInformationResponse.Key);
                }
            }

            return json;
        }

        private static int RandomIndex(int max)
        {
            // Seeded from the current millisecond; returns an index from 0 to max - 1.
            return new Random(DateTime.Now.Millisecond).Next(max);
        }

        /// <summary>
        /// Unauthenticated GET. The body is read before the status check, but it is returned only
        /// for 200. Timeouts and HttpRequestException both give null.
        /// </summary>
        private static string PerformHTTPGet(Uri url)
        {
            // Each call builds and disposes its own HttpClient, with a JSON Accept header and the
            // timeout read at that moment.
            using (HttpClient httpClient = new HttpClient())
            {
                httpClient.DefaultRequestHeaders.Accept.Clear();
                httpClient.DefaultRequestHeaders.Accept
                    .Add(new MediaTypeWithQualityHeaderValue("application/json"));
                httpClient.Timeout = TimeSpan.FromSeconds(HttpTimeoutInSeconds);
                try
                {
                    var response = httpClient.GetAsync(url).ConfigureAwait(false).GetAwaiter()
                        .GetResult();

                    if (response.Content == null)
                        return null;
                    var resultString = response.Content.ReadAsStringAsync()
                        .ConfigureAwait(false)
                        .GetAwaiter()
                        .GetResult();
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        return null;
                    return resultString;
                }
                catch (HttpRequestException)
                {
                    return null;
                }
                catch (TaskCanceledException)
                {
                    return null;
                }
            }
        }
        
        private static string PerformHTTPGet(LoginSettings loginSettings, Uri url)
        {
            // Without a token cache, no request is made. The token is read from the cache at call
            // time and sent as a Bearer header.
            if (loginSettings.IdentityTokenCache == null)
                return null;

            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Accept.Clear();
                    httpClient.DefaultRequestHeaders.Accept
                        .Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", loginSettings.IdentityTokenCache.Token);
                    httpClient.Timeout = TimeSpan.FromSeconds(HttpTimeoutInSeconds);
                    var response = httpClient.GetAsync(url).ConfigureAwait(false).GetAwaiter()
                        .GetResult();

                    if (response.Content == null)
                        return null;
                    var resultString = response.Content.ReadAsStringAsync()
                        .ConfigureAwait(false)
                        .GetAwaiter()
                        .GetResult();
                    if (response.StatusCode != System.Net.HttpStatusCode.OK)
                        return null;
                    return resultString;
                }
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (TaskCanceledException)
            {
                return null;
            }

        }

        /// <summary>
        /// Reads the ConnectionCheckTimeout environment option on each access. "30" gives 30
        /// seconds, while a missing option, "0", a negative number or non-numeric text gives the
        /// default of 15.
        /// </summary>
        private static int HttpTimeoutInSeconds
        {
            get
            {
                var httpTimeout = DefaultHttpTimeoutInSeconds;
                var environmentOptions = EnvironmentManager.Instance;
                if (environmentOptions != null && environmentOptions.EnvironmentOptions.TryGetValue("ConnectionCheckTimeout", out string httpTimeoutAsString))
                {
                    // TryParse sets httpTimeout to 0 when it fails, so the default has to be
                    // restored here.
                    if (!int.TryParse(httpTimeoutAsString, out httpTimeout) || httpTimeout <= 0)
                        httpTimeout = DefaultHttpTimeoutInSeconds;
                }
                return httpTimeout;
            }
        }
    }

    /// <summary>
    /// One cached well-known lookup. It expires 60 seconds after construction, measured in UTC, and
    /// a null JsonObject records a failed fetch.
    /// </summary>
    internal class WellKnownInformationResponse
    {
        public JsonObject JsonObject { get; set; }
        public DateTime ValidUntilDateTime { get; set; }

        public WellKnownInformationResponse(JsonObject jsonObject)
        {
            JsonObject = jsonObject;
            ValidUntilDateTime = DateTime.UtcNow + TimeSpan.FromSeconds(60);
        }
    }
}
