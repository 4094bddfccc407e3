using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Class that holds the certificate configuration data for the server
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class ServerCertificateConfigData : ExtensibleDataObject
    {
        /// <summary>
        /// The registered server id
        /// </summary>
        [DataMember(Order = 0)]
        public Guid ServerId { get; set; }

        /// <summary>
        /// The display name
        /// </summary>
        [DataMember(Order = 1)]
        public string DisplayName { get; set; }

        /// <summary>
        /// The certificate group id
        /// </summary>
        [DataMember(Order = 2)]
        public Guid CertificateGroupId { get; set; }

        /// <summary>
        /// The register implementation type
        /// </summary>
        [DataMember(Order = 3)]
        public string RegisterImplementationType { get; set; }

        /// <summary>
        /// The relative file path of the register implementation assembly file path
        /// </summary>
        [DataMember(Order = 4)]
        public string RegisterImplementationAssemblyFile { get; set; }
    }
}
