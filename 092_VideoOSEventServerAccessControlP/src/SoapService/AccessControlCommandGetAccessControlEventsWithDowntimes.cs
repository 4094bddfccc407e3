/*
 * Defines the WCF contracts for retrieving access control events together with downtime data.
 * Along with the search id, search group, sort orders and paging values, the parameters carry an
 * Ids array and a Start and End time. The response returns AccessControlEventLine results and
 * AccessControlDowntimeData records under one SearchId. Unknown elements are preserved through
 * IExtensibleDataObject on both types.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    [DataContract(Name = "GetAccessControlEventsWithDowntimesParams", Namespace = Namespaces.AccessControlCommand)]
    public class GetAccessControlEventsWithDowntimesParams : IExtensibleDataObject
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
        /// Start and End are plain DateTime members. How their kind and range are interpreted is
        /// left to the code that handles the request.
        /// </summary>
        [DataMember]
        public DateTime Start { get; set; }
        [DataMember]
        public DateTime End { get; set; }

        /// <summary>
        /// Request elements that the serializer does not recognise are kept here.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name = "GetAccessControlEventsWithDowntimesResp", Namespace = Namespaces.AccessControlCommand)]
    public class GetAccessControlEventsWithDowntimesResp : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }
        [DataMember]
        public AccessControlEventLine[] Result { get; set; }
        [DataMember]
        public AccessControlDowntimeData[] DowntimeData { get; set; }

        /// <summary>
        /// Holds response elements not declared on this contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
