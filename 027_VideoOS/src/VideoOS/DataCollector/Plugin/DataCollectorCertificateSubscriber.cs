/*
 * Describes the DataCollector's certificate endpoints to the installer's certificate page: one
 * client endpoint and one server endpoint, both in the server-to-server communication group. The
 * client endpoint carries the client registrar and set-management-server type names from
 * DataCollectorData, and the server endpoint carries the server registrar type name. The endpoint
 * Guids are the same ones the configurator later uses to apply and remove certificates.
 */
using System;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.Logging;

namespace VideoOS.DataCollector.Plugin
{
    public class DataCollectorCertificateSubscriber : CertificateSubscriberBase
    {
        public DataCollectorCertificateSubscriber() : base(LogManager.InnerLog)
        {
        }

        /// <summary>
        /// A new Guid object is built on each read, but it always parses the same literal, so the
        /// subscriber's identity stays stable across calls.
        /// </summary>
        public override Guid Id => new Guid("4382E370-13FD-4932-9A7E-F6CC87E22120");

        public override CertificatePageContent GetContent()
        {
            return new CertificatePageContent()
            {
                ClientEndpoints =
                {
                    new ClientEndpoint(DataCollectorData.DataCollectorClientId, "DataCollectorClientEndPointDisplayName",
                        DataCollectorData.DataCollectorClientRegisterImplementationType,
                        DataCollectorData.DataCollectorServerSetManagementServerImplementationType, ServerCertificateGroup.ServerToServerCommunicationGroupId)
                },
                ServerEndpoints =
                {
                    new ServerEndpoint(DataCollectorData.DataCollectorServerId, "DataCollectorServerEndPointDisplayName",
                        ServerCertificateGroup.ServerToServerCommunicationGroupId,
                        DataCollectorData.DataCollectorServerRegisterImplementationType)
                }
            };
        }
    }
}
