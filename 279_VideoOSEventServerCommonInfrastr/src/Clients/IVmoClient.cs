/*
 * Disposable client that can trigger a user-defined event by its type id and can be stopped.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Clients
{
    using System;
    using VideoOS.EventServer.Common.Domain.Configuration;
    using VideoOS.Management.VmoClient;
    using VideoOS.Management.VmoClient.Proxy;
    using VideoOS.Platform.Messaging;

    public interface IVmoClient : IDisposable
    {
        void TriggerUserDefinedEvent(Guid eventType);

        void Stop();
    }
}
