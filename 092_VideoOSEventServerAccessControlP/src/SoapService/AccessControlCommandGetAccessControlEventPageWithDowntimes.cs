/*
 * Defines the WCF contracts for fetching a page of access control events together with downtime
 * data. The parameters add an Ids array and a Start and End time to the usual search id, search
 * group, sort orders, page and page size. The response returns the matching AccessControlEventLine
 * array and an AccessControlDowntimeData array side by side, both under the same SearchId. Unknown
 * elements are kept through IExtensibleDataObject.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    [DataContract(Name = "GetAccessControlEventPageWithDowntimesParams", Namespace = Namespaces.AccessControlCommand)]
    public class GetAccessControlEventPageWithDowntimesParams : IExtensibleDataObject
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
        [DataMember]
        public Guid[] Ids { get; set; }
        /// <summary>
        /// Start and End are DateTime values without an explicit kind contract. Their
        /// interpretation comes from the serializer and from the service that reads them.
        /// </summary>
        [DataMember]
        public DateTime Start { get; set; }
        [DataMember]
        public DateTime End { get; set; }

        /// <summary>
        /// Request elements not defined on this contract are stored here by the serializer.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name = "GetAccessControlEventPageWithDowntimesResp", Namespace = Namespaces.AccessControlCommand)]
    public class GetAccessControlEventPageWithDowntimesResp : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }
        [DataMember]
        public AccessControlEventLine[] Result { get; set; }
        /// <summary>
        /// Returned next to Result in the same response, so one call delivers both the event lines
        /// and the downtime records.
        /// </summary>
        [DataMember]
        public AccessControlDowntimeData[] DowntimeData { get; set; }

        /// <summary>
        /// Holds unrecognised response elements for round-tripping.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
