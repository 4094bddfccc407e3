/*
 * Handles a message asynchronously; processors are disposable and need disposing by their owner.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.WebSockets
{
    public interface IMessageProcessor<TMessage> : IDisposable
    {
        Task ProcessMessageAsync(TMessage message, CancellationToken cancellationToken);
    }
}
