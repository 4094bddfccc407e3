using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Events.Domain.Configuration.EventTypes
{
    /// <summary>
    /// Event type group
    /// </summary>
    [DataContract(Name = "EventTypeGroup", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class EventTypeGroup : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the display name
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the ID
        /// </summary>
        [DataMember]
        public Guid ID { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTypeGroup" /> class.
        /// </summary>
        /// <param name="name">DisplayName</param>
        /// <param name="id">ID</param>
        public EventTypeGroup(string name, Guid id)
        {
            // The constructor requires both values, but deserialization through the data contract
            // sets them without calling it.
            Name = name;
            ID = id;
        }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
