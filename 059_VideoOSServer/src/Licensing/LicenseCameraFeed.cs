/*
 * Holds one camera feed's license registration: its hardware, device, recorder, feed count and
 * licensed value. The constructor rejects a null hardware or device with ArgumentNullException. It
 * copies the device's UniqueIdentifier once, so UniqueId does not follow later changes on the
 * device. FeedCount and LicensedValue stay writable after construction.
 */
using System;
using System.Linq;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Server.Licensing
{
    [System.Diagnostics.DebuggerDisplay("{Mac}; {OriginalDeviceId}; {Icp}; {RecorderId}; {LicensedValue}")]
    internal sealed class LicenseCameraFeed
    {
        public IHardwareInfo HardwareInfo { get; private set; }

        public IDeviceInfo DeviceInfo { get; private set; }

        /// <summary>
        /// Saved recorder id for this license registration
        /// </summary>
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// True, when registered as ICP.
        /// </summary>
        public bool Icp { get; private set; }

        public int FeedCount { get; set; }

        // LicensedValue, either temporary or permanent
        public long LicensedValue { get; set; }

        // UniqueId from DeviceInfo
        public string UniqueId { get; private set; }

        public LicenseCameraFeed(
            IHardwareInfo hardwareInfo,
            IDeviceInfo deviceInfo,
            Guid recorderId,
            bool icp,
            int feedCount,
            long licensedValue)
        {
            HardwareInfo = hardwareInfo ?? throw new ArgumentNullException(nameof(hardwareInfo));
            DeviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));

            RecorderId = recorderId;
            Icp = icp;
            UniqueId = deviceInfo.UniqueIdentifier;
            FeedCount = feedCount;
            LicensedValue = licensedValue;
        }
    }
}
