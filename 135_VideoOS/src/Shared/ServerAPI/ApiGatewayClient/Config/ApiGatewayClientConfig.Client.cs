/*
 * Builds, sends and reads the JSON requests of the configuration REST client. SendAsync joins
 * BaseUrl with a relative path and adds the bearer token from the token cache. A reply with the
 * expected status goes to ReadObjectResponseAsync, and a 400 to 404 reply goes to ErrorAsync.
 * Segment, TasksQuery and RawQuery format pieces of such paths, and PatchBody builds partial
 * update bodies. One serializer setup is shared by all instances and used for request bodies,
 * replies and patches alike.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using VideoOS.IdentityServer.Common.Handlers;

namespace VideoOS.Shared.ServerAPI.ApiGatewayClient.Config
{
    /// <summary>
    /// The client of the configuration REST API behind the API gateway (BASE/rest/v1/{plural}[/{id}[/{childPlural}[/{childId}]]],
    /// tasks as POST ...?task=NAME). Each request carries the identity token of the token cache.
    /// </summary>
    public partial class ApiGatewayClientConfig
    {
        private const string RestApiPath = "rest/v1/";

        private readonly ITokenCache _tokenCache;
        /// <summary>
        /// Shared by every request; headers are only ever set on each request message, never on
        /// this instance.
        /// </summary>
        private readonly HttpClient _httpClient;
        private string _baseUrl;

        /// <summary>
        /// Built once on first use, thread-safely, and shared by every instance, so a change to
        /// these settings would affect all clients.
        /// </summary>
        private static readonly Lazy<JsonSerializerSettings> _settings = new Lazy<JsonSerializerSettings>(CreateSerializerSettings, true);

        public ApiGatewayClientConfig(HttpClient httpClient, ITokenCache tokenCache, Uri baseUrl)
        {
            _httpClient = httpClient;
            _tokenCache = tokenCache;
            BaseUrl = new Uri(baseUrl, RestApiPath).AbsoluteUri;
        }

        public string BaseUrl
        {
            get { return _baseUrl; }
            set
            {
                _baseUrl = value;
                // The trailing slash lets SendAsync append a path by plain concatenation. Null or
                // empty stays as given, and SendAsync then uses the path alone.
                if (!string.IsNullOrEmpty(_baseUrl) && !_baseUrl.EndsWith("/"))
                {
                    _baseUrl += "/";
                }
            }
        }

        // Set this to true when debugging to force reading the response as a string
        public bool ReadResponseAsString { get; set; }

        protected JsonSerializerSettings JsonSerializerSettings => _settings.Value;

        private static JsonSerializerSettings CreateSerializerSettings()
        {
            // Enums travel as their names (EnumMember values), as the server writes them.
            var settings = new JsonSerializerSettings();
            settings.Converters.Add(new StringEnumConverter());
            return settings;
        }

        /// <summary>
        /// Runs before the URI is set and awaits a possibly refreshed token on every call, so a
        /// token failure or cancellation stops the request before anything is sent.
        /// </summary>
        private async Task PrepareRequestAsync(HttpClient httpClient, HttpRequestMessage request, StringBuilder urlBuilder, CancellationToken cancellationToken)
        {
            // The token goes on the request, not on the shared client's default headers, which requests running in
            // parallel would change under each other.
            var jwtToken = await _tokenCache.RefreshToken(cancellationToken).ConfigureAwait(false);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", jwtToken.RawData);
        }

        /// <summary>
        /// Second hook, called after RequestUri is set; it adds nothing to the request.
        /// </summary>
        private Task PrepareRequestAsync(HttpClient httpClient, HttpRequestMessage request, string url, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Called on every response before its status is checked; it does nothing.
        /// </summary>
        private static Task ProcessResponseAsync(HttpClient httpClient, HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        private static Task<string> ReadAsStringAsync(HttpContent content, CancellationToken cancellationToken)
        {
            return content.ReadAsStringAsync();
        }

        private static Task<System.IO.Stream> ReadAsStreamAsync(HttpContent content, CancellationToken cancellationToken)
        {
            return content.ReadAsStreamAsync();
        }

        /// <summary>
        /// Pairs the deserialized body with its raw text, which is empty unless the body was read
        /// as a string.
        /// </summary>
        protected struct ObjectResponseResult<T>
        {
            public ObjectResponseResult(T responseObject, string responseText)
            {
                Object = responseObject;
                Text = responseText;
            }

            public T Object { get; }

            public string Text { get; }
        }

        /// <summary>
        /// Used by SendAsync for success replies and by ErrorAsync for error bodies. A missing
        /// response or content yields default(T) with empty text, which both callers treat as a
        /// null reply.
        /// </summary>
        protected virtual async Task<ObjectResponseResult<T>> ReadObjectResponseAsync<T>(HttpResponseMessage response, IReadOnlyDictionary<string, IEnumerable<string>> headers, CancellationToken cancellationToken)
        {
            if (response == null || response.Content == null)
            {
                return new ObjectResponseResult<T>(default(T), string.Empty);
            }

            // String mode keeps the raw text so it reaches the exception's message and Response.
            // Stream mode does not hold the whole body and reports empty text.
            if (ReadResponseAsString)
            {
                var responseText = await ReadAsStringAsync(response.Content, cancellationToken).ConfigureAwait(false);
                try
                {
                    var typedBody = JsonConvert.DeserializeObject<T>(responseText, JsonSerializerSettings);
                    return new ObjectResponseResult<T>(typedBody, responseText);
                }
                catch (JsonException exception)
                {
                    var message = "Could not deserialize the response body string as " + typeof(T).FullName + ".";
                    throw new ApiGatewayClientConfigException(message, (int)response.StatusCode, responseText, headers, exception);
                }
            }

            try
            {
                // The stream is disposed here, so a response body can be read only once.
                using (var responseStream = await ReadAsStreamAsync(response.Content, cancellationToken).ConfigureAwait(false))
                using (var streamReader = new StreamReader(responseStream))
                using (var jsonTextReader = new JsonTextReader(streamReader))
                {
                    var serializer = JsonSerializer.Create(JsonSerializerSettings);
                    // For a class type, an empty body deserializes to null, which SendAsync turns
                    // into the "Response was null" exception.
                    var typedBody = serializer.Deserialize<T>(jsonTextReader);
                    return new ObjectResponseResult<T>(typedBody, string.Empty);
                }
            }
            catch (JsonException exception)
            {
                var message = "Could not deserialize the response body stream as " + typeof(T).FullName + ".";
                throw new ApiGatewayClientConfigException(message, (int)response.StatusCode, string.Empty, headers, exception);
            }
        }

        /// <summary>
        /// Turns values into URL text. Null gives an empty string, and a bool gives "true" or
        /// "false". An enum gives its EnumMember value when it has one, otherwise its underlying
        /// number, so a plain member with value 2 gives "2". Anything else goes through
        /// Convert.ToString in the given culture.
        /// </summary>
        private string ConvertToString(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return "";
            }

            if (value is Enum)
            {
                var name = Enum.GetName(value.GetType(), value);
                // An enum value with no declared name, such as a combination of flags, falls
                // through to the general conversion at the end.
                if (name != null)
                {
                    var field = value.GetType().GetTypeInfo().GetDeclaredField(name);
                    if (field?.GetCustomAttribute(typeof(System.Runtime.Serialization.EnumMemberAttribute)) is System.Runtime.Serialization.EnumMemberAttribute attribute)
                    {
                        // An attribute whose Value is null falls back to the member name.
                        return attribute.Value ?? name;
                    }

                    return Convert.ToString(Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), cultureInfo)) ?? string.Empty;
                }
            }
            else if (value is bool)
            {
                // Lower-casing turns "True" into "true", the JSON form.
                return Convert.ToString((bool)value, cultureInfo).ToLowerInvariant();
            }

            return Convert.ToString(value, cultureInfo) ?? "";
        }

        /// <summary>A path segment: the value in the invariant culture, escaped.</summary>
        private string Segment(object value)
        {
            // The invariant culture keeps 1.5 as "1.5" in any locale. Escaping keeps a "/" inside
            // a value within one segment, so "a/b" becomes "a%2Fb".
            return Uri.EscapeDataString(ConvertToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>The "tasks" query (the item's task list in the reply) when tasks is not null.</summary>
        private string TasksQuery(string tasks)
        {
            // The list is escaped, so "a,b" is sent as "?tasks=a%2Cb"; an empty string still adds
            // "?tasks=".
            return tasks == null ? string.Empty : "?tasks=" + Uri.EscapeDataString(tasks);
        }

        /// <summary>A query given whole by the caller, such as "includeChildren=views,viewItems", which the server reads
        /// unescaped.</summary>
        private static string RawQuery(string query)
        {
            // Unlike TasksQuery, both null and empty add nothing, and the text is not escaped, so
            // it must already be a valid query.
            return string.IsNullOrEmpty(query) ? string.Empty : "?" + query;
        }

        /// <summary>
        /// Sends one request to BASE/path (body as JSON when not null) and reads the reply as T when its status is
        /// successStatus; 400, 401, 403 and 404 throw with the typed error body, any other status with the body text.
        /// </summary>
        private async Task<T> SendAsync<T>(string method, string path, object body, int successStatus, CancellationToken cancellationToken)
        {
            var httpClient = _httpClient;
            using (var request_ = new HttpRequestMessage())
            {
                if (body != null)
                {
                    // A JToken body is sent as written, in compact form; any other object goes
                    // through the shared settings, so its enums travel as string names.
                    var content_ = new StringContent(body is JToken json ? json.ToString(Formatting.None) : JsonConvert.SerializeObject(body, JsonSerializerSettings));
                    content_.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                }
                request_.Method = new HttpMethod(method);
                request_.Headers.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));

                var urlBuilder_ = new StringBuilder();
                if (!string.IsNullOrEmpty(_baseUrl)) urlBuilder_.Append(_baseUrl);
                urlBuilder_.Append(path);

                await PrepareRequestAsync(httpClient, request_, urlBuilder_, cancellationToken).ConfigureAwait(false);
                var url_ = urlBuilder_.ToString();
                // RelativeOrAbsolute lets an empty BaseUrl leave the path as a relative URI.
                request_.RequestUri = new Uri(url_, UriKind.RelativeOrAbsolute);
                await PrepareRequestAsync(httpClient, request_, url_, cancellationToken).ConfigureAwait(false);

                // ResponseHeadersRead returns once the headers arrive; the body is read later,
                // inside this using, before the response is disposed.
                using (var response_ = await httpClient.SendAsync(request_, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false))
                {
                    // Content headers are copied after the response headers, so when a name
                    // appears in both, the content header's values win.
                    var headers_ = new Dictionary<string, IEnumerable<string>>();
                    foreach (var item_ in response_.Headers)
                        headers_[item_.Key] = item_.Value;
                    if (response_.Content != null && response_.Content.Headers != null)
                    {
                        foreach (var item_ in response_.Content.Headers)
                            headers_[item_.Key] = item_.Value;
                    }

                    await ProcessResponseAsync(httpClient, response_, cancellationToken).ConfigureAwait(false);

                    var status_ = (int)response_.StatusCode;
                    // Only the one status the caller names counts as success, so a call expecting
                    // 201 that gets 200 ends in the unexpected-status exception.
                    if (status_ == successStatus)
                    {
                        var response_Data = await ReadObjectResponseAsync<T>(response_, headers_, cancellationToken).ConfigureAwait(false);
                        // A reply that reads as null, such as an empty body or the JSON literal
                        // null, is an error rather than a null result.
                        if (response_Data.Object == null)
                        {
                            throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, response_Data.Text, headers_, null);
                        }

                        return response_Data.Object;
                    }

                    switch (status_)
                    {
                        // ErrorAsync builds the exception rather than throwing it, so each case
                        // throws the returned exception, typed by its error body. A failure to
                        // deserialize that body propagates instead.
                        case 400: throw await ErrorAsync<Error400>("BadRequest", response_, headers_, cancellationToken).ConfigureAwait(false);
                        case 401: throw await ErrorAsync<Error401>("Unauthorized", response_, headers_, cancellationToken).ConfigureAwait(false);
                        case 403: throw await ErrorAsync<Error403>("Forbidden", response_, headers_, cancellationToken).ConfigureAwait(false);
                        case 404: throw await ErrorAsync<Error404>("NotFound", response_, headers_, cancellationToken).ConfigureAwait(false);
                    }

                    // Any other status, including other 2xx codes, reports the full body text, or
                    // null text when there is no content.
                    var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
                    throw new ApiGatewayClientConfigException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                }
            }
        }

        /// <summary>
        /// Reads the error body as TError. A null body gives an untyped exception, and a body that
        /// is not valid TError JSON makes ReadObjectResponseAsync throw its own exception instead.
        /// </summary>
        private async Task<ApiGatewayClientConfigException> ErrorAsync<TError>(string message, HttpResponseMessage response, Dictionary<string, IEnumerable<string>> headers, CancellationToken cancellationToken)
        {
            var status = (int)response.StatusCode;
            var responseData = await ReadObjectResponseAsync<TError>(response, headers, cancellationToken).ConfigureAwait(false);
            if (responseData.Object == null)
            {
                return new ApiGatewayClientConfigException("Response was null which was not expected.", status, responseData.Text, headers, null);
            }

            return new ApiGatewayClientConfigException<TError>(message, status, responseData.Text, headers, responseData.Object, null);
        }

        /// <summary>
        /// The body of a PATCH that changes only the named fields (C# property names) of the item.
        /// </summary>
        private JObject PatchBody(object body, ICollection<string> updateFields)
        {
            // The cast expects the runtime type to resolve to an object contract. Property names
            // come from the shared settings' resolver.
            var serializer = JsonSerializer.Create(JsonSerializerSettings);
            var contract = (JsonObjectContract)serializer.ContractResolver.ResolveContract(body.GetType());
            var json = new JObject();
            foreach (var property in contract.Properties)
            {
                // Fields are matched by C# name but written under their JSON name. Names in
                // updateFields that match no serialized property, or match an ignored one, are
                // dropped without error.
                if (property.Ignored || !updateFields.Contains(property.UnderlyingName))
                {
                    continue;
                }

                var value = property.ValueProvider.GetValue(body);
                // A null value is written as an explicit JSON null so the field is still sent. For
                // example, updateFields naming one property whose value is null gives an object
                // with that single null member.
                json[property.PropertyName] = value == null ? JValue.CreateNull() : JToken.FromObject(value, serializer);
            }

            return json;
        }
    }
}
