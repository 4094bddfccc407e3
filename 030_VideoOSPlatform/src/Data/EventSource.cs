using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// The source of an event, normally the device that raised it.
    /// </summary>
    [DataContract(Name = "EventSource", Namespace = "urn:calbevia-systems")]
    public class EventSource : IExtensibleDataObject
    {
        /// <summary>
        /// Returns and sets the local data extension.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// The item that raised the event.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public FQID FQID { get; set; }
        /// <summary>
        /// Name of the source.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        /// <summary>
        /// Description of the source.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }
    }
}
