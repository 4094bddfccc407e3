/*
 * Groups a camera's IPIX settings: an enabled flag, the image hemisphere, a home pan/tilt/zoom
 * position and a ceiling-mount flag. CameraInfo holds this as IpixSettings.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents camera IPIX settings and capabilities.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class IpixInfo
    {
        [DataMember] public bool IpixEnabled { get; set; }
        [DataMember] public HemisphereInfo Hemisphere { get; set; }
        /// <summary>
        /// The serialized member name follows this exact spelling, so renaming the property changes
        /// the wire format.
        /// </summary>
        [DataMember] public PositionInfo Homeposition { get; set; }
        [DataMember] public bool CeilingMounted { get; set; }
    }
}
