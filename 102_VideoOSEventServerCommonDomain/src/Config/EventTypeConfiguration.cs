/*
 * Describes event types and event type groups as data contracts in the configuration command
 * namespace. An EventType can be built empty for deserialization, from explicit values, or from a
 * ConfigFilterDetail. In that last case its messages are localized for the given culture and its
 * sources are converted to kind identifiers. Unknown serialized members are kept in ExtensionData
 * so they survive a round trip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Util;

namespace VideoOS.EventServer.Common.Domain.Config
{
    /// <summary>
    /// Event type
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/CentralServerConfigurationCommand", Name = "EventType")]
    public class EventType : IExtensibleDataObject
    {
        /// <summary>
        /// Event Type descriptive
        /// </summary>
        [DataMember]
        public virtual string Message { get; set; }
        /// <summary>
        /// Event Type Identifier
        /// </summary>
        [DataMember]
        public virtual Guid ID { get; set; }
        /// <summary>
        /// Event Type Group Identifier
        /// </summary>
        [DataMember]
        public Guid GroupID { get; set; }
        /// <summary>
        /// Message that should be attached to the alarm, when the alarm is closed
        /// </summary>
        [DataMember]
        public string AutoCloseMessage { get; set; }
        /// <summary>
        /// Configured event source types
        /// </summary>
        [DataMember]
        public List<Guid> SourceKinds { get; set; }
        /// <summary>
        /// Source type to be used by clients. 
        /// Only applicable for generic events.
        /// </summary>
        [DataMember]
        public Guid DefaultSourceKind { get; set; }
        /// <summary>
        /// What type of server should events be transmitted to
        /// </summary>
        [DataMember]
        public TargetServerType ServerType { get; set; }

        /// <summary>
        /// EventType
        /// </summary>
        public EventType()
        {
        }

        /// <summary>
        /// EventType with specified values
        /// </summary>
        /// <param name="message"></param>
        /// <param name="id"></param>
        /// <param name="groupId"></param>
        /// <param name="autoCloseMessage"></param>
        /// <param name="sourceKinds"></param>
        /// <param name="defaultSourceKind"></param>
        /// <param name="serverType"></param>
        public EventType(string message, Guid id, Guid groupId, string autoCloseMessage, List<Guid> sourceKinds, Guid defaultSourceKind, TargetServerType serverType)
        {
            // Values are stored as given. The source kind list is kept by reference, so later
            // changes to the caller's list show up in this event type.
            Message = message;
            ID = id;
            GroupID = groupId;
            AutoCloseMessage = autoCloseMessage;
            SourceKinds = sourceKinds;
            DefaultSourceKind = defaultSourceKind;
            ServerType = serverType;
        }

        /// <summary>
        /// EventType from old configuration
        /// </summary>
        /// <param name="filterDetail"></param>
        /// <param name="eventLocalizationHelper"></param>
        /// <param name="culture"></param>
        public EventType(ConfigFilterDetail filterDetail, IEventLocalizationHelper eventLocalizationHelper, CultureInfo culture)
        {
            // Both the message and the close message go through the localization helper for the
            // requested culture, so the same filter detail yields different text for different
            // cultures.
            Message = eventLocalizationHelper.TranslateMessage(culture, filterDetail.Message);
            ID = filterDetail.ID;
            GroupID = filterDetail.GroupID;
            AutoCloseMessage = eventLocalizationHelper.TranslateMessage(culture, filterDetail.MessageClose);
            // KindProvider turns the filter detail's sources into the list of source kind
            // identifiers.
            SourceKinds = KindProvider.FilterSourcesToKinds(filterDetail.sources);
            // Event types converted this way never carry a default source kind and always target
            // the XPCO server type.
            DefaultSourceKind = Guid.Empty;
            ServerType = TargetServerType.XPCO;
        }

        /// <summary>
        /// Serialization support
        /// </summary>
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Event Type Group
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/CentralServerConfigurationCommand", Name = "EventTypeGroup")]
    public class EventTypeGroup : IExtensibleDataObject
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="id"></param>
        public EventTypeGroup(string name, Guid id)
        {
            // There is no parameterless constructor. DataContractSerializer creates instances
            // without running a constructor, so deserialization does not need one.
            Name = name;
            ID = id;
        }
        /// <summary>
        /// Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Identifier
        /// </summary>
        [DataMember]
        public Guid ID { get; set; }


        //--- Member interface -------------------
        /// <summary>
        /// Serialization support
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
