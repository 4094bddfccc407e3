using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a group of microphone devices with hierarchical organization capabilities.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class MicrophoneGroupInfo : GroupInfo
    {
        /// <summary>
        /// Gets or sets the array of nested microphone groups within this group.
        /// </summary>
        [DataMember] public MicrophoneGroupInfo[] MicrophoneGroups { get; set; }

        /// <summary>
        /// Gets or sets the array of individual microphone identifiers that belong to this group.
        /// </summary>
        [DataMember] public System.Guid[] Microphones { get; set; }
    }
}
