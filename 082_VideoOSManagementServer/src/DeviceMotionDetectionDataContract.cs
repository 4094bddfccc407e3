/*
 * Stored motion detection record for one device: settings as XML, plus the enabled flag,
 * last-modified stamp and owning hardware and recording server ids.
 */
using System;

namespace VideoOS.Management.Server
{
    internal class DeviceMotionDetectionDataContract
    {
        // <summary>
        // Id
        // </summary>
        internal string Id { get; set; }
        internal DateTime LastModified { get; set; }
        internal bool MotionDetectionEnabled { get; set; }
        internal string MotionDetectionXml { get; set; }
        internal string HardwareId { get; set; }
        internal string RecordingServerId { get; set; }
    }
}
