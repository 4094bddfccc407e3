using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Event.Server.Utils;

// ReSharper disable once CheckNamespace
namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Class defining events
    /// </summary>
    /// <remarks>Note that every field is required by the central configuration server (this is the format of the message)</remarks>
    [DataContract(Name = "EventType", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class EventType : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members

        /// <summary>
        /// Extension data for the event type
        /// </summary>
        protected ExtensionDataObject _extensionData;
        #endregion

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [DataMember]
        public virtual string Message { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public virtual System.Guid ID { get; set; }

        /// <summary>
        /// Gets or sets the id of the group.
        /// </summary>
        /// <value>The group id.</value>
        [DataMember]
        public System.Guid GroupID { get; set; }

        /// <summary>
        /// Gets or sets the auto close message.
        /// </summary>
        /// <value>The auto close message.</value>
        [DataMember]
        public string AutoCloseMessage { get; set; }

        /// <summary>
        /// Gets or sets the list of source kinds that can trigger this event.
        /// </summary>
        /// <value>The source kinds.</value>
        [DataMember]
        public List<System.Guid> SourceKinds { get; set; }

        /// <summary>
        /// Gets or sets the default source kind.
        /// </summary>
        /// <value>The default source kind.</value>
        [DataMember]
        public System.Guid DefaultSourceKind { get; set; }

        /// <summary>
        /// Which server type will execute and validate this object type
        /// </summary>
        /// <value>
        /// The type of the server.
        /// </value>
        [DataMember]
        public TargetServerType ServerType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventType" /> class.
        /// </summary>
        public EventType() 
        {
        }

        /// <summary>
        /// Constructor used to convert an entity to a proxy object
        /// </summary>
        /// <param name="message">Name of the Event</param>
        /// <param name="id">Unique ID of the Event</param>
        /// <param name="groupId">Unique ID of group Event</param>
        /// <param name="autoCloseMessage">A message to send after the Event was automatically closed.</param>
        /// <param name="sourceKinds">List of source types (eg. cameras) that this Event type applies to. If this List has a count of 0 the Event type will accept any source type</param>
        /// <param name="defaultSourceKind">The default source kind to use</param>
        /// <param name="serverType">Which server type will execute and validate this object type</param>
        public EventType(
            string message, 
            System.Guid id, 
            System.Guid groupId, 
            string autoCloseMessage, 
            List<System.Guid> sourceKinds, 
            System.Guid defaultSourceKind, 
            TargetServerType serverType)
        {
            // Every field is stored as given, including a null SourceKinds. An empty SourceKinds
            // list means any source type is accepted.
            Message = message;
            ID = id;
            GroupID = groupId;
            AutoCloseMessage = autoCloseMessage;
            SourceKinds = sourceKinds;
            DefaultSourceKind = defaultSourceKind;
            ServerType = serverType;
        }

        /// <summary>
        /// Constructor used to convert an ENGINE domain entity to a proxy object
        /// </summary>
        /// <param name="filterDetail">ENGINE domain object</param>
        /// <param name="culture">The culture.</param>
        public EventType(VideoOS.EventServer.Util.ConfigFilterDetail filterDetail, CultureInfo culture)
        {
            // The message is translated for the requested culture, so the same filter yields
            // different text per culture.
            Message = EventLocalizationHelper.Instance.TranslateMessage(culture, filterDetail.Message);
            ID = filterDetail.ID;
            GroupID = filterDetail.GroupID;
            AutoCloseMessage = filterDetail.MessageClose;
            // The filter's sources are turned into source kind GUIDs by the converter.
            SourceKinds = TypeConverter.FilterSourcesToKinds(filterDetail.sources);
            // Entities converted this way never carry a default source kind.
            DefaultSourceKind = System.Guid.Empty;
            // Entities converted this way are always marked for the XPCO server type.
            ServerType = TargetServerType.XPCO;
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public virtual ExtensionDataObject ExtensionData
        {
            // This keeps unknown members received from the central server, so they survive a round
            // trip.
            get { return _extensionData; }
            set { _extensionData = value; }
        }
        #endregion
    }
}
