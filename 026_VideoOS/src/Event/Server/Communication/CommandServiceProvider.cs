using System.Globalization;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Communication
{
    /// <summary>
    /// Hands out the command service of a server: the one that the status session of the server's packet
    /// handler keeps logged in (the server of this event server when no server is named, a device's
    /// server for a device), and a recorder command service at the address of a device's recorder.
    /// </summary>
    public class CommandServiceProvider : ICommandServiceProvider
    {
        private readonly IServerFqidProvider _fqidProvider;
        private readonly IPacketHandlerProvider _packetHandlerProvider;
        private readonly IServerConfigManagerProvider _serverConfigManagerProvider;

        public CommandServiceProvider(IServerFqidProvider fqidProvider, IPacketHandlerProvider packetHandlerProvider,
            IServerConfigManagerProvider serverConfigManagerProvider)
        {
            _fqidProvider = fqidProvider;
            _packetHandlerProvider = packetHandlerProvider;
            _serverConfigManagerProvider = serverConfigManagerProvider;
        }

        public CommandService GetCommandService()
        {
            return GetCommandService(_fqidProvider.GetServerFqid().ServerId);
        }

        public CommandService GetCommandService(FQID deviceId)
        {
            return GetCommandService(deviceId.ServerId);
        }

        /// <summary>
        /// Null when the server is not configured or its status session is not there.
        /// </summary>
        public CommandService GetCommandService(ServerId serverId)
        {
            ConfigHost configHost = _serverConfigManagerProvider.GetServerConfigManager().GetConfigHost(serverId.Id);
            return configHost == null ? null
                : _packetHandlerProvider.GetPacketHandler(configHost.Type)?.GetStatusSession(configHost.GuidHost)?.GetCommandService();
        }

        /// <summary>
        /// Null when the device's recorder is not configured.
        /// </summary>
        public RecorderCommandService GetRecorderCommandService(FQID deviceId)
        {
            ConfigHost configHost = _serverConfigManagerProvider.GetServerConfigManager().GetConfigHost(deviceId.ServerId.Id);
            if (configHost == null)
            {
                return null;
            }
            return new RecorderCommandService
            {
                Url = string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/recordercommandservice/recordercommandservice.asmx",
                    configHost.Address, configHost.Port),
                Credentials = configHost.CreateCredentials()
            };
        }

        /// <summary>
        /// The status session keeps its command service logged in and disposes it itself.
        /// </summary>
        public void ReleaseCommandService(ServerId serverId, CommandService scs)
        {
        }
    }
}
