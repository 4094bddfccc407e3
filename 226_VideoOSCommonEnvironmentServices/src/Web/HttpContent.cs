/*
 * Wraps a System.Net.Http.HttpContent behind IHttpContent, forwarding the read methods to it.
 * Headers are wrapped lazily on first access, and the same wrapper is returned afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.EnvironmentServices.Web
{
    internal sealed class HttpContent : IHttpContent
    {
        IHttpContentHeaders _headers;

        internal System.Net.Http.HttpContent Inner { get; }

        internal HttpContent(System.Net.Http.HttpContent httpContent)
        {
            // A null content throws at once, so Inner is never null later.
            Inner = httpContent ?? throw new ArgumentNullException(nameof(httpContent));
        }


        public IHttpContentHeaders Headers
        {
            get
            {
                // Builds the HttpContentHeaders wrapper on first access and reuses it on later
                // reads.
                return _headers ?? (_headers = new HttpContentHeaders(Inner.Headers));
            }
        }

        public Task<string> ReadAsStringAsync()
        {
            // Reads the whole body into memory and decodes it using the charset from the
            // Content-Type header.
            return Inner.ReadAsStringAsync();
        }

        public Task<string> ReadAsStringAsync(CancellationToken cancellationToken)
        {
            return Inner.ReadAsStringAsync();
        }

        public Task<T> ReadAsAsync<T, TFormatter>(IEnumerable<TFormatter> formatters)
        {
            // Leaves deserialization of the body to T to ReadAsAsync on the inner content, using
            // the supplied formatters.
            return Inner.ReadAsAsync<T, TFormatter>(formatters);
        }

        public Task<T> ReadAsAsync<T, TFormatter>(IEnumerable<TFormatter> formatters, CancellationToken cancellationToken)
        {
            return Inner.ReadAsAsync<T, TFormatter>(formatters, cancellationToken);
        }

        public Task<Stream> ReadAsStreamAsync()
        {
            return Inner.ReadAsStreamAsync();
        }

        public Task<Stream> ReadAsStreamAsync(CancellationToken cancellationToken)
        {
            return Inner.ReadAsStreamAsync();
        }
    }
}
