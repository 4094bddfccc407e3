/*
 * Client side of a web socket connection: connects to a URI, optionally with extra request
 * headers, yielding an HTTP response message, then sends outgoing messages, reports its close
 * status and disconnects within a millisecond timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices.Web;

namespace VideoOS.Common.WebSockets
{
    public interface IWebSocketClient<TOutgoing> : IWebSocketConnection<TOutgoing>
    {
        Task<IHttpResponseMessage> ConnectAsync(Uri uri, CancellationToken cancellationToken);
        Task<IHttpResponseMessage> ConnectAsync(Uri uri, IEnumerable<KeyValuePair<string,string>> headers, CancellationToken cancellationToken);
        CloseStatus CloseStatus { get; }
        Task DisconnectAsync(int millisecondsTimeout);
        Task SendAsync(TOutgoing message, CancellationToken cancellationToken);
    }
}
