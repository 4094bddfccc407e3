using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Communication.AlarmClient
{
    /// <summary>
    /// The GetEventCountResp data contract of the event server's alarm command service (its client side).
    /// </summary>
    [DataContract(Name = "GetEventCountResp", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventCountResp : IExtensibleDataObject
    {
        [DataMember]
        public int Count { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// The GetEventsResp data contract of the event server's alarm command service (its client side).
    /// </summary>
    [DataContract(Name = "GetEventsResp", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class GetEventsResp : IExtensibleDataObject
    {
        [DataMember]
        public VideoOS.Platform.Data.BaseEvent[] Events { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
