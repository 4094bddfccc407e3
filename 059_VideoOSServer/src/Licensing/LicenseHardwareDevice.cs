using System;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Retrieved from License Client
    /// </summary>
    [DebuggerDisplay("{Mac}; {RecorderId}; {LicensedValue}")]
    internal sealed class LicenseHardwareDevice
    {
        /// <summary>
        /// True if the hardware is free licensed.
        /// </summary>
        public bool IsFreeLicense { get; private set; }
        /// <summary>
        /// MAC addresses identifying the hardware.
        /// </summary>
        public string Mac { get; private set; }
        /// <summary>
        /// Icp, RecorderId and the free-license flag are fixed at construction. Only LicensedValue
        /// stays publicly settable.
        /// </summary>
        public bool Icp { get; private set; }
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// Starts at zero and is assigned after construction.
        /// </summary>
        public long LicensedValue { get; set; }

        public LicenseHardwareDevice(string mac, bool icp, Guid recorderId, bool isFreeLicense)
        {
            Mac = mac;
            Icp = icp;
            RecorderId = recorderId;
            IsFreeLicense = isFreeLicense;
            LicensedValue = 0;
        }
    }
}
