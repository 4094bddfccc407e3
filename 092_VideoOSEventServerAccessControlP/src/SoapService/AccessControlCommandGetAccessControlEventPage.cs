/*
 * Defines the WCF request and response contracts for fetching one page of access control events.
 * The parameters describe the search with an id, a search group, sort orders, a page number and a
 * page size. The response returns the SearchId together with an array of AccessControlEventLine.
 * Both types implement IExtensibleDataObject.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    [DataContract(Name = "GetAccessControlEventPageParams", Namespace = Namespaces.AccessControlCommand)]
    public class GetAccessControlEventPageParams : IExtensibleDataObject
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
        /// The serializer keeps unrecognised request elements here so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name = "GetAccessControlEventPageResp", Namespace = Namespaces.AccessControlCommand)]
    public class GetAccessControlEventPageResp : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }
        [DataMember]
        public AccessControlEventLine[] Result { get; set; }

        /// <summary>
        /// Holds response elements that this contract does not define.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
