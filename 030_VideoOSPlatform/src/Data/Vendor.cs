using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// The vendor that made an event, with data only that vendor knows how to read.
    /// </summary>
    [DataContract(Name = "Vendor", Namespace = "urn:calbevia-systems")]
    public class Vendor : IExtensibleDataObject
    {
        /// <summary>
        /// Returns and sets the local data extension.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// Name of the vendor.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        /// <summary>
        /// Vendor specific data, e.g. XML.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string CustomData { get; set; }
    }
}
