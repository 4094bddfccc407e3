/*
 * Adds the input's security rights, held in a separate InputSecurityInfo object, to the shared
 * DeviceInfo fields.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents an input.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class InputInfo : DeviceInfo
    {
        [DataMember] public InputSecurityInfo InputSecurity { get; set; }
    }
}
