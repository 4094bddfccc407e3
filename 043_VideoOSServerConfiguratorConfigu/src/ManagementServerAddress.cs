using System;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// A data representation of the ManagementServerAddress entry used to call ClientNegotiate during client registration.
    /// In older versions of the product, this data is parsed out of the <see cref="ClientRegistrationServer.SecureIdpAddress"/> and <see cref="ClientRegistrationServer.UnsecureIdpAddress"/>.
    /// </summary>
    [System.Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "")]
    public class ManagementServerAddress : ServerAddressBase
    {
    }
}
