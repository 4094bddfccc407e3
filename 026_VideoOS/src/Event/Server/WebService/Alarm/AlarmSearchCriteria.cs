using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.ServiceModel;
using System.Xml.Serialization;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Event.Server.Alarm.Data;
using VideoOS.Event.Server.Utils;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Alarm
{
    /// <summary>
    /// AlarmSearchCriteria
    /// </summary>
    [DataContract(Name = "AlarmSearchCriteria", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    [KnownType(typeof(NameNumberPairValue))]
    public class AlarmSearchCriteria : IExtensibleDataObject
    {
        /// <summary>
        /// Search criteria
        /// </summary>
        [DataMember]
        public string Criteria { get; set; }

        /// <summary>
        /// Search Values 
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [DataMember]
        public object[] Values { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Extra data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }

    /// <summary>
    /// NameNumberPairValue
    /// </summary>
    [DataContract(Name = "NameNumberPairValue", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class NameNumberPairValue : IExtensibleDataObject
    {

        /// <summary>
        /// Name 
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Number 
        /// </summary>
        [DataMember]
        public int Number { get; set; }


        #region IExtensibleDataObject Members

        /// <summary>
        /// Extra data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

    }
}
