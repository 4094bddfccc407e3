using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents an audio message that can be played on speakers.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class AudioMessageInfo
    {
        [DataMember] public System.Guid Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string Description { get; set; }
    }
}
