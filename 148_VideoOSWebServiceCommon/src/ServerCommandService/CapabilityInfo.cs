/*
 * Describes one named device capability by Guid and name, with flags for the modes it supports.
 * PtzInfo lists these in its Capabilities array.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a device capability.
    /// </summary>
    [DebuggerDisplay("CapabilityInfo: {Name}")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class CapabilityInfo
    {
        [DataMember] public System.Guid CapabilityId { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public bool Absolute { get; set; }
        [DataMember] public bool Relative { get; set; }
        [DataMember] public bool Start { get; set; }
        [DataMember] public bool Stop { get; set; }
        [DataMember] public bool Speed { get; set; }
        [DataMember] public bool Automatic { get; set; }
        /// <summary>
        /// Leaves every member at its default: an empty Guid, a null Name and every flag false.
        /// </summary>
        public CapabilityInfo()
        {
        }

        /// <summary>
        /// Sets only Name, so CapabilityId and the flags keep their defaults until they are
        /// assigned.
        /// </summary>
        public CapabilityInfo(string name)
        {
            Name = name;
        }
    }
}
