using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Class for the client registration server data, currently only the IDP address is stored
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class ClientRegistrationServer : ExtensibleDataObject
    {
        /// <summary>
        /// Unsecure IDP address
        /// </summary> 
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Idp", Justification = "Idp stands for Identity provider")]
        [DataMember(Order = 0)]
        public string UnsecureIdpAddress { get; set; }

        /// <summary>
        /// Secure IDP address
        /// </summary> 
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Idp", Justification = "Idp stands for Identity provider")]
        [DataMember(Order = 1)]
        public string SecureIdpAddress { get; set; }
    }
}
