/*
 * Constants shared by the certificate subscriber and the configurator. These are the
 * assembly-qualified type names of the three registrars and the fixed Guids of the server and
 * client endpoints. The subscriber declares endpoints with these ids, and the configurator applies
 * and removes certificates by the same ids, so the values must match across both.
 */
using System;
using VideoOS.Installer.Interfaces.Content;

namespace VideoOS.DataCollector.Plugin
{
    public static class DataCollectorData
    {
        public const string DataCollectorServerRegisterImplementationType = "VideoOS.DataCollector.CertificateRegistration.DataCollectorServerEndpointRegistrar, VideoOS.DataCollector.CertificateRegistration, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";
        public const string DataCollectorClientRegisterImplementationType = "VideoOS.DataCollector.CertificateRegistration.DataCollectorClientEndpointRegistrar, VideoOS.DataCollector.CertificateRegistration, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";
        public const string DataCollectorServerSetManagementServerImplementationType = "VideoOS.DataCollector.CertificateRegistration.DataCollectorSetManagementServerRegistrar, VideoOS.DataCollector.CertificateRegistration, Version=1.0.0.0, Culture=neutral, PublicKeyToken=bc60fba4a7969f89";

        /// <summary>
        /// Static readonly rather than const, because Guid cannot be a compile-time constant.
        /// </summary>
        public static readonly Guid DataCollectorServerId = new Guid("7907CCD2-9A0C-4756-BF39-476DE2888796");
        public static readonly Guid DataCollectorClientId = new Guid("B40D1543-C8C3-4CAC-9C16-7877C577ED5A");
    }
}
