/*
 * Adds the output's security rights, held in a separate OutputSecurityInfo object that can be
 * null, to the shared DeviceInfo fields.
 */
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents an output.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class OutputInfo : DeviceInfo
    {
        [DataMember] public OutputSecurityInfo OutputSecurity { get; set; }
    }
}
