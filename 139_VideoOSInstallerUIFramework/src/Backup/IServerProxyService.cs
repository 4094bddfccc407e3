/*
 * WCF contract for the server proxy service that DialogBackup calls. A command is sent under a
 * caller-chosen Guid, and its responses are then polled with the same Guid and a wait timeout.
 */
namespace VideoOS.Installer.UI.Framework.Backup
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// Service contract for the ServerProxyService
    /// </summary>
    [ServiceContract(
        Namespace = "http://schemas.videoos/ServerProxyService/2008/06/Vmo/01",
        ConfigurationName = "VideoOS.Installer.UI.Framework.Backup.IServerProxyService")]
    public interface IServerProxyService
    {
        /// <summary>
        /// The Action and ReplyAction values must match the service's for WCF to dispatch the call.
        /// The known-type attribute lets a BackupConfigCommand be serialized where a CommandBase is
        /// declared.
        /// </summary>
        [OperationContract(
            Action = "http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/SendCommand",
            ReplyAction = "http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/SendCommandResponse")]
        [ServiceKnownType(typeof(VideoOS.Installer.UI.Framework.Backup.BackupConfigCommand))]
        void SendCommand(Guid proxyId, CommandBase command);

        /// <summary>
        /// DialogBackup treats a null result as no response and counts it toward its retry limit.
        /// </summary>
        [OperationContract(
            Action = "http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetResponses",
            ReplyAction = "http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetResponsesResponse")]
        VideoOS.Installer.UI.Framework.Backup.ResponseBase[] GetResponses(Guid proxyId, TimeSpan timeout);

        [OperationContract(
            Action = "http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetServerVersion",
            ReplyAction = "http://schemas.videoos/ServerProxyService/2008/06/Vmo/01/IServerProxyService/GetServerVersionResponse")]
        string GetServerVersion();
    }
}
