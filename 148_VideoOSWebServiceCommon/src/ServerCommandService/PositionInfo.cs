/*
 * Holds a pan, tilt and zoom triple. It is used for a preset's Position and for the IPIX home
 * position, and the type sets no range or unit.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a point position.
    /// </summary>
    [DebuggerDisplay("PositionInfo: Pan={Pan}, Tilt={Tilt}, Zoom={Zoom}")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class PositionInfo
    {
        [DataMember] public double Pan { get; set; }
        [DataMember] public double Tilt { get; set; }
        [DataMember] public double Zoom { get; set; }
    }
}
