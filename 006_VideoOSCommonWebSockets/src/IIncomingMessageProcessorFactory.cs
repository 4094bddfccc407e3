/*
 * Creates, asynchronously, the incoming-message processor for one connection id; WebSocketServer
 * numbers ids from 1, wrapping after Int32.MaxValue.
 */
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.WebSockets
{
    public interface IIncomingMessageProcessorFactory<TIncoming, TOutgoing>
    {
        Task<IIncomingServerMessageProcessor<TIncoming, TOutgoing>> CreateAsync(int connectionId, CancellationToken cancellationToken);
    }
}
