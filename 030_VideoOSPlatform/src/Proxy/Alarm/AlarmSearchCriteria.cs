using System.Linq;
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

        private object[] _values;

        /// <summary>
        /// The service takes an array of objects; a typed array that a caller hands in (such as a
        /// string[]) is kept as one, as the serializer writes no array of another element type here.
        /// </summary>
        [DataMember]
        public object[] Values
        {
            get => _values;
            set => _values = value == null || value.GetType() == typeof(object[]) ? value : value.Cast<object>().ToArray();
        }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
