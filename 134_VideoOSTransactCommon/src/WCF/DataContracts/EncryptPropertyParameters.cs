/*
 * WCF request that carries plain text for the service to encrypt, as used for password properties.
 */
using System.Runtime.Serialization;

namespace VideoOS.Transact.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://contracts.example/2/TransactService")]
    public class EncryptPropertyParameters : IExtensibleDataObject
    {
        [DataMember]
        public string PlainText { get; set; }
        /// <summary>
        /// Keeps members the serializer does not recognise, so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
