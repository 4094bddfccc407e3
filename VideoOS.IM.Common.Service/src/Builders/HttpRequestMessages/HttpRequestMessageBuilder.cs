using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;

namespace VideoOS.IM.Common.Service.Builders.HttpRequestMessages
{
    /// <summary>
    /// Builds the request message of a web API call: address, method, bearer token and a JSON body.
    /// </summary>
    public sealed class HttpRequestMessageBuilder
    {
        private Uri _uri;
        private HttpMethod _httpMethod = HttpMethod.Get;
        private string _bearerToken;
        private object _content;

        public HttpRequestMessageBuilder WithHttpUri(Uri uri)
        {
            _uri = uri;
            return this;
        }

        public HttpRequestMessageBuilder WithHttpMethod(HttpMethod httpMethod)
        {
            _httpMethod = httpMethod;
            return this;
        }

        /// <summary>
        /// An empty token adds no Authorization header.
        /// </summary>
        public HttpRequestMessageBuilder WithBearerToken(string token)
        {
            _bearerToken = token;
            return this;
        }

        /// <summary>
        /// The body is sent as JSON (UTF-8, application/json).
        /// </summary>
        public HttpRequestMessageBuilder WithHttpContent(object content)
        {
            _content = content;
            return this;
        }

        public HttpRequestMessage Build()
        {
            var httpRequestMessage = new HttpRequestMessage(_httpMethod, _uri);
            if (!string.IsNullOrEmpty(_bearerToken))
            {
                httpRequestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _bearerToken);
            }
            if (_content != null)
            {
                httpRequestMessage.Content = new StringContent(JsonConvert.SerializeObject(_content), Encoding.UTF8, "application/json");
            }
            return httpRequestMessage;
        }
    }
}
