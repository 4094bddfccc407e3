using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers.DriverFrameworkShared
{
    /// <summary>
    /// A setting of the hardware, sent to the driver framework process by key and value.
    /// </summary>
    [DataContract]
    public class HardwareSetting
    {
        public HardwareSetting()
        {
        }

        public HardwareSetting(string key, string value)
        {
            Key = key;
            Value = value;
        }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// A setting of one device of the hardware.
    /// </summary>
    [DataContract]
    public class DeviceSetting
    {
        [DataMember]
        public string DeviceId { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// A setting of one stream of a device.
    /// </summary>
    [DataContract]
    public class StreamSetting
    {
        [DataMember]
        public string DeviceId { get; set; }

        [DataMember]
        public Guid StreamId { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// A setting of one metadata type of a device's stream.
    /// </summary>
    [DataContract]
    public class MetadataSetting
    {
        [DataMember]
        public string DeviceId { get; set; }

        [DataMember]
        public Guid StreamId { get; set; }

        [DataMember]
        public Guid MetadataType { get; set; }

        [DataMember]
        public string Key { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
