/*
 * Fixed identifiers and assembly-qualified registrar type names that tie the mobile server's
 * certificate group and its server and client endpoints together across the certificate page and
 * the install and uninstall tasks.
 */
using System;

namespace VideoOS.Mobile.InstallerWizard
{
    public static class ServerConfiguratorData
    {
        /// <summary>
        /// MobileServerCertificateSubscriber's server endpoint and MobileServerCommunicationGroup
        /// both use this Id, so they refer to the same group.
        /// </summary>
        public static readonly Guid MobileServerCertificateGroupId = new Guid("76CFC719-A852-4210-913E-703EADAB139A");
        /// <summary>
        /// The install task uses this Id to set the install location and apply certificates, and
        /// the uninstall task uses it to remove the endpoint.
        /// </summary>
        public static readonly Guid MobileServerEndpointId = new Guid("7337C2DE-9429-499F-9CFE-F3C4E119D0D5");
        public static readonly Guid MobileServerClientEndpointId = new Guid("EC482CE9-2814-4316-A492-8EBC0BC029F7");
        /// <summary>
        /// These strings use the assembly-qualified form, which names the type, assembly, version,
        /// culture and public key token.
        /// </summary>
        public const string MobileServerCertificateRegistrationImplementationType = "VideoOS.Mobile.CertificateRegistration.MobileServerEndpointRegistrar, VideoOS.Mobile.CertificateRegistration, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";
        public const string MobileComponentPresentationType = "";
        public const string MobileServerSetManagementServerImplementationType = "VideoOS.Mobile.CertificateRegistration.MobileServerSetManagementServerRegistrar, VideoOS.Mobile.CertificateRegistration, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";
        public const string MobileServerRegisterClientRegistrarImplementationType = "VideoOS.Mobile.CertificateRegistration.MobileServerRegisterClientRegistrar, VideoOS.Mobile.CertificateRegistration, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";
        public const string MobileServerServiceRegistrarImplementationType = "VideoOS.Mobile.CertificateRegistration.MobileServerServiceRegistrar, VideoOS.Mobile.CertificateRegistration, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";
    }
}
