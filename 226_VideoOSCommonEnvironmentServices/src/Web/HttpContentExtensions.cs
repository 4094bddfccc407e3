/*
 * Adapts ReadAsAsync from the System.Net.Http formatting library to the generic ReadAsAsync<T,
 * TFormatter> that IHttpContent declares. The KH alias reaches the library class, whose name is
 * the same as this one.
 */
using System.Collections.Generic;
using System.Net.Http.Formatting;
using System.Threading;
using System.Threading.Tasks;
using KH = System.Net.Http.HttpContentExtensions;

namespace VideoOS.Common.EnvironmentServices.Web
{
    internal static class HttpContentExtensions
    {
        public static Task<T> ReadAsAsync<T,TFormatter>(this System.Net.Http.HttpContent inner, IEnumerable<TFormatter> genericFormatters)
        {
            // The cast goes through object so the compiler accepts a sequence of an unconstrained
            // type. At run time it works only for an IEnumerable<MediaTypeFormatter>, for example
            // a List<JsonMediaTypeFormatter> through covariance; anything else throws
            // InvalidCastException.
            return KH.ReadAsAsync<T>(inner, (IEnumerable<MediaTypeFormatter>)(object)genericFormatters);
        }
        public static Task<T> ReadAsAsync<T, TFormatter>(this System.Net.Http.HttpContent inner, IEnumerable<TFormatter> genericFormatters, CancellationToken cancellationToken)
        {
            return KH.ReadAsAsync<T>(inner, (IEnumerable<MediaTypeFormatter>)(object)genericFormatters, cancellationToken);
        }
    }
}
