/*
 * Wraps the registered-services REST endpoint of a management server in a synchronous client. One
 * of the two Create factories checks the server's product version and records the login settings
 * or a bare URI. Initialize then picks the base URL and builds the shared HttpClient. The public
 * methods build JSON with JsonBuilder, send it through the GetRequest, Post, Patch or Delete
 * helpers, and turn each reply into ServiceInformation objects or an exception. Each public call
 * blocks on an async HTTP request, and a request carries a bearer token whenever the login
 * settings have a token cache.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using VideoOS.Platform.JsonHandling;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.Proxy.RestApi
{
    public class ServiceRegistrationClient : IServiceRegistrationClient
    {
        /// <summary>
        /// Root of every request URL, set once by Initialize; the three read methods throw
        /// ArgumentException while it is null.
        /// </summary>
        private string BaseUrl;
        /// <summary>
        /// Shared by all requests; Dispose disposes and clears it, and GetClient rebuilds it when
        /// it is null.
        /// </summary>
        private HttpClient _httpClient;
        /// <summary>
        /// Null when the client was created from a bare URI, in which case CreateRequestMessage
        /// adds no Authorization header.
        /// </summary>
        private LoginSettings _loginSettings;
        /// <summary>
        /// Server address that Initialize turns into BaseUrl, either directly or through the API
        /// gateway lookup.
        /// </summary>
        private Uri _baseUri;
        /// <summary>
        /// Gates the DebugLog calls and the string building that feeds them; internal, so code in
        /// the same assembly can change it after creation.
        /// </summary>
        internal bool _debugLog = false;

        const string ErrorKey = "error";
        /// <summary>
        /// Serves both as the URL path segment for every request and as the name passed to the
        /// debug log.
        /// </summary>
        const string RegisteredServices = "registeredServices";

        /// <summary>
        /// Flags collected by SetOption; only GetServices reads them, and only the value
        /// VMSinternal has an effect.
        /// </summary>
        private List<string> _options = new List<string>();
        /// <summary>
        /// Used for internal endpoints.
        /// </summary>
        /// <param name="optionValue"></param>
        public void SetOption(string optionValue)
        {
            // Duplicates are kept, but GetServices tests with Contains, so a repeated flag acts
            // the same as a single one.
            _options.Add(optionValue);
        }

        /// <summary>
        /// Returns null instead of throwing when the product version is unknown or below 24.1, so
        /// callers must check the result before use.
        /// </summary>
        public static ServiceRegistrationClient Create(LoginSettings loginSettings, bool debugLog)
        {
            // The major and minor parts are compared numerically against 24.1.
            string productVersion = WellKnownInformation.GetProductVersion(loginSettings);
            if (productVersion == null || RestApiBase.IsVersionBelow(productVersion, 24, 1))
                return null;

            ServiceRegistrationClient result = new ServiceRegistrationClient
            {
                _debugLog = debugLog,
                _loginSettings = loginSettings,
                _baseUri = loginSettings.Uri
            };
            // Initialize throws when no base URL can be found, so Create yields a ready client,
            // null, or an exception.
            result.Initialize();
            return result;
        }

        /// <summary>
        /// Same as the login-based factory, except that the version lookup uses the URI string and
        /// no login settings are kept, so requests go out without a bearer token.
        /// </summary>
        public static ServiceRegistrationClient Create(Uri uri, bool debugLog)
        {
            string productVersion = WellKnownInformation.GetProductVersion(uri.ToString());
            if (productVersion == null || RestApiBase.IsVersionBelow(productVersion, 24, 1))
                return null;

            ServiceRegistrationClient result = new ServiceRegistrationClient
            {
                _debugLog = debugLog,
                _loginSettings = null,
                _baseUri = uri
            };
            result.Initialize();
            return result;
        }

        /// <summary>
        /// Called by Create methods
        /// </summary>
        private void Initialize()
        {
            // The first client gets a 20-second timeout and no default Authorization header; the
            // token is attached to each request in CreateRequestMessage instead.
            _httpClient = new HttpClient();
            _httpClient.DefaultRequestHeaders.Accept.Clear();
            _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            _httpClient.Timeout = TimeSpan.FromSeconds(20);
            BaseUrl = ConfigurationApiManager.BypassApiGateway ? string.Format(CultureInfo.InvariantCulture, "{0}ManagementServer/api", _baseUri) : WellKnownInformation.GetApiGatewayUri(_baseUri)?.ToString();
            if (_debugLog)
                DebugLog($"BaseUrl = {BaseUrl}");
            // A null BaseUrl means neither path produced an address, and the exception keeps
            // Create from returning a client that cannot form URLs.
            if (BaseUrl == null)
                throw new DRARIVELException("Unable to locate server");
        }

        public List<ServiceInformation> GetServices()
        {
            if (BaseUrl == null)
                throw new ArgumentException("Server not ready");

            List<ServiceInformation> result = new List<ServiceInformation>();
            var restOfUrl = string.Empty;
            // With the VMSinternal option set, the request becomes
            // {BaseUrl}/registeredServices?VMSinternal=, an empty-valued query flag.
            if (_options != null && _options.Count > 0 && _options.Contains("VMSinternal"))
                restOfUrl = "?VMSinternal=";
            var url = $"{BaseUrl}/{RegisteredServices}{restOfUrl}";
            var task = GetRequest(url).GetAwaiter();
            // The list reply holds its entries under an array child, and each entry is converted
            // by ConvertJsonToClass in the order the server sent them.
            var jsonObjectResult = JsonObject.Parse(task.GetResult()).GetChild("array");
            foreach (var v in jsonObjectResult.GetChildren())
            {
                result.Add(ConvertJsonToClass(v));
            }
            return result;
        }

        /// <summary>
        /// A 404 comes back from GetRequest as null and is turned into
        /// PathNotFoundDRARIVELException naming the requested id.
        /// </summary>
        public ServiceInformation GetService(Guid instance)
        {
            if (BaseUrl == null)
                throw new ArgumentException("Server not ready");

            string url = string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}", BaseUrl, RegisteredServices, instance);
            var jsonResult = GetRequest(url).GetAwaiter().GetResult();
            if (jsonResult == null)
            {
                throw new PathNotFoundDRARIVELException(instance.ToString());
            }
            // Unlike the list calls, a single service sits under the data child of the reply.
            return ConvertJsonToClass(JsonObject.Parse(jsonResult).GetChild("data"));
        }

        /// <summary>
        /// Filters on the client side: the full list is fetched without the VMSinternal query, and
        /// only entries whose parsed type equals serviceType are kept.
        /// </summary>
        public List<ServiceInformation> GetServicesOfType(Guid serviceType)
        {
            if (BaseUrl == null)
                throw new ArgumentException("Server not ready");

            List<ServiceInformation> result = new List<ServiceInformation>();
            var url = $"{BaseUrl}/{RegisteredServices}";
            var task = GetRequest(url).GetAwaiter();
            var jsonObjectResult = JsonObject.Parse(task.GetResult()).GetChild("array");

            foreach (var v in jsonObjectResult.GetChildren())
            {
                var info = ConvertJsonToClass(v);
                if (info.type == serviceType)
                    result.Add(info);
            }
            return result;
        }
        public void RegisterService(Guid serviceType, Guid instance, Uri[] uris, string name, string description, string customData)
        {
            // Registers without endpoints; the seven-argument overload leaves the endpoints key
            // out when it gets null.
            RegisterService(serviceType, instance, uris, name, description, customData, null);
        }

        public void RegisterService(Guid serviceType, Guid instance, Uri[] uris, string name, string description, string customData, List<ServiceInformationEndpoint> endpoints)
        {
            // Guid.Empty counts as a missing value for both ids, so it is reported as
            // ArgumentNullException, like the null reference checks below.
            if (serviceType == Guid.Empty)
                throw new ArgumentNullException(nameof(serviceType));
            if (instance == Guid.Empty)
                throw new ArgumentNullException(nameof(instance));
            if (uris == null)
                throw new ArgumentNullException(nameof(uris));
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (description == null)
                throw new ArgumentNullException(nameof(description));

            // JsonBuilder(true) is used here for arrays filled with AppendElement and
            // JsonBuilder(false) for objects filled with keys; each URI is added as its ToString
            // text in quotes.
            var urisJson = new JsonBuilder(true);
            foreach (var uri in uris)
                urisJson.AppendElement($"\"{uri.ToString()}\"");
            JsonBuilder endpointJson = null;
            if (endpoints != null)
            {
                endpointJson = new JsonBuilder(true);
                foreach (var endpoint in endpoints)
                {
                    // Each endpoint becomes its own object with its four string fields escaped,
                    // and is then added to the endpoints array as finished JSON.
                    var jsonBuilder = new JsonBuilder(false);
                    jsonBuilder.AppendKeyStringEscaped("authentication", endpoint.authentication);
                    jsonBuilder.AppendKeyStringEscaped("description", endpoint.description);
                    jsonBuilder.AppendKeyStringEscaped("name", endpoint.name);
                    jsonBuilder.AppendKeyStringEscaped("uri", endpoint.uri);
                    endpointJson.AppendElement(jsonBuilder.ToJson());
                }
            }

            var json = new JsonBuilder(false);
            json.AppendKeyStringEscaped("name", name);
            json.AppendKeyStringEscaped("description", description);
            json.AppendKeyString("serviceType", serviceType.ToString());
            // New registrations are always sent as enabled; UpdateService is the way to change
            // that flag afterwards.
            json.AppendKeyValue("enabled", "true");
            // customData is left out entirely when it is null or empty, rather than sent as an
            // empty string.
            if (!string.IsNullOrEmpty(customData))
                json.AppendKeyStringEscaped("customData", customData);
            // The uris array is passed as finished JSON text, the same way enabled is passed as
            // the literal true.
            json.AppendKeyValue("uris", urisJson.ToJson());
            // The instance Guid is sent as id in its default hyphenated ToString form, the same
            // text that Delete and Patch later put in the URL.
            json.AppendKeyString("id", instance.ToString());
            if (endpointJson != null)
                json.AppendKeyValue("endpoints", endpointJson.ToJson());

            var result = Post(json.ToJson(), out int httpCode);
            // Only 201 counts as success here; any other code, including other 2xx codes, is
            // mapped to an exception.
            if (httpCode != 201)
            {
                ThrowExceptionFromHttpCode(httpCode, result);
            }
        }

        public void UnregisterService(Guid instance)
        {
            if (instance == Guid.Empty)
                throw new ArgumentNullException(nameof(instance));
            var result = Delete(instance, out int httpCode);
            // Unregistering needs exactly 200; a 404 for an unknown instance surfaces as
            // PathNotFoundDRARIVELException.
            if (httpCode != 200)
            {
                ThrowExceptionFromHttpCode(httpCode, result);
            }
        }

        /// <summary>
        /// Only the arguments that are not null go into the PATCH body, e.g. enabled false with
        /// null customData and uris sends just the enabled key; if all three are null, the body has
        /// no fields.
        /// </summary>
        public void UpdateService(Guid instance, bool? enabled, string customData, string[] uris)
        {
            var json = new JsonBuilder(false);

            if (uris != null)
            {
                var urisJson = new JsonBuilder(true);
                // Unlike RegisterService, these URIs are plain strings and go into the array in
                // quotes as given.
                foreach (var uri in uris)
                    urisJson.AppendElement($"\"{uri}\"");
                json.AppendKeyValue("uris", urisJson.ToJson());
            }
            if (enabled.HasValue)
                json.AppendKeyValue("enabled", enabled.Value ? "true" : "false");
            if (customData != null)
                json.AppendKeyStringEscaped("customData", customData);

            var result = Patch(instance, json.ToJson(), out int httpCode);
            if (httpCode != 200)
            {
                ThrowExceptionFromHttpCode(httpCode, result);
            }
        }

        #region Helpers
        private void DebugLog(string text)
        {
            // Writes only when debug logging is on and an EnvironmentManager instance exists,
            // passing the registeredServices constant along with the text.
            if (_debugLog && EnvironmentManager.Instance != null)
                EnvironmentManager.Instance.Log(false, RegisteredServices, text);
        }
        #endregion

        #region Json parsing
        /// <summary>
        /// Always throws: it maps the status code of a failed write, plus an optional error body,
        /// to the matching exception type.
        /// </summary>
        private static void ThrowExceptionFromHttpCode(int httpCode, JsonObject response)
        {
            String innerErrorText = string.Empty;
            var error = response?.GetChild(ErrorKey);
            var details = error?.GetChild("details");
            if (details != null && details.IsArray)
                innerErrorText = details.GetChildren().First().GetString("errorText");

            // 404 carries no text, 401 and 403 both become NotAuthorizedDRARIVELException, and 400
            // becomes InvalidParameterDRARIVELException; any other code, such as 409, gives
            // DRARIVELException with "Unknown error: httpCode=409".
            switch (httpCode)
            {
                case (int)HttpStatusCode.NotFound:
                    throw new PathNotFoundDRARIVELException();
                case (int)HttpStatusCode.Unauthorized:
                    throw new NotAuthorizedDRARIVELException(innerErrorText);
                case (int)HttpStatusCode.BadRequest:
                    throw new InvalidParameterDRARIVELException(innerErrorText);
                case (int)HttpStatusCode.Forbidden:
                    throw new NotAuthorizedDRARIVELException(innerErrorText);
                default:
                    throw new DRARIVELException(string.Format(CultureInfo.InvariantCulture, "Unknown error: httpCode={0}", httpCode));
            }
        }

        /// <summary>
        /// Converts registered service JSON data to a ServiceInformation class.
        /// </summary>
        /// <param name="s">Json object</param>
        /// <returns>Created ServiceInformation class</returns>
        private static ServiceInformation ConvertJsonToClass(JsonObject s)
        {
            ServiceInformation result = new ServiceInformation
            {
                description = s.GetString("description"),
                name = s.GetString("name"),
                customData = s.GetString("customData")
            };
            result.trusted = s.GetBool("trusted").Value;
            result.enabled = s.GetBool("enabled").Value;
            // An id or serviceType that is missing or not a valid Guid leaves the property at
            // Guid.Empty instead of failing, so GetServicesOfType matches such an entry only when
            // asked for Guid.Empty.
            if (Guid.TryParse(s.GetString("id"), out Guid guid))
                result.instance = guid;
            if (Guid.TryParse(s.GetString("serviceType"), out Guid guid2))
                result.type = guid2;

            // uris and endpoints are always set to a list, empty when the reply has no such key,
            // so callers need not check them for null.
            result.uris = new List<string>();
            var urisJson = s.GetChild("uris");
            if (urisJson != null)
            {
                // Each URI child contributes its raw Value text.
                foreach (var entry in urisJson.GetChildren())
                    result.uris.Add(entry.Value);
            }

            result.endpoints = new List<ServiceInformationEndpoint>();
            var endpointsJson = s.GetChild("endpoints");
            if (endpointsJson != null)
            {
                foreach (var entry in endpointsJson.GetChildren())
                {
                    var endpoint = new ServiceInformationEndpoint
                    {
                        authentication = entry.GetString("authentication"),
                        description = entry.GetString("description"),
                        name = entry.GetString("name"),
                        uri = entry.GetString("uri")
                    };
                    result.endpoints.Add(endpoint);
                }
            }
            return result;
        }

        #endregion Json parsing

        #region Http connection
        /// <summary>
        /// Returns the shared client and rebuilds it after Dispose has cleared it; the rebuilt
        /// client differs from Initialize's by a 120-second timeout and a default bearer header
        /// read from the login settings at rebuild time.
        /// </summary>
        private HttpClient GetClient()
        {
            if (_httpClient == null)
            {
                DebugLog("_httpClient is null - will try to reconstruct");
                _httpClient = new HttpClient();
                _httpClient.DefaultRequestHeaders.Accept.Clear();
                _httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _loginSettings.IdentityTokenCache.Token);
                _httpClient.Timeout = TimeSpan.FromSeconds(120);
            }
            return _httpClient;
        }

        private async Task<string> GetRequest(string url)
        {
            // The request and the response are both disposed when the call ends; the body is read
            // into a string first so it outlives the response.
            using (HttpRequestMessage request = CreateRequestMessage(HttpMethod.Get, url))
            {
                // ConfigureAwait(false) keeps the continuations off the caller's synchronization
                // context, which the public methods hold while blocking in GetResult.
                using (HttpResponseMessage result = await GetClient().SendAsync(request).ConfigureAwait(false))
                {
                    // A response with no content returns null before any status check, the same
                    // value a 404 produces.
                    if (result.Content == null)
                    {
                        if (_debugLog)
                            DebugLog($"---GET API: Request: {url}, Response: null");
                        return null;
                    }

                    string strResult = await result.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (_debugLog)
                        DebugLog($"---GET API: Request: {url}, Response: {strResult}");

                    // Status handling: 200 returns the body, 404 returns null, 503 becomes
                    // CommunicationDRARIVELException, and anything else becomes RestApiDRARIVELException.
                    if (result.StatusCode != HttpStatusCode.OK)
                    {
                        if (result.StatusCode == HttpStatusCode.NotFound)
                        {
                            return null;
                        }
                        if (result.StatusCode == HttpStatusCode.ServiceUnavailable)
                            throw new CommunicationDRARIVELException($"HttpCode: {result.StatusCode.ToString()}");
                        var errorMessage = FormattableString.Invariant($"GET Unexpected statuscode { result.StatusCode } in '{url}'");

                        // Parsing or reading the error body can fail on non-JSON text or an
                        // unexpected shape; the plain status message is then thrown as is.
                        try
                        {
                            var error = JsonObject.Parse(strResult)?.GetChild(ErrorKey);
                            if (error != null)
                            {
                                var errorRest = new ErrorRest(error);
                                // Each detail's errorText is appended after a dash, e.g. a 400
                                // with two details gives "GET Unexpected statuscode BadRequest in
                                // '<url>' - first - second".
                                errorMessage = errorRest.details.Aggregate(errorMessage, (current, detail) => current + " - "  + detail.errorText);
                            }
                        }
                        catch
                        {
                            // expected sometimes, no need to log
                        }
                        throw new RestApiDRARIVELException(errorMessage);
                    }
                    return strResult;
                }
            }
        }

        /// <summary>
        /// Sends the body to the collection URL, blocks for the reply, and returns the parsed body
        /// or null along with the numeric status for the caller to judge.
        /// </summary>
        private JsonObject Post(string json, out int httpStatus)
        {
            string url = string.Format(CultureInfo.InvariantCulture, "{0}/{1}", BaseUrl, RegisteredServices);
            if (_debugLog)
                DebugLog($"---Post API: Request: {url}, Body:{json}");

            var (resultString, statusCode) = PostRequest(url, json).GetAwaiter().GetResult();
            httpStatus = (int)statusCode;
            if (_debugLog)
                DebugLog($"---         Response: {resultString}");
            if (resultString != null)
                return JsonObject.Parse(resultString);
            return null;
        }

        /// <summary>
        /// Same pattern as Post, but sent to the single-service URL built from the instance id.
        /// </summary>
        private JsonObject Patch(Guid instance, string json, out int httpStatus)
        {
            string url = string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}", BaseUrl, RegisteredServices, instance);
            if (_debugLog)
                DebugLog($"---PATCH API: Request: {url}, Body:{json}");

            var (resultString, statusCode) = PatchRequest(url, json).GetAwaiter().GetResult();
            httpStatus = (int)statusCode;
            if (_debugLog)
                DebugLog($"---         Response: {resultString}");
            if (resultString != null)
                return JsonObject.Parse(resultString);
            return null;
        }

        /// <summary>
        /// DELETE sends no body; the reply text is parsed whenever it is not null, so
        /// ThrowExceptionFromHttpCode can read any error details.
        /// </summary>
        private JsonObject Delete(Guid instance, out int httpStatus)
        {
            string url = string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}", BaseUrl, RegisteredServices, instance);
            if (_debugLog)
                DebugLog($"---DELETE API: Request: {url}");

            var (resultString, statusCode) = DeleteRequest(url).GetAwaiter().GetResult();
            httpStatus = (int)statusCode;
            if (_debugLog)
                DebugLog($"---         Response: {resultString}");
            if (resultString != null)
                return JsonObject.Parse(resultString);
            return null;
        }

        /// <summary>
        /// Unlike GetRequest, this does not judge the status except for 503, which becomes
        /// CommunicationDRARIVELException; every other code, success or not, goes back with the
        /// body.
        /// </summary>
        private async Task<(string, int)> PostRequest(string url, string json)
        {
            using (HttpRequestMessage request = CreateRequestMessage(HttpMethod.Post, url, json))
            {
                using (HttpResponseMessage result = await GetClient().SendAsync(request).ConfigureAwait(false))
                {
                    string strResult = await result.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (result.StatusCode == HttpStatusCode.ServiceUnavailable)
                        throw new CommunicationDRARIVELException($"HttpCode: {result.StatusCode.ToString()}");
                    return (strResult, (int)result.StatusCode);
                }
            }
        }

        private async Task<(string, int)> PatchRequest(string url, string json)
        {
            // PATCH is built from its method name string rather than taken from a predefined
            // HttpMethod field.
            using (HttpRequestMessage request = CreateRequestMessage(new HttpMethod("PATCH"), url, json))
            {
                using (HttpResponseMessage result = await GetClient().SendAsync(request).ConfigureAwait(false))
                {
                    string strResult = await result.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (result.StatusCode == HttpStatusCode.ServiceUnavailable)
                        throw new CommunicationDRARIVELException($"HttpCode: {result.StatusCode.ToString()}");
                    return (strResult, (int)result.StatusCode);
                }
            }
        }

        private async Task<(string, int)> DeleteRequest(string url)
        {
            using (HttpRequestMessage request = CreateRequestMessage(HttpMethod.Delete, url))
            {
                using (HttpResponseMessage result = await GetClient().SendAsync(request).ConfigureAwait(false))
                {
                    string strResult = await result.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (result.StatusCode == HttpStatusCode.ServiceUnavailable)
                        throw new CommunicationDRARIVELException($"HttpCode: {result.StatusCode.ToString()}");
                    return (strResult, (int)result.StatusCode);
                }
            }
        }

        /// <summary>
        /// Builds a fresh message for each call; a body, when given, is sent as UTF-8
        /// application/json, and the bearer token is read from the token cache each time, so each
        /// request uses the cache's token at send time.
        /// </summary>
        private HttpRequestMessage CreateRequestMessage(HttpMethod method, string url, string body = null)
        {
            HttpRequestMessage message = new HttpRequestMessage(method, url);
            if (body != null)
            {
                message.Content = new StringContent(body, Encoding.UTF8, "application/json");
            }
            if (_loginSettings != null && _loginSettings.IdentityTokenCache != null)
            {
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _loginSettings.IdentityTokenCache.Token);
            }
            return message;
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Standard dispose pattern: the virtual overload does the work and the finalizer call is
        /// suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool all)
        {
            // Clearing the field makes a second Dispose do nothing, though a later request would
            // make GetClient build a new client.
            if (_httpClient != null)
            {
                _httpClient.Dispose();
                _httpClient = null;
            }
        }

        #endregion
    }
}
