using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// A base class for Management and Authorization server addresses.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "")]
    public class ServerAddressBase : ExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the fully qualified domain name.  May be a hostname.
        /// </summary>
        /// <value>The fully qualified domain name.</value>
        [DataMember(Order = 0)]
        public string FullyQualifiedDomainName { get; set; }

        /// <summary>
        /// Gets or sets the unsecure port.
        /// </summary>
        /// <value>The unsecure port.</value>
        [DataMember(Order = 1)]
        public int UnsecurePort { get; set; }

        /// <summary>
        /// Gets or sets the secure port.
        /// </summary>
        /// <value>The secure port.</value>
        [DataMember(Order = 2)]
        public int SecurePort { get; set; }
    }
}
