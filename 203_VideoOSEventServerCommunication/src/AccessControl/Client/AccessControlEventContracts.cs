using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Communication.AccessControl.Client
{
    /// <summary>
    /// The AccessControlServiceFault data contract of the event server's access-control service (its client side).
    /// </summary>
    [DataContract(Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
    public class AccessControlServiceFault : IExtensibleDataObject
    {
        [DataMember]
        public string ErrorDescription { get; set; }

        [DataMember]
        public string ErrorReason { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetAccessControlEventsResp data contract of the event server's access-control service (its client side).
    /// </summary>
    [DataContract(Name = "GetAccessControlEventsResp", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
    public class GetAccessControlEventsResp : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }

        [DataMember]
        public AccessControlEventLine[] Result { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetAccessControlEventsWithDowntimesResp data contract of the event server's access-control service (its client side).
    /// </summary>
    [DataContract(Name = "GetAccessControlEventsWithDowntimesResp", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
    public class GetAccessControlEventsWithDowntimesResp : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }

        [DataMember]
        public AccessControlEventLine[] Result { get; set; }

        [DataMember]
        public VideoOS.Platform.AccessControl.Internal.Data.AccessControlDowntimeData[] DowntimeData { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetAccessControlEventPageParams data contract of the event server's access-control service (its client side).
    /// </summary>
    [DataContract(Name = "GetAccessControlEventPageParams", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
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

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetAccessControlEventPageResp data contract of the event server's access-control service (its client side).
    /// </summary>
    [DataContract(Name = "GetAccessControlEventPageResp", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
    public class GetAccessControlEventPageResp : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }

        [DataMember]
        public AccessControlEventLine[] Result { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetAccessControlEventPageWithDowntimesParams data contract of the event server's access-control service (its client side).
    /// </summary>
    [DataContract(Name = "GetAccessControlEventPageWithDowntimesParams", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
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

        [DataMember]
        public DateTime Start { get; set; }

        [DataMember]
        public DateTime End { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetAccessControlEventPageWithDowntimesResp data contract of the event server's access-control service (its client side).
    /// </summary>
    [DataContract(Name = "GetAccessControlEventPageWithDowntimesResp", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
    public class GetAccessControlEventPageWithDowntimesResp : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }

        [DataMember]
        public AccessControlEventLine[] Result { get; set; }

        [DataMember]
        public VideoOS.Platform.AccessControl.Internal.Data.AccessControlDowntimeData[] DowntimeData { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetAccessControlEventCountParams data contract of the event server's access-control service (its client side).
    /// </summary>
    [DataContract(Name = "GetAccessControlEventCountParams", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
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

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetAccessControlEventCountResp data contract of the event server's access-control service (its client side).
    /// </summary>
    [DataContract(Name = "GetAccessControlEventCountResp", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
    public class GetAccessControlEventCountResp : IExtensibleDataObject
    {
        [DataMember]
        public Guid SearchId { get; set; }

        [DataMember]
        public int Result { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
