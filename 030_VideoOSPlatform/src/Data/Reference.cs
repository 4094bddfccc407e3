using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// A reference from an event to an item of the system, e.g. a related camera.
    /// </summary>
    [DataContract(Name = "Reference", Namespace = "urn:calbevia-systems")]
    public class Reference : IExtensibleDataObject
    {
        /// <summary>
        /// Returns and sets the local data extension.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// The item referred to.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public FQID FQID { get; set; }
    }
}
