using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// The ClientEndpointConfiguration class contains the information about a client that is to be registered as a client of the management server.
    /// </summary>
    /// <seealso cref="ExtensibleDataObject" />
    [System.Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "")]
    public class ClientEndpointConfiguration : ExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientEndpointConfiguration"/> class.
        /// </summary>
        public ClientEndpointConfiguration()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClientEndpointConfiguration"/> class.
        /// </summary>
        /// <param name="sourceV1">The source v1.</param>
        /// <exception cref="System.ArgumentNullException">sourceV1</exception>
        public ClientEndpointConfiguration(ClientRegistrationConfigData sourceV1)
        {
            // This converts one version 1 client entry to version 2. A null source throws, so the
            // upgrade of a file that contains a null entry fails.
            if (sourceV1 == null)
            {
                throw new ArgumentNullException(nameof(sourceV1));
            }
            CertificateGroupDependencyId = sourceV1.CertificateGroupDependencyId;
            ClientId = sourceV1.ClientId;
            DisplayName = sourceV1.DisplayName;
            // The single version 1 registrar type becomes the client registrar.
            RegisterClientRegistrarType = sourceV1.RegisterImplementationType;
            RegistrarImplementationLocation = sourceV1.RegisterImplementationAssemblyFile;
            // Version 1 had no set-server-address registrar, so it is left null. With
            // EmitDefaultValue = false it is omitted from the written XML.
            RegisterSetServerAddressImplementationType = null;
        }

        /// <summary>
        /// Gets or sets the client identifier.
        /// </summary>
        /// <value>The client identifier.</value>
        [DataMember(Order = 0)]
        public Guid ClientId { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        [DataMember(Order = 1)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the certificate group dependency identifier. We can use this to search the certificate store for its certificate.
        /// Even if the user has selected an another certificate group for our use, we should try and find the CertificateGroupDependencyId first.
        /// Whatever certificate we found must be valid and must not expire too soon.
        /// </summary>
        /// <value>The certificate group dependency identifier.</value>
        [DataMember(Order = 2)]
        public Guid CertificateGroupDependencyId { get; set; }

        /// <summary>
        /// Gets or sets the type of the register client registrar.
        /// </summary>
        /// <value>The type of the register client registrar.</value>
        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string RegisterClientRegistrarType { get; set; }

        /// <summary>
        /// Gets or sets the type of the register set add server address implementation.
        /// </summary>
        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string RegisterSetServerAddressImplementationType { get; set; }

        /// <summary>
        /// Gets or sets the registrar implementation assembly file.
        /// </summary>
        /// <value>The registrar implementation assembly file.</value>
        [DataMember(Order = 5)]
        public string RegistrarImplementationLocation { get; set; }
    }
}
