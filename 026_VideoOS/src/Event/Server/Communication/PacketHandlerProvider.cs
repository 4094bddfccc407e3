/*
 * Chooses which of two injected packet handlers serves a server type: Corporate and Recorder get
 * the status API handler, and any other type falls back to the empty handler. Both handlers are
 * required at construction, so GetPacketHandler never returns null.
 */
using System;
using static VideoOS.EventServer.Common.Domain.ConfigHost;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication
{
    internal class PacketHandlerProvider : IPacketHandlerProvider
    {
        private readonly IPacketHandler _emptyPacketHandler;
        private readonly IPacketHandler _statusApiHandler;

        internal PacketHandlerProvider(IPacketHandler emptyPacketHandler, IPacketHandler statusApiHandler)
        {
            _emptyPacketHandler = emptyPacketHandler ?? throw new ArgumentNullException(nameof(emptyPacketHandler));
            _statusApiHandler = statusApiHandler ?? throw new ArgumentNullException(nameof(statusApiHandler));
        }

        public IPacketHandler GetPacketHandler(ServerType serverType)
        {
            if (serverType == ServerType.Corporate || serverType == ServerType.Recorder)
                return _statusApiHandler;

            // Only MS and RS are allowed to ask for packet handlers, all other types should use "empty handler"
            return _emptyPacketHandler;
        }
    }
}
