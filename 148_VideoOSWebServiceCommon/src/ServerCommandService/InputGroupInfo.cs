using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a group of input devices with hierarchical organization capabilities.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class InputGroupInfo : GroupInfo
    {
        /// <summary>
        /// Gets or sets the array of nested input groups within this group.
        /// </summary>
        [DataMember] public InputGroupInfo[] InputGroups { get; set; }

        /// <summary>
        /// Gets or sets the array of individual input device identifiers that belong to this group.
        /// </summary>
        [DataMember] public System.Guid[] Inputs { get; set; }
    }
}
