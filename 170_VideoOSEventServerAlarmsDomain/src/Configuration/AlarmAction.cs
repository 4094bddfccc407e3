using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// Defines a AlarmAction that is used internally in the alarm manager server.
    /// </summary>
    [DataContract(Name = "AlarmAction",
        Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmAction : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the type of the action.
        /// </summary>
        /// <value>
        /// The type of the action.
        /// </value>
        [DataMember]
        public Guid ActionType { get; set; }
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [DataMember]
        public string Data { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmAction"/> class.
        /// </summary>
        /// <param name="id">The alarm identifier.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <param name="data">The data.</param>
        public AlarmAction(Guid id, Guid actionType, string data)
        {
            // Data is stored as given, without checks; for a map-change action it holds the XML
            // fragment written by AlarmActionMapChange.SaveToXml.
            Id = id;
            // ActionType tells how Data is read: GetMapId only parses actions whose type is
            // AlarmActionMapChange.
            ActionType = actionType;
            // A null or empty Data is kept as is; parsing it later fails in LoadFromXml.
            Data = data;
        }

        /// <summary>
        /// Gets or sets the <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.
        /// </summary>
        /// <returns>An <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> object that contains data that is not recognized as belonging to the data contract.</returns>
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }
}
