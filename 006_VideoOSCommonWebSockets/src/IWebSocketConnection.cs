using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.WebSockets
{
    /// <summary>
    /// A bidirectional message connection using WebSockets
    /// </summary>
    /// <typeparam name="TOutgoing">The type of messages able to be sent through the connection</typeparam>
    public interface IWebSocketConnection<TOutgoing>: IMessageProcessor<TOutgoing>
    {
        /// <summary>
        /// For server connections, the value from the wrapping connection counter.
        /// </summary>
        long Id { get; }
        Task RunAsync(CancellationToken cancellationToken);
        Task CloseAsync(CloseStatus closeStatus, int millisecondsTimeout);
    }
}
