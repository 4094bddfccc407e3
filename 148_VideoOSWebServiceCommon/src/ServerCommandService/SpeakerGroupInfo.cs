using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a group of speaker devices with hierarchical organization capabilities.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class SpeakerGroupInfo : GroupInfo
    {
        /// <summary>
        /// Gets or sets the array of nested speaker groups within this group.
        /// </summary>
        [DataMember] public SpeakerGroupInfo[] SpeakerGroups { get; set; }

        /// <summary>
        /// Gets or sets the array of individual speaker identifiers that belong to this group.
        /// </summary>
        [DataMember] public System.Guid[] Speakers { get; set; }
    }
}
