using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a group of alert types with hierarchical organization capabilities.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class AlertTypeGroupInfo : GroupInfo
    {
        /// <summary>
        /// Gets or sets the array of nested alert type groups within this group.
        /// </summary>
        [DataMember] public AlertTypeGroupInfo[] AlertTypeGroups { get; set; }

        /// <summary>
        /// Gets or sets the array of individual alert type identifiers that belong to this group.
        /// </summary>
        [DataMember] public System.Guid[] AlertTypes { get; set; }
    }
}
