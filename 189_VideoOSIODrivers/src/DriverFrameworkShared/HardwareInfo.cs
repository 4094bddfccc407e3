using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers.DriverFrameworkShared
{
    /// <summary>
    /// The hardware as the plug-in driver describes it: its settings, devices, setting fields and
    /// events.
    /// </summary>
    [DataContract]
    public class HardwareInfo
    {
        [DataMember] public Dictionary<string, string> HardwareSettings { get; set; }
        [DataMember] public ICollection<DriverDeviceInfo> AllDevices { get; set; } = new List<DriverDeviceInfo>();
        [DataMember] public ICollection<SetupField> AllFields { get; set; } = new List<SetupField>();
        [DataMember] public ICollection<EventDataType> AllEvents { get; set; } = new List<EventDataType>();
        [DataMember] public int MaxParallelDevices { get; set; }
    }

    /// <summary>
    /// A device of the hardware. Device types: 1 camera, 2 microphone, 3 input, 4 output,
    /// 5 speaker, 6 metadata.
    /// </summary>
    [DataContract]
    public class DriverDeviceInfo
    {
        [DataMember] public int DeviceType { get; set; }
        [DataMember] public int DeviceIndex { get; set; }
        [DataMember] public Guid DeviceId { get; set; }
        [DataMember] public string DeviceName { get; set; }
        [DataMember] public ICollection<StreamDefinition> Streams { get; set; } = new List<StreamDefinition>();
        [DataMember] public Dictionary<string, string> Settings { get; set; } = new Dictionary<string, string>();
        [DataMember] public ICollection<EventDataType> DeviceEvents { get; set; }
        [DataMember] public bool RemotePlaybackSupport { get; set; }
        [DataMember] public PtzSupport PtzSupport { get; set; }
        [DataMember] public OutputSupport OutputSupport { get; set; }
    }

    /// <summary>
    /// A stream of a device, with the metadata it can carry.
    /// </summary>
    [DataContract]
    public class StreamDefinition
    {
        [DataMember] public string ReferenceId { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public string StreamType { get; set; }
        [DataMember] public bool RemotePlaybackSupport { get; set; }
        [DataMember] public Dictionary<string, string> Settings { get; set; }
        [DataMember] public ICollection<MetadataSupport> MetadataSupport { get; set; }
    }

    /// <summary>
    /// A kind of metadata a stream carries.
    /// </summary>
    [DataContract]
    public class MetadataSupport
    {
        [DataMember] public Guid MetadataType { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public Guid DisplayNameId { get; set; }
        [DataMember] public TimeSpan ValidTime { get; set; }
        [DataMember] public Dictionary<string, string> Settings { get; set; }
    }

    /// <summary>
    /// An event of the hardware or a device.
    /// </summary>
    [DataContract]
    public class EventDataType
    {
        [DataMember] public Guid ReferenceId { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public Guid NameReferenceId { get; set; }
    }

    /// <summary>
    /// A setting field of the hardware or a device, by type ("String", "Enum", "Bool", "Int" or
    /// "Double") with its range.
    /// </summary>
    [DataContract]
    public class SetupField
    {
        [DataMember] public string Key { get; set; }
        [DataMember] public string ReferenceId { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public string DisplayNameReferenceId { get; set; }
        [DataMember] public string FieldType { get; set; }
        [DataMember] public string DefaultValue { get; set; }
        [DataMember] public bool ReadOnly { get; set; }
        [DataMember] public bool Visible { get; set; }
        [DataMember] public int MinIntValue { get; set; }
        [DataMember] public int MaxIntValue { get; set; }
        [DataMember] public int IntResolution { get; set; }
        [DataMember] public double MinDoubleValue { get; set; }
        [DataMember] public double MaxDoubleValue { get; set; }
        [DataMember] public double DoubleResolution { get; set; }
        [DataMember] public ICollection<EnumOption> EnumOptions { get; set; }
    }

    /// <summary>
    /// A value of an enumeration setting field.
    /// </summary>
    [DataContract]
    public class EnumOption
    {
        [DataMember] public string Key { get; set; }
        [DataMember] public Guid ReferenceId { get; set; }
        [DataMember] public string DisplayName { get; set; }
        [DataMember] public Guid DisplayNameReferenceId { get; set; }
    }

    /// <summary>
    /// What a camera's PTZ supports.
    /// </summary>
    [DataContract]
    public class PtzSupport
    {
        [DataMember] public bool CenterSupport { get; set; }
        [DataMember] public bool RectangleSupport { get; set; }
        [DataMember] public bool HomeSupport { get; set; }
        [DataMember] public bool DiagonalSupport { get; set; }
        [DataMember] public PtzMoveSupport PanSupport { get; set; }
        [DataMember] public PtzMoveSupport TiltSupport { get; set; }
        [DataMember] public PtzMoveSupport ZoomSupport { get; set; }
        [DataMember] public PresetSupport PresetSupport { get; set; }
    }

    /// <summary>
    /// The moves a PTZ axis supports.
    /// </summary>
    [DataContract]
    public class PtzMoveSupport
    {
        [DataMember] public bool AbsoluteSupport { get; set; }
        [DataMember] public bool RelativeSupport { get; set; }
        [DataMember] public bool StartSupport { get; set; }
        [DataMember] public bool StopSupport { get; set; }
        [DataMember] public bool AutomaticSupport { get; set; }
        [DataMember] public bool SpeedSupport { get; set; }
    }

    /// <summary>
    /// The presets a PTZ camera supports.
    /// </summary>
    [DataContract]
    public class PresetSupport
    {
        [DataMember] public bool LoadFromDeviceSupport { get; set; }
        [DataMember] public bool SetPresetSupport { get; set; }
        [DataMember] public bool SpeedSupport { get; set; }
        [DataMember] public bool QueryAbsolutePositionSupport { get; set; }
        [DataMember] public bool AbsoluteSpeedSupport { get; set; }
    }

    /// <summary>
    /// What an output supports.
    /// </summary>
    [DataContract]
    public class OutputSupport
    {
        [DataMember] public bool SetStateSupported { get; set; }
        [DataMember] public bool TriggerSupported { get; set; }
    }
}
