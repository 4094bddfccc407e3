/*
 * Gives a message client a lifecycle: a cancellable asynchronous start, an asynchronous close, and
 * disposal.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Platform.Messaging.Internal
{
    internal interface IManagedMessageClient: IMessageClient, IDisposable
    {
        Task StartAsync(CancellationToken cancellationToken);

        Task CloseAsync();
    }
}
