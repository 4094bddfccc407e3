using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    #region .NET Framework Event stuff

    /// <summary>
    /// Data class for counting plugin event information.
    /// An event is identified by a PluginType (Guid given by the plugin), optionally a device event source Id,
    /// and a URI/string source as well.
    /// Each event came with an optional CustomData string.
    /// </summary>
    [DataContract(Name = "PluginEventInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class PluginEventInfo
    {
        /// <summary>
        /// Unique event Id
        /// </summary>
        [DataMember]
        public Guid PluginEventId { get; set; }

        /// <summary>
        /// Event is associated to a Device event 
        /// </summary>
        [DataMember]
        public bool IsDeviceEvent { get; set; }

        /// <summary>
        /// Event source device Id
        /// </summary>
        [DataMember]
        public Guid SourceId { get; set; }

        /// <summary>
        /// Event with Metadata enabled devices
        /// </summary>
        [DataMember]
        public Guid[] MetadataDeviceIds { get; set; }

        /// <summary>
        /// Event with devices with Metadata enabled devicgroup
        /// </summary>
        /// <remarks>
        /// When adding non-device group events, this parameter should be the same as MetadataDeviceIds parameter.
        /// </remarks>
        [DataMember]
        public Guid[] MetadataDeviceGroupIds { get; set; }

        /// <summary>
        /// Event custom data
        /// </summary>
        [DataMember]
        public string CustomData { get; set; }
    }
    #endregion
}
