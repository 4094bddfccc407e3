/*
 * Describes a system event type by Guid, name, description and EventSource value. The debugger
 * view shows the name and the id.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents system event type information.
    /// </summary>
    [DebuggerDisplay("SystemEventTypeInfo: {Name} ({EventTypeId})")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class SystemEventTypeInfo
    {
        [DataMember] public System.Guid EventTypeId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Description { get; set; }
        /// <summary>
        /// The property shares its name with its type, EventSource, and it is serialized under that
        /// name.
        /// </summary>
        [DataMember] public EventSource EventSource { get; set; }
    }
}
