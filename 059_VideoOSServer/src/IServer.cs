/*
 * Declares the core server surface. It exposes the version, logger, closing and initialized flags,
 * home site id, event consumer, storage manager and symmetric encryption. It can also create a
 * service call context and update event types.
 */
using Microsoft.Extensions.Logging;

using System;

using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    interface IServer
    {
        System.Version Version { get; }
        ILogger Logger { get; }
        bool IsClosing { get; }
        bool IsInitialized { get; }
        Guid HomeSiteId { get; }
        IEventConsumer EVSEventConsumer { get; }

        IServerStorageManager ServerStorageManager { get; }

        ISymmetricEncryption CorporateEncryptionSymmetric { get; }

        ICallContextInfo CreateServerServiceCallContextUserInfo();

        void UpdateEventTypes(string eventDefinitions, ICallContextInfo callContextInfo);
    }
}
