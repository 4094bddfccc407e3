/*
 * Describes a camera's panoramic lens: an enabled flag, the lens type and mount as free strings,
 * and ImmerVision profile data. CameraInfo holds this as PanoramicLensSettings.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents panoramic camera settings and lens profile information.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class PanoramicLensInfo
    {
        [DataMember] public bool PanoramicLensEnabled { get; set; }
        [DataMember] public string PanoramicLensType { get; set; }
        [DataMember] public string CameraMount { get; set; }
        [DataMember] public ImmerVisionInfo ImmerVision { get; set; }
    }
}
