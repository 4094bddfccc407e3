using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client.Proxy
{
    /// <summary>
    /// CustomPropertyInfo
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public class CustomPropertyInfo : INamedDataContract, IDataContract
    {
        /// <summary>
        /// Gets or sets the ObjectId.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public string ObjectId { get; set; }

        /// <summary>
        /// Gets or sets the CustomProperty Name.
        /// </summary>
        /// <value>The CustomProperty Name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the CustomProperty Value.
        /// </summary>
        /// <value>The CustomProperty Value.</value>
        [DataMember]
        public string Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomPropertyInfo"/> class.
        /// </summary>
        public CustomPropertyInfo()
            : this(String.Empty, String.Empty, String.Empty)
        {
        }

        /// <summary>
        /// The information about CustomProperty instance.
        /// </summary>
        /// <param name="name">The CustomProperty name.</param>
        /// <param name="value">The Custom property value.</param>
        public CustomPropertyInfo(string name, string value)
            : this(String.Empty, name, value)
        {
        }

        /// <summary>
        /// The information about CustomProperty instance.
        /// </summary>
        /// <param name="objectId">The CustomProperty ObjectId.</param>
        /// <param name="name">The CustomProperty name.</param>
        /// <param name="value">The Custom property value.</param>
        public CustomPropertyInfo(string objectId, string name, string value)
        {
            // The parameterless constructor passes empty strings, so none of the three properties
            // starts as null.
            ObjectId = objectId;
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Gets the ObjectKey.
        /// </summary>
        public ObjectKeyBase GetObjectKey()
        {
            // The key is built from Name alone and ignores ObjectId. Two properties with the same
            // name on different objects therefore get equal-looking keys. An empty Name gives a
            // key whose IsNull is true.
            var key = new NamedObjectKey(Name);
            return key;
        }
    }
}
