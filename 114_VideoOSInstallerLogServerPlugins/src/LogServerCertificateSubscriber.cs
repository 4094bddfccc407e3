/*
 * Tells the installer's certificate page which endpoints the log server exposes: two server
 * endpoints and one client endpoint, each identified by a GUID and registrar type names from
 * ServerConfiguratorData. GetContent builds the page content from these. LogServerInstallTask
 * later locates, certifies and registers the same three endpoints by those IDs, and
 * LogServerUninstallTask removes them.
 */
using System;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.LogServerPlugins
{
    public class LogServerCertificateSubscriber : CertificateSubscriberBase
    {
        public LogServerCertificateSubscriber() : base(LogManager.InnerLog)
        { }

        /// <summary>
        /// Fixed identity of this subscriber; a new Guid is built on each read, but it always holds
        /// the same value.
        /// </summary>
        public override Guid Id => new Guid("895951AE-0B0D-414A-AEA6-CC846B74C238");

        public override CertificatePageContent GetContent()
        {
            // The legacy server endpoint gets an empty group GUID and no certificate registrar, so
            // only the current log server endpoint is placed in the server-to-server communication
            // group.
            return new CertificatePageContent
            {
                ServerEndpoints =
                {
                    new ServerEndpoint(ServerConfiguratorData.LogServerId,
                        "LogServerEndPointDisplayName",
                        ServerCertificateGroup.ServerToServerCommunicationGroupId,
                        ServerConfiguratorData.LogServerCertificateRegistrarImplementationType,
                        ServerConfiguratorData.LogServerRegisterThisServiceImplementationType,
                        null),
                    new ServerEndpoint(ServerConfiguratorData.LegacyLogServerId,
                        "LegacyLogServerEndPointDisplayName",
                        Guid.Empty,
                        null,
                        ServerConfiguratorData.LegacyLogServerRegisterThisServiceImplementationType,
                        null)
                },
                ClientEndpoints =
                {
                    new ClientEndpoint(ServerConfiguratorData.LogServerClientId,
                        "LogServerClientEndPointDisplayName",
                        null,
                        ServerConfiguratorData.LogServerSetManagementServerImplementationType,
                        Guid.Empty)
                }
            };
        }
    }
}
