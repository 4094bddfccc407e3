/*
 * Holds three PTZ rights: manual movement, preset use and reserving control. CameraSecurityInfo
 * carries this as PtzSecurity, and each flag is false unless set.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents PTZ controlling security rights.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class PtzSecurityInfo
    {
        [DataMember] public bool ManualControl { get; set; }
        [DataMember] public bool PresetControl { get; set; }
        [DataMember] public bool ReserveControl { get; set; }
    }
}
