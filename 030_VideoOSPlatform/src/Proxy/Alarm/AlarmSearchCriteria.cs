using System.Runtime.Serialization;

namespace VideoOS.Platform.Proxy.Alarm
{
    /// <summary>
    /// The AlarmSearchCriteria data contract of the event server's alarm command service (its client side):
    /// one criterion (a <see cref="Target"/> name, "Page" or a time range) and its values.
    /// </summary>
    [KnownType(typeof(NameNumberPairValue))]
    [DataContract(Name = "AlarmSearchCriteria", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmSearchCriteria : IExtensibleDataObject
    {
        [DataMember]
        public string Criteria { get; set; }

        [DataMember]
        public object[] Values { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
