using System.Runtime.Serialization;

namespace VideoOS.Management.Client.Proxy
{
    /// <summary>
    /// Wire-level key with a superset of fields. Each key subclass fills only the fields it owns;
    /// the rest stay null, or 0 for Position.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class GenericObjectKey
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the ParentId.
        /// </summary>
        [DataMember]
        public string ParentId { get; set; }

        /// <summary>
        /// Gets or sets the Position.
        /// </summary>
        [DataMember]
        public int Position { get; set; }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        [DataMember]
        public string Type { get; set; }
    }
}
