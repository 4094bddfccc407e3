using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.SoapApi.Configuration
{
    /// <summary>
    /// One entry of a client's heartbeat to the configuration service: its type and its data.
    /// </summary>
    [DataContract(Name = "HeartbeatData", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class HeartbeatData : IExtensibleDataObject
    {
        [DataMember]
        public string TypeId { get; set; }

        [DataMember]
        public string Data { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
