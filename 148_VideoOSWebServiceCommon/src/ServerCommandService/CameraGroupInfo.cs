using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a group of cameras with hierarchical organization capabilities.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class CameraGroupInfo : GroupInfo
    {
        /// <summary>
        /// Gets or sets the array of nested camera groups within this group.
        /// </summary>
        [DataMember] public CameraGroupInfo[] CameraGroups { get; set; }

        /// <summary>
        /// Gets or sets the array of individual camera identifiers that belong to this group.
        /// </summary>
        [DataMember] public System.Guid[] Cameras { get; set; }
    }
}
