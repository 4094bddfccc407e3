using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// Defines a AlarmCategory that is used internally in the alarm manager server.
    /// </summary>
    [DataContract(Name = "AlarmCategory",
        Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmCategory : IExtensibleDataObject
    {
        /// <summary>
        /// Gets the category's number.
        /// </summary>
        /// <value>
        /// The category number.
        /// </value>
        [DataMember]
        public virtual int Number { get; set; }
        /// <summary>
        /// Gets the category's name.
        /// </summary>
        /// <value>
        /// The category name.
        /// </value>
        [DataMember]
        public virtual string Name { get; set; }
        /// <summary>
        /// Gets the alarm definition's id.
        /// </summary>
        /// <value>
        /// The alarm definition's id.
        /// </value>
        [DataMember]
        public virtual Guid Id { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmCategory"/> class.
        /// </summary>
        /// <param name="number">The category number.</param>
        /// <param name="name">The category name.</param>
        /// <param name="id">The Id</param>
        public AlarmCategory(int number, string name, Guid id)
        {
            // Number has no range check here; any int is kept.
            Number = number;
            // Name may be null or a duplicate of another category's name; this constructor does
            // not check it.
            Name = name;
            // Id is taken as given; Guid.Empty is accepted.
            Id = id;
        }

        /// <summary>
        /// Gets or sets the <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.
        /// </summary>
        /// <returns>An <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> object that contains data that is not recognized as belonging to the data contract.</returns>
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }
}
