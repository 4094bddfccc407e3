/*
 * Wraps an HttpClient response message. Status members read through, Content and Headers are
 * wrapped once and reused, and Dispose disposes the native message.
 */
using System;
using System.Net;
using System.Net.Http;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public sealed class HttpResponseMessage : IHttpResponseMessage
    {
        private readonly System.Net.Http.HttpResponseMessage _inner;
        private IHttpContent _content;
        private IHttpResponseHeaders _headers;
        
        public HttpResponseMessage(System.Net.Http.HttpResponseMessage httpResponseMessage)
        {
            // A null message is rejected here, so every later member can use _inner without a
            // check.
            _inner = httpResponseMessage ?? throw new ArgumentNullException(nameof(httpResponseMessage));
            // Headers are wrapped here in the constructor, so the Headers property returns this
            // same wrapper.
            _headers = new HttpResponseHeaders(_inner.Headers);
        }

        /// <summary>
        /// Content is wrapped on first access, and the same wrapper is returned after that.
        /// </summary>
        public IHttpContent Content => _content ?? (_content = new HttpContent(_inner.Content));

        public HttpStatusCode StatusCode => _inner.StatusCode;

        public string ReasonPhrase => _inner.ReasonPhrase;

        public bool IsSuccessStatusCode => _inner.IsSuccessStatusCode;

        public IHttpResponseHeaders Headers => _headers ?? (_headers = new HttpResponseHeaders(_inner.Headers));

        public void EnsureSuccessStatusCode()
        {
            _inner.EnsureSuccessStatusCode();
        }

        public void Dispose() => _inner.Dispose();
    }
}
