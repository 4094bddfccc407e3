using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents one stream of a camera; Default marks the stream used when none is chosen.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class StreamInfo
    {
        [DataMember] public System.Guid StreamId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public bool Default { get; set; }
    }
}
