using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.RemoteClient.Common;
using DateFormatHandling = Newtonsoft.Json.DateFormatHandling;
using DateParseHandling = Newtonsoft.Json.DateParseHandling;
using FloatFormatHandling = Newtonsoft.Json.FloatFormatHandling;
using FloatParseHandling = Newtonsoft.Json.FloatParseHandling;
using Formatting = Newtonsoft.Json.Formatting;
using JsonConvert = Newtonsoft.Json.JsonConvert;
using JsonException = Newtonsoft.Json.JsonException;
using JsonSerializerSettings = Newtonsoft.Json.JsonSerializerSettings;
using JsonTextReader = Newtonsoft.Json.JsonTextReader;
using Required = Newtonsoft.Json.Required;
using StringEscapeHandling = Newtonsoft.Json.StringEscapeHandling;

namespace VideoOS.Shared.ServerAPI.ApiGatewayClient.ServerLogs
{
    /// <summary>400 BadRequest</summary>
    [GeneratedCode("NJsonSchema", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class Error400 : IApiGatewayClientError400
    {
        private IDictionary<string, object>? _additionalProperties;

        /// <summary>Human readable information concerning the error.</summary>
        public ICollection<IApiGatewayClientErrorDetails400> ErrorDetails => Details.Select(x => x.Convert).ToList();

        /// <summary>The HTTP status code.</summary>
        [Newtonsoft.Json.JsonProperty("httpCode", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public int HttpCode { get; set; }

        /// <summary>Human readable information concerning the errors.</summary>
        [Newtonsoft.Json.JsonProperty("details", Required = Required.Always, NullValueHandling = NullValueHandling.Ignore)]
        public ICollection<Details> Details { get; set; }
        [Newtonsoft.Json.JsonExtensionData]
        public IDictionary<string, object> AdditionalProperties
        {
            get => _additionalProperties ?? (_additionalProperties = new Dictionary<string, object>());
            set => _additionalProperties = value;
        }
    }

    [GeneratedCode("NSwag", "14.6.3.0 (NJsonSchema v11.5.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial class ApiGatewayClientServerLogs: IApiGatewayClientServerLogs
    {
        private const string RestApiPath = "rest/v1/";

        private readonly ITokenCache? _tokenCache;
        private string _baseUrl;
        private HttpClient _httpClient;
        private JsonSerializerSettings? _instanceSettings;

        public ApiGatewayClientServerLogs(HttpClient httpClient, ITokenCache tokenCache, Uri baseUrl) : this(httpClient)
        {
            _tokenCache = tokenCache;
            BaseUrl = new Uri(baseUrl, RestApiPath).AbsoluteUri;
        }

        private Task PrepareRequestAsync(HttpClient client, HttpRequestMessage request, StringBuilder urlBuilder, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        private async Task PrepareRequestAsync(HttpClient httpClient, HttpRequestMessage request, string url, CancellationToken cancellationToken)
        {
            if (_tokenCache == null) return;
            var jwtToken = await _tokenCache.RefreshToken(cancellationToken).ConfigureAwait(false);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", jwtToken.RawData);
        }

        private async Task PrepareRequestAsync(HttpClient httpClient, CancellationToken cancellationToken)
        {
            var jwtToken = await _tokenCache.RefreshToken(cancellationToken).ConfigureAwait(false);
            httpClient.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Bearer", jwtToken.RawData);
        }
        private static Task ProcessResponseAsync(HttpClient httpClient, HttpResponseMessage response, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
        /// <summary>
        /// Constructor for ApiGatewayClientServerLog when BaseUrl is fixed in a generated class.
        /// </summary>
        public ApiGatewayClientServerLogs(HttpClient httpClient)
        {
            BaseUrl = @"https://localhost/API/rest/v1";
            _httpClient = httpClient;
        }

        private static JsonSerializerSettings CreateSerializerSettings()
        {
            var settings = new JsonSerializerSettings();
            return settings;
        }

        private static Lazy<JsonSerializerSettings> _settings = new Lazy<JsonSerializerSettings>(CreateSerializerSettings, true);

        public string BaseUrl
        {
            get { return _baseUrl; }
            set
            {
                _baseUrl = value;
                if (!string.IsNullOrEmpty(_baseUrl) && !_baseUrl.EndsWith("/"))
                {
                    _baseUrl += "/";
                }
            }
        }

        protected JsonSerializerSettings JsonSerializerSettings => _instanceSettings ?? _settings.Value;

        public virtual Task ServerLogsAsync(ServerLogsBody body)
        {
            return ServerLogsAsync(body, CancellationToken.None);
        }

        public virtual async Task ServerLogsAsync(ServerLogsBody body, CancellationToken cancellationToken)
        {
            var client_ = _httpClient;
            var disposeClient_ = false;
            try
            {
                using (var request_ = new HttpRequestMessage())
                {
                    var content_ = new StringContent(JsonConvert.SerializeObject(body, JsonSerializerSettings));
                    content_.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                    request_.Content = content_;
                    request_.Method = new HttpMethod("POST");

                    var urlBuilder_ = new StringBuilder();
                    if (!string.IsNullOrEmpty(_baseUrl)) urlBuilder_.Append(_baseUrl);
                    urlBuilder_.Append("serverLogs");
                    await PrepareRequestAsync(client_, request_, urlBuilder_, cancellationToken).ConfigureAwait(false);

                    var url_ = urlBuilder_.ToString();
                    request_.RequestUri = new System.Uri(url_, System.UriKind.RelativeOrAbsolute);

                    await PrepareRequestAsync(client_, request_, url_, cancellationToken).ConfigureAwait(false);

                    var response_ = await client_.SendAsync(request_, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
                    var disposeResponse_ = true;
                    try
                    {
                        var headers_ = System.Linq.Enumerable.ToDictionary(response_.Headers, h_ => h_.Key, h_ => h_.Value);
                        if (response_.Content != null && response_.Content.Headers != null)
                        {
                            foreach (var item_ in response_.Content.Headers)
                                headers_[item_.Key] = item_.Value;
                        }

                        await ProcessResponseAsync(client_, response_, cancellationToken).ConfigureAwait(false);
                        
                        var status_ = (int)response_.StatusCode;
                        if (status_ == 200)
                        {
                            return;
                        }
                        else
                        if (status_ == 400)
                        {
                            var objectResponse_ = await ReadObjectResponseAsync<Error400>(response_, headers_, cancellationToken).ConfigureAwait(false);
                            if (objectResponse_.Object == null)
                            {
                                throw new ApiGatewayClientServerLogsException("Response was null which was not expected.", status_, objectResponse_.Text, headers_, null);
                            }
                            throw new ApiGatewayClientServerLogsException<Error400>("BadRequest", status_, objectResponse_.Text, headers_, objectResponse_.Object, null);
                        }
                        else
                        if (status_ == 403)
                        {
                            var responseText_ = ( response_.Content == null ) ? string.Empty : await ReadAsStringAsync( response_.Content, cancellationToken ).ConfigureAwait( false );
                            throw new ApiGatewayClientServerLogsException("Unauthorized", status_, responseText_, headers_, null);
                        }
                        else
                        {
                            var responseText_ = ( response_.Content == null ) ? null : await ReadAsStringAsync( response_.Content, cancellationToken ).ConfigureAwait( false );
                            throw new ApiGatewayClientServerLogsException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
                        }
                    }
                    finally
                    {
                        if (disposeResponse_)
                            response_.Dispose();
                    }
                }
            }
            finally
            {
                if (disposeClient_)
                    client_.Dispose();
            }
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Task<string> ReadAsStringAsync(HttpContent content, CancellationToken cancellationToken)
        {
            return content.ReadAsStringAsync();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static Task<System.IO.Stream> ReadAsStreamAsync(HttpContent content, CancellationToken cancellationToken)
        {
            return content.ReadAsStreamAsync();
        }

        // Set this to true when debugging to force reading the response as a string
        public bool ReadResponseAsString { get; set; }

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

        [SuppressMessage("Design", "CA1031")]
        protected virtual async Task<ObjectResponseResult<T>> ReadObjectResponseAsync<T>(HttpResponseMessage response, IReadOnlyDictionary<string, IEnumerable<string>> headers, CancellationToken cancellationToken)
        {
            if (response == null || response.Content == null)
            {
                return new ObjectResponseResult<T>(default(T), string.Empty);
            }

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
                    throw new ApiGatewayClientServerLogsException(message, (int)response.StatusCode, responseText, headers, exception);
                }
            }
            else
            {
                try
                {
                    using (var responseStream = await ReadAsStreamAsync(response.Content, cancellationToken).ConfigureAwait(false))
                    using (var streamReader = new StreamReader(responseStream))
                    using (var jsonTextReader = new JsonTextReader(streamReader))
                    {
                        var serializer = JsonSerializer.Create(JsonSerializerSettings);
                        var typedBody = serializer.Deserialize<T>(jsonTextReader);
                        return new ObjectResponseResult<T>(typedBody, string.Empty);
                    }
                }
                catch (JsonException exception)
                {
                    var message = "Could not deserialize the response body stream as " + typeof(T).FullName + ".";
                    throw new ApiGatewayClientServerLogsException(message, (int)response.StatusCode, string.Empty, headers, exception);
                }
            }
        }

        private string ConvertToString(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return "";
            }

            if (value is Enum)
            {
                string? name = Enum.GetName(value.GetType(), value);
                if (name != null)
                {

                    System.Reflection.FieldInfo? field = IntrospectionExtensions.GetTypeInfo(value.GetType()).GetDeclaredField(name);
                    if (field != null)
                    {
                        if (CustomAttributeExtensions.GetCustomAttribute(field, typeof(System.Runtime.Serialization.EnumMemberAttribute))
                            is System.Runtime.Serialization.EnumMemberAttribute attribute)
                        {
                            if (attribute.Value == null)
                            {
                                return name;
                            }
                            else
                            {
                                return attribute.Value;
                            }
                        }
                    }

                    string? converted = Convert.ToString(Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType())!, cultureInfo));
                    if (converted == null)
                    {
                        return string.Empty;
                    }
                    return converted;
                }
            }
            else if (value is bool)
            {
                return Convert.ToString((bool)value, cultureInfo)!.ToLowerInvariant();
            }
            else if (value is byte[])
            {
                return Convert.ToBase64String((byte[])value);
            }
            else if (value is string[])
            {
                return string.Join(",", (string[])value);
            }
            else if (value.GetType().IsArray)
            {
                System.Array array = (System.Array)value;
                string[] textArray = new string[array.Length];
                for (int i = 0; i < array.Length; i++)
                {
                    textArray[i] = ConvertToString(array.GetValue(i), cultureInfo);
                }
                return string.Join(",", textArray);
            }

            string? result = Convert.ToString(value, cultureInfo);
            if (result == null)
            {
                return "";
            }
            return result;
        }
    }
}
