/*
 * WCF request that carries encrypted text for the service to decrypt.
 */
using System.Runtime.Serialization;

namespace VideoOS.Transact.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://contracts.example/2/TransactService")]
    public class DecryptPropertyParameters : IExtensibleDataObject
    {
        [DataMember]
        public string EncryptedText { get; set; }
        /// <summary>
        /// Keeps members the serializer does not recognise, so they survive a read and re-send.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
