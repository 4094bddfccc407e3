using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a group of metadata devices with hierarchical organization capabilities.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class MetadataDeviceGroupInfo : GroupInfo
    {
        /// <summary>
        /// Gets or sets the array of nested metadata device groups within this group.
        /// </summary>
        [DataMember] public MetadataDeviceGroupInfo[] MetadataDeviceGroups { get; set; }

        /// <summary>
        /// Gets or sets the array of individual metadata device identifiers that belong to this group.
        /// </summary>
        [DataMember] public System.Guid[] MetadataDevices { get; set; }
    }
}
