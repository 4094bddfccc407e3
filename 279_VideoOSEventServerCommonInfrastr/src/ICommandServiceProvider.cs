/*
 * Hands out command services for the default case, a device or a server id, plus a recorder
 * command service for a device. A service obtained by server id can be handed back through
 * ReleaseCommandService.
 */
namespace VideoOS.EventServer.Common.Infrastructure
{
    using VideoOS.Common.CommandApi;
    using VideoOS.Common.Proxy.Recorder;
    using VideoOS.Platform;

#pragma warning disable VMSPLATFORM001
    public interface ICommandServiceProvider
    {
        CommandService GetCommandService();

        CommandService GetCommandService(FQID deviceId);

        CommandService GetCommandService(ServerId serverId);

        RecorderCommandService GetRecorderCommandService(FQID deviceId);

        void ReleaseCommandService(ServerId serverId, CommandService scs);
    }
}
