/*
 * Defines the WCF data contracts for counting access control events. The parameters carry a search
 * id, a search group, sort orders, and paging values. The response pairs a SearchId with an
 * integer Result. Both types live in the access control command namespace and implement
 * IExtensibleDataObject.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    [DataContract(Name = "GetAccessControlEventCountParams", Namespace = Namespaces.AccessControlCommand)]
    public class GetAccessControlEventCountParams : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }
        [DataMember]
        public SearchGroup SearchGroup { get; set; }
        [DataMember]
        public SearchOrders SearchOrders { get; set; }
        [DataMember]
        public int Page { get; set; }
        [DataMember]
        public int PageSize { get; set; }

        /// <summary>
        /// This is not a DataMember. The data contract serializer stores any incoming elements it
        /// does not recognise here, so they can be written back unchanged.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name = "GetAccessControlEventCountResp", Namespace = Namespaces.AccessControlCommand)]
    public class GetAccessControlEventCountResp : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }
        [DataMember]
        public int Result { get; set; }

        /// <summary>
        /// Holds response elements this contract does not define, for round-tripping between
        /// versions of the contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
