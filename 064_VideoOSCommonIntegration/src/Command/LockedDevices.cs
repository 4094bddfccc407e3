using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Identifies one device whose evidence lock blocks a removal; its values are fixed at
    /// construction.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class LockedDevices
    {
        /// <summary>
        /// The arguments are not checked, so any of the three strings may be null.
        /// </summary>
        public LockedDevices(string id, string name, string hardwareId)
        {
            DeviceId = id;
            DeviceName = name;
            HardwareId = hardwareId;
        }

        /// <summary>
        /// Gets device name
        /// </summary>
        [DataMember]
        public string DeviceName { get; private set; }

        /// <summary>
        /// Gets device id
        /// </summary>
        [DataMember]
        public string DeviceId { get; private set; }

        /// <summary>
        /// Gets device hardware Id
        /// </summary>
        [DataMember]
        public string HardwareId { get; private set; }
    }
}
