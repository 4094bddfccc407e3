/*
 * Creates the image server client that matches a server type, and gives each client the packet
 * handler provider this factory was built with. Corporate servers get ImageServerClientServer,
 * recorders get ImageServerClientRecorder, and any other type yields null, so callers must check
 * the result.
 */
using System;
using VideoOS.Event.Server.Communication.Corporate;
using static VideoOS.EventServer.Common.Domain.ConfigHost;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication
{
    internal class ImageServerClientFactory
    {
        private readonly IPacketHandlerProvider _packetHandlerProvider;

        internal ImageServerClientFactory(IPacketHandlerProvider packetHandlerProvider)
        {
            _packetHandlerProvider = packetHandlerProvider ?? throw new ArgumentNullException(nameof(packetHandlerProvider));
        }

        /// <summary>
        /// A new client object is built on every call; nothing is cached per GUID.
        /// </summary>
        internal IImageServerClient Create(Guid serverGuid, ServerType serverType)
        {
            switch (serverType)
            {
                case ServerType.Corporate:
                    return new ImageServerClientServer(serverGuid, serverType, _packetHandlerProvider);
                case ServerType.Recorder:
                    return new ImageServerClientRecorder(serverGuid, serverType, _packetHandlerProvider);
                default:
                    return null;
            }
        }
    }
}
