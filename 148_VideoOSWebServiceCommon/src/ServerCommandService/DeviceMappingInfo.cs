/*
 * Pairs two device identifiers as a serialized data contract. The type itself sets no rule on
 * their order and does not require the two to differ.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a mapping between two devices.
    /// </summary>
    [DebuggerDisplay("DeviceMappingInfo: {DeviceA}, {DeviceB}")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class DeviceMappingInfo
    {
        [DataMember] public System.Guid DeviceA { get; set; }
        [DataMember] public System.Guid DeviceB { get; set; }
    }
}
