using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// A data representation of the AuthorizationServerAddress entry used to call ClientNegotiate during client registration.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "")]
    public class AuthorizationServerAddress : ServerAddressBase
    {
        /// <summary>
        /// Gets or sets a value. This is the address path of the authorization server.
        /// </summary>
        /// <value>The path.</value>
        [DataMember(Order = 0)]
        public string Path { get; set; }
    }
}
