using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a group of output devices with hierarchical organization capabilities.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class OutputGroupInfo : GroupInfo
    {
        /// <summary>
        /// Gets or sets the array of nested output groups within this group.
        /// </summary>
        [DataMember] public OutputGroupInfo[] OutputGroups { get; set; }

        /// <summary>
        /// Gets or sets the array of individual output device identifiers that belong to this group.
        /// </summary>
        [DataMember] public System.Guid[] Outputs { get; set; }
    }
}
