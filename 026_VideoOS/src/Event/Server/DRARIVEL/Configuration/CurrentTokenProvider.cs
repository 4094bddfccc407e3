/*
 * Returns the login token of the connected status session for a server, or null when there is
 * none. A null server id falls back to the local server's id. The session is looked up through the
 * packet handler for ConfigHost.ServerType.VideoOSServer. Only the server types "XPCO" and
 * "XPCORS" are handled, and any other type yields null.
 */
using System;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.Platform;

namespace VideoOS.Event.Server.DRARIVEL.Configuration
{
    internal class CurrentTokenProvider : ICurrentTokenProvider
    {
        private readonly IPacketHandlerProvider _packetHandlerProvider;
        private readonly IServerFqidProvider _serverFqidProvider;
        private readonly Lazy<ServerId> _serverId;

        public CurrentTokenProvider(IPacketHandlerProvider packetHandlerProvider,
            IServerFqidProvider serverFqidProvider)
        {
            _packetHandlerProvider = packetHandlerProvider;
            _serverFqidProvider = serverFqidProvider;
            // Lazy defers the FQID lookup until a null serverId first arrives, then reuses that id
            // for the lifetime of the instance.
            _serverId = new Lazy<ServerId>(() => _serverFqidProvider.GetServerFqid().ServerId);
        }

        public string GetCurrentToken(ServerId serverId)
        {
            string loginToken = null;

            if (serverId == null)
            {
                // not the regarded behaviour anymore., but because nobody wants to fix this , we stay backward compatible
                serverId = _serverId.Value;
            }

            // The two branches differ only in the session class they cast to. A session of any
            // other class fails the `as` cast and leaves loginToken null.
            if (serverId.ServerType == "XPCO")
            {
                var recorderSession = _packetHandlerProvider.GetPacketHandler(ConfigHost.ServerType.VideoOSServer)
                    .GetStatusSession(serverId.Id) as StatusSessionServer;

                if (recorderSession != null && recorderSession.Connected)
                {
                    loginToken = recorderSession.GetCommandService().LoginToken;
                }
            }
            else if (serverId.ServerType == "XPCORS")
            {
                var failoverRecorderSession = _packetHandlerProvider.GetPacketHandler(ConfigHost.ServerType.VideoOSServer)
                    .GetStatusSession(serverId.Id) as StatusSessionRecorder;

                if (failoverRecorderSession != null && failoverRecorderSession.Connected)
                {
                    loginToken = failoverRecorderSession.GetCommandService().LoginToken;
                }
            }

            // Empty or whitespace tokens are turned into null, so callers need only a null check.
            return string.IsNullOrWhiteSpace(loginToken) ? null : loginToken;
        }
    }
}
