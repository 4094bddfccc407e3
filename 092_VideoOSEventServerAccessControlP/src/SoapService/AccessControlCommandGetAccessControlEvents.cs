/*
 * Defines the WCF request and response contracts for retrieving access control events. The
 * parameters carry a search id, a search group, sort orders, a page and a page size. The response
 * returns the SearchId with an array of AccessControlEventLine results. Both types implement
 * IExtensibleDataObject so that unknown elements are preserved.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    [DataContract(Name = "GetAccessControlEventsParams", Namespace = Namespaces.AccessControlCommand)]
    public class GetAccessControlEventsParams : IExtensibleDataObject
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
        /// The serializer fills this with request elements that this contract does not declare.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name = "GetAccessControlEventsResp", Namespace = Namespaces.AccessControlCommand)]
    public class GetAccessControlEventsResp : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }
        [DataMember]
        public AccessControlEventLine[] Result { get; set; }

        /// <summary>
        /// Holds response elements that this contract does not declare.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
