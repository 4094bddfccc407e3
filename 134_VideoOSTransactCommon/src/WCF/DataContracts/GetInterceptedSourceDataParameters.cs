/*
 * WCF request that names the Transact Source whose intercepted data should be fetched.
 */
using System.Runtime.Serialization;

namespace VideoOS.Transact.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://contracts.example/2/TransactService")]
    public class GetInterceptedSourceDataParameters : IExtensibleDataObject
    {
        [DataMember]
        public System.Guid SourceId { get; set; }
        /// <summary>
        /// Keeps members the serializer does not recognise, so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
