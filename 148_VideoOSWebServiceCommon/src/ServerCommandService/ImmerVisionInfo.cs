/*
 * Carries an ImmerVision lens profile as three strings plus a field-of-view value.
 * PanoramicLensInfo holds one of these in its ImmerVision property.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents an ImmerVision Panomorph lens panoramic lenses information.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class ImmerVisionInfo
    {
        [DataMember] public string LensProfileRpl { get; set; }
        [DataMember] public string LensProfileName { get; set; }
        [DataMember] public string LensProfileData { get; set; }
        /// <summary>
        /// This double is 0 when it is not set.
        /// </summary>
        [DataMember] public double LensProfileFieldOfView { get; set; }
    }
}
