using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// A point of a polygon, with coordinates relative to the image size (0 to 1).
    /// </summary>
    [DataContract(Name = "TPoint", Namespace = "urn:calbevia-systems")]
    public class TPoint : IExtensibleDataObject
    {
        /// <summary>
        /// Returns and sets the local data extension.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// Horizontal coordinate.
        /// </summary>
        [DataMember]
        public double X { get; set; }
        /// <summary>
        /// Vertical coordinate.
        /// </summary>
        [DataMember]
        public double Y { get; set; }
    }
}
