using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a group of event types with hierarchical organization capabilities.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class EventTypeGroupInfo : GroupInfo
    {
        /// <summary>
        /// Gets or sets the array of nested event type groups within this group.
        /// </summary>
        [DataMember] public EventTypeGroupInfo[] EventTypeGroups { get; set; }

        /// <summary>
        /// Gets or sets the array of individual event type identifiers that belong to this group.
        /// </summary>
        [DataMember] public System.Guid[] EventTypes { get; set; }
    }
}
