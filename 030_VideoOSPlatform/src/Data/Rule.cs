using System.Runtime.Serialization;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// An analytics rule that was triggered, with the areas (polygons) it covers.
    /// </summary>
    [DataContract(Name = "Rule", Namespace = "urn:calbevia-systems")]
    public class Rule : IExtensibleDataObject
    {
        /// <summary>
        /// Returns and sets the local data extension.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// Id of the rule.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public System.Guid ID { get; set; }
        /// <summary>
        /// Name of the rule.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        /// <summary>
        /// Type of the rule, e.g. the kind of analytics that triggered it.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Type { get; set; }
        /// <summary>
        /// The areas of the rule.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public PolygonList PolygonList { get; set; }
    }
}
