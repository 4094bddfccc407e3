using System.Runtime.Serialization;

using VideoOS.Platform.Proxy.Alarm;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// Values may hold NameNumberPairValue objects; the KnownType entry lets the serializer handle
    /// them inside the object array.
    /// </summary>
    [DataContract(Name = "AlarmSearchCriteria", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    [KnownType(typeof(NameNumberPairValue))]
    public class AlarmSearchCriteria : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Gets or sets the search criteria relevant to Filter and displayed in Client.
        /// </summary>
        [DataMember]
        public string Criteria { get; set; }

        /// <summary>
        /// Gets or sets the values used in the criteria.
        /// </summary>
        [DataMember]
        public object[] Values { get; set; }
    }
}
