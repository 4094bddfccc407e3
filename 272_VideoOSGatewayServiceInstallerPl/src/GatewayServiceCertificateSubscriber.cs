/*
 * Describes the Gateway Service's certificate endpoints for the installer's certificate page: one
 * server endpoint and one client endpoint, both in the server-to-server communication group. Each
 * endpoint names its registrar classes only as assembly-qualified type name strings, and nothing
 * here loads or calls them.
 */
using System;

using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.Logging;

namespace VideoOS.GatewayService.InstallerPlugin
{
    public class GatewayServiceCertificateSubscriber : CertificateSubscriberBase
    {
        /// <summary>
        /// Hands the shared installer log to the base class at construction.
        /// </summary>
        public GatewayServiceCertificateSubscriber() : base(LogManager.InnerLog) { }

        /// <summary>
        /// A new Guid is built on each read, but always with the same value, so the subscriber
        /// keeps a stable identity.
        /// </summary>
        public override Guid Id => new Guid("8321C23B-3889-4242-A1AA-4FF9B73C0ED6");

        public override CertificatePageContent GetContent()
        {
            // The two endpoint constructors take their arguments in different orders. The server
            // endpoint takes id, display name string, group, two registrar type names and null.
            // The client endpoint takes id, display name string, two registrar type names and then
            // the group.
            return new CertificatePageContent
            {
                ServerEndpoints =
                {
                    new ServerEndpoint(
                        ServerConfiguratorData.GatewayServiceId,
                        "ApiGatewayServiceEndPointDisplayName",
                        ServerCertificateGroup.ServerToServerCommunicationGroupId,
                        @"VideoOS.GatewayService.Registrars.GatewayServiceEndpointRegistrar, VideoOS.GatewayService.Registrars, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89",
                        @"VideoOS.GatewayService.Registrars.GatewayServiceRegistrationUpdateRegistrar, VideoOS.GatewayService.Registrars, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89",
                        null)
                },
                ClientEndpoints =
                {
                    new ClientEndpoint(
                        ServerConfiguratorData.GatewayServiceClientId,
                        "ApiGatewayServiceClientEndPointDisplayName",
                        @"VideoOS.GatewayService.Registrars.GatewayServiceClientEndpointRegistrar, VideoOS.GatewayService.Registrars, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89",
                        @"VideoOS.GatewayService.Registrars.GatewayServiceSetManagementServerRegistrar, VideoOS.GatewayService.Registrars, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89",
                        ServerCertificateGroup.ServerToServerCommunicationGroupId
                    )
                }
            };
        }
    }
}
