using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// How an analytics object moves: its speed and the path it has followed.
    /// </summary>
    [DataContract(Name = "ObjectMotion", Namespace = "urn:calbevia-systems")]
    public class ObjectMotion : IExtensibleDataObject
    {
        /// <summary>
        /// Returns and sets the local data extension.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// Speed of the object.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public double Speed { get; set; }
        /// <summary>
        /// Unit of <see cref="Speed"/>.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string SpeedUnit { get; set; }
        /// <summary>
        /// The path the object has followed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public TPolygon Path { get; set; }
    }
}
