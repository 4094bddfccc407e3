/*
 * The body of an HTTP response, read as a string, a stream or a typed object through formatters.
 * Each read can take a cancellation token, and the content headers are exposed.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using System.IO;
using System.Collections.Generic;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IHttpContent
    {
        Task<string> ReadAsStringAsync();

        Task<string> ReadAsStringAsync(CancellationToken cancellationToken);


        Task<Stream> ReadAsStreamAsync();

        Task<Stream> ReadAsStreamAsync(CancellationToken cancellationToken);

        IHttpContentHeaders Headers { get; }

        /// <summary>
        /// The formatter type is generic here. HttpContentExtensions shows how such a sequence is
        /// cast to MediaTypeFormatter formatters.
        /// </summary>
        Task<T> ReadAsAsync<T, TFormatter>(IEnumerable<TFormatter> formatters);

        Task<T> ReadAsAsync<T, TFormatter>(IEnumerable<TFormatter> formatters,
            CancellationToken cancellationToken);
    }
}
