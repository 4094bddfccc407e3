/*
 * WCF reply that holds the connectors the service reports as available.
 */
using System.Runtime.Serialization;

namespace VideoOS.Transact.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://contracts.example/2/TransactService")]
    public class GetAvailableConnectorsResult : IExtensibleDataObject
    {
        [DataMember]
        public ConnectorInformation[] AvailableConnectors { get; set; }
        /// <summary>
        /// Keeps members the serializer does not recognise, so they are preserved on re-send.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
