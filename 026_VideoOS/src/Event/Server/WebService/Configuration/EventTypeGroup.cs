using System;
using System.Runtime.Serialization;

// ReSharper disable once CheckNamespace
namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Class defining groups of events (often referred to as event categories)
    /// </summary>
    [DataContract(Name = "EventTypeGroup", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class EventTypeGroup : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members

        /// <summary>
        /// Extension data for the event type group
        /// </summary>
        protected ExtensionDataObject _extensionData;
        #endregion

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name of the group.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The group id.</value>
        [DataMember]
        public Guid ID { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventTypeGroup" /> class.
        /// </summary>
        /// <param name="name">The Event Type Group name.</param>
        /// <param name="id">The Group id.</param>
        public EventTypeGroup(string name, Guid id)
        {
            // The name and id are stored unchanged. Neither is checked for null or Guid.Empty.
            Name = name;
            ID = id;
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            // This holds members the contract does not declare, so newer senders' data is not lost
            // when the object is re-serialized.
            get { return _extensionData; }
            set { _extensionData = value; }
        }
        #endregion
    }
}
