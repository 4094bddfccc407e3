using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// The ServerEndpointConfiguration class. 
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "")]
    public class ServerEndpointConfiguration : ExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerEndpointConfiguration"/> class.
        /// </summary>
        public ServerEndpointConfiguration()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerEndpointConfiguration"/> class.
        /// </summary>
        /// <param name="sourceV1">The source v1.</param>
        /// <exception cref="System.ArgumentNullException">sourceV1</exception>
        public ServerEndpointConfiguration(ServerCertificateConfigData sourceV1)
        {
            // This converts one version 1 server entry to version 2. The registrar types that
            // version 1 does not have are left null, and with EmitDefaultValue = false they are
            // omitted when written.
            if (sourceV1 == null)
            {
                throw new ArgumentNullException(nameof(sourceV1));
            }
            // In version 1, RegisterImplementationType held the certificate-apply registrar, so it
            // moves to ApplyCertificateRegistrarType.
            this.ApplyCertificateRegistrarType = sourceV1.RegisterImplementationType;
            this.CertificateGroupId = sourceV1.CertificateGroupId;
            this.DisplayName = sourceV1.DisplayName;
            this.RegisterServiceRegistrarType = null;
            // The assembly file path is carried over as the registrar location.
            this.RegistrarImplementationLocation = sourceV1.RegisterImplementationAssemblyFile;
            this.ServerId = sourceV1.ServerId;
            this.SqlServerRegistrarType = null;
        }

        /// <summary>
        /// Gets or sets the server identifier.
        /// </summary>
        /// <value>The server identifier.</value>
        [DataMember(Order = 0)]
        public Guid ServerId { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        /// <value>The display name.</value>
        [DataMember(Order = 1)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the certificate group identifier. The CertificateGroupId tell us which certificate to find in cert store.
        /// The certificate must be set on the server endpoint, must be valid and not expire too soon.
        /// </summary>
        /// <value>The certificate group identifier.</value>
        [DataMember(Order = 2)]
        public Guid CertificateGroupId { get; set; }

        /// <summary>
        /// Gets or sets the apply certificate registrar type.
        /// </summary>
        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string ApplyCertificateRegistrarType { get; set; }

        /// <summary>
        /// Gets or sets the type of the register service registrar.
        /// </summary>
        [DataMember(Order = 4, EmitDefaultValue = false)]
        public string RegisterServiceRegistrarType { get; set; }

        /// <summary>
        /// Gets or sets the registrar implementation assembly file.
        /// </summary>
        [DataMember(Order = 5)]
        public string RegistrarImplementationLocation { get; set; }

        /// <summary>
        /// Gets or sets the type of the SQL server registrar.
        /// </summary>
        [DataMember(Order = 6, EmitDefaultValue = false)]
        public string SqlServerRegistrarType { get; set; }
    }
}
