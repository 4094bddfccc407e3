/*
 * Two plain property holders: one carries a device's privacy mask XML, its enabled flag and owning
 * hardware and recording server IDs; the other a device's identity and type.
 */
using System;

namespace VideoOS.Management.Server
{
    class DevicePrivacyMaskDataContract
    {
        public string Id { get; set; }
        public DateTime LastModified { get; set; }
        public string PrivacyMaskXml { get; set; }
        public bool Enabled { get; set; }
        public string HardwareId { get; set; }
        public string RecordingServerId { get; set; }
    }
    class DeviceBasicInfoContract
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Management.Common.DeviceType DeviceType { get; set; }
        public string HardwareId { get; set; }
    }
}
