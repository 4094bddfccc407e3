using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// A named value of an event, e.g. the first name of a card holder. Two properties are equal
    /// when key and value are.
    /// </summary>
    [DataContract(Name = "Property", Namespace = "urn:calbevia-systems")]
    public class Property : IExtensibleDataObject
    {
        /// <summary>
        /// Returns and sets the local data extension.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// Name of the property.
        /// </summary>
        [DataMember]
        public string Key { get; set; }
        /// <summary>
        /// Value of the property.
        /// </summary>
        [DataMember]
        public string Value { get; set; }

        public override bool Equals(object obj)
        {
            Property other = obj as Property;
            return other != null && other.Key == Key && other.Value == Value;
        }

        public override int GetHashCode()
        {
            return (Key ?? string.Empty).GetHashCode() ^ (Value ?? string.Empty).GetHashCode();
        }
    }
}
