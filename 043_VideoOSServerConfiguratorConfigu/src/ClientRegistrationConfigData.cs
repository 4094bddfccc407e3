using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Class that holds the registration configuration data for the client
    /// </summary>
    [Serializable]
    public class ClientRegistrationConfigData : ExtensibleDataObject
    {
        /// <summary>
        /// The unique client id
        /// </summary>
        [DataMember(Order = 0)]
        public Guid ClientId { get; set; }

        /// <summary>
        /// The display name
        /// </summary>
        [DataMember(Order = 1)]
        public string DisplayName { get; set; }

        /// <summary>
        /// The certificate group dependency id, this could be 0 if the client will revert to the configurations from the Management Server
        /// </summary>
        [DataMember(Order = 2)]
        public Guid CertificateGroupDependencyId { get; set; }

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
