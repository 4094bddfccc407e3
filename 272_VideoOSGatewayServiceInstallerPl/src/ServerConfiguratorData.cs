/*
 * Holds the registration identifiers for the gateway service: four assembly-qualified registrar
 * type names with a strong-name token, and two endpoint Guids that ServerConfigurator uses for
 * certificate setup and removal.
 */
using System;

namespace VideoOS.GatewayService.InstallerPlugin
{
    public static class ServerConfiguratorData
    {
        public const string GatewayServiceServerRegisterImplementationType =
            "VideoOS.GatewayService.Registrars.GatewayServiceEndpointRegistrar, VideoOS.GatewayService.Registrars, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";
        public const string GatewayServiceRegisterRegistrationUpdateImplementationType =
            "VideoOS.GatewayService.Registrars.GatewayServiceRegistrationUpdateRegistrar, VideoOS.GatewayService.Registrars, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";
        public const string GatewayServiceClientRegisterImplementationType =
            "VideoOS.GatewayService.Registrars.GatewayServiceClientEndpointRegistrar, VideoOS.GatewayService.Registrars, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";
        public const string GatewayServiceSetManagementServerRegistrarImplementationType =
            "VideoOS.GatewayService.Registrars.GatewayServiceSetManagementServerRegistrar, VideoOS.GatewayService.Registrars, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";

        /// <summary>
        /// Server endpoint id: ServerConfigurator applies certificates to it and removes it. Guid
        /// values cannot be const, so these are static readonly fields.
        /// </summary>
        public static readonly Guid GatewayServiceId = new Guid("BBDE5719-C18D-4224-BF3C-5BF9CFDE4D04");
        /// <summary>
        /// Client endpoint id: it is configured against the management server during install and
        /// removed by RemoveCertificateRegistration.
        /// </summary>
        public static readonly Guid GatewayServiceClientId = new Guid("D7F30FCE-9228-4DD7-82A1-3A5036741C6C");
    }
}
