using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a track of a device.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public class TrackInfo
    {
        /// <summary>
        /// Identifies the track; Edge marks it as stored on the device rather than on the recording
        /// server.
        /// </summary>
        [DataMember] public System.Guid TrackId { get; set; }
        [DataMember] public bool Edge { get; set; }
    }
}
