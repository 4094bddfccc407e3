/*
 * Server-side incoming-message processor that also validates request headers into an HTTP status,
 * receives the outgoing-message processor and a server-disconnect callback, and is notified of
 * client disconnects.
 */
using System;
using System.Collections.Specialized;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.WebSockets
{
    public interface IIncomingServerMessageProcessor<TIncoming, TOutgoing> : IMessageProcessor<TIncoming>
    {
        Task<HttpStatus> ValidateClientAsync(NameValueCollection headers, CancellationToken cancellationToken);
        void SetResponseMessageProcessor(IMessageProcessor<TOutgoing> responseMessageProcessor);
        Task ClientDisconnectedAsync();
        void SetServerDisconnect(Func<CloseStatus, Task> requestDisconnect);
    }
}
