/*
 * Data contract for a paged request of event lines, carrying a search id, group, ordering and page
 * settings. Its Name and Namespace fix the element names that the DataContractSerializer reads and
 * writes.
 */
namespace VideoOS.EventS.erver.WebService.Alarm
{
    using System;
    using System.Runtime.Serialization;

    using VideoOS.EventServer.Common.Domain.Communication;

    [DataContract(Name = "GetEventLines2Params", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventLines2Params : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }

        [DataMember]
        public SearchGroup SearchGroup { get; set; }

        [DataMember]
        public SearchOrders SearchOrders { get; set; }

        /// <summary>Gets or sets the Page</summary>
        [DataMember]
        public int Page { get; set; }

        /// <summary>Gets or sets the PageSize</summary>
        [DataMember]
        public int PageSize { get; set; }

        [DataMember]
        public bool TruePaging { get; set; }

        /// <summary>
        /// The serializer fills this with members the contract does not declare, so those members
        /// survive a read followed by a write.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
