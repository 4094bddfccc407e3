using System;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// This class contains a basic device info.
    /// </summary>
    internal sealed class DeviceInfo : IDeviceInfo
    {
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// A per-device lock object that callers share.
        /// </summary>
        public object TableSync { get; } = new object();

        public DeviceInfo(Guid deviceId)
        {
            DeviceId = deviceId;
        }
    }
}
