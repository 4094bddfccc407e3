using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Base of the device and event type groups of the configuration: the group's identity and
    /// text. The derived groups add their members and sub-groups.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class GroupInfo
    {
        [DataMember] public System.Guid GroupId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Description { get; set; }
    }
}
