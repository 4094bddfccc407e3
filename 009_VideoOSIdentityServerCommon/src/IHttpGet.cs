/*
 * Contract for asynchronous HTTP GET calls that return an IHttpGetResult, optionally with a
 * timeout, and are cancelled through a settable CancelToken.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common
{
    public interface IHttpGet
    {
        Task<IHttpGetResult> GetResponseAsync(Uri uri);
        Task<IHttpGetResult> GetResponseAsync(Uri uri, int timeout);

        CancellationToken CancelToken { get; set; }
    }
}
