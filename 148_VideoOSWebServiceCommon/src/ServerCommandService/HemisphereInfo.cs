/*
 * Holds the center and the X and Y radii of an IPIX image hemisphere as four doubles. IpixInfo
 * carries one of these in its Hemisphere property.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents the hemisphere of an IPIX image.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class HemisphereInfo
    {
        [DataMember] public double RadiusX { get; set; }
        [DataMember] public double RadiusY { get; set; }
        [DataMember] public double CenterX { get; set; }
        [DataMember] public double CenterY { get; set; }
    }
}
