/*
 * Declares the data contracts that the recording server's status replies deserialize into. They
 * include the ArrayOfGuid id list, device and configuration status kinds, attach and connection
 * state enums, a width and height pair, and per-device statistics with used space and per-stream
 * arrays. Every contract uses the same XML namespace. Several derive from
 * MediaStreamDeviceStatusBase, IODeviceStatusBase, StatusBase or MediaStreamStatisticsBase, so
 * each Name value must match the element or type name the server writes.
 */
namespace VideoOS.EventServer.Communication.Corporate
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    // The data contracts of the recording server's status service that Status, StatusBase,
    // MediaStreamStatisticsBase and RecorderStatusService2CentralProxy name: the element names and
    // fields that the recording server writes in its replies.

    [CollectionDataContract(Name="ArrayOfGuid", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2", ItemName="guid")]
    public class ArrayOfGuid : List<Guid>
    {
    }

    /// <summary>
    /// Motion is the only member this type adds. Because it is IsRequired, a reply that lacks a
    /// Motion element fails to deserialize.
    /// </summary>
    [DataContract(Name="CameraDeviceStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class CameraDeviceStatus : MediaStreamDeviceStatusBase
    {
        [DataMember(IsRequired=true)]
        public bool Motion { get; set; }
    }

    /// <summary>
    /// This type adds no members: only its contract name tells a microphone status apart from the
    /// other media stream statuses.
    /// </summary>
    [DataContract(Name="MicrophoneDeviceStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class MicrophoneDeviceStatus : MediaStreamDeviceStatusBase
    {
    }

    [DataContract(Name="SpeakerDeviceStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class SpeakerDeviceStatus : MediaStreamDeviceStatusBase
    {
    }

    [DataContract(Name="MetadataDeviceStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class MetadataDeviceStatus : MediaStreamDeviceStatusBase
    {
    }

    /// <summary>
    /// This type adds nothing to IODeviceStatusBase, so only its contract name separates an input
    /// from an output.
    /// </summary>
    [DataContract(Name="InputDeviceStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class InputDeviceStatus : IODeviceStatusBase
    {
    }

    [DataContract(Name="OutputDeviceStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class OutputDeviceStatus : IODeviceStatusBase
    {
    }

    /// <summary>
    /// A configuration change carries nothing beyond the StatusBase members.
    /// </summary>
    [DataContract(Name="ConfigurationChangedStatus", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class ConfigurationChangedStatus : StatusBase
    {
    }

    /// <summary>
    /// Enum values travel by member name, so renaming a member changes what is read and written.
    /// </summary>
    [DataContract(Name="AttachState", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public enum AttachState
    {
        [EnumMember] NotConnected,
        [EnumMember] AttachedPending,
        [EnumMember] Attached,
    }

    [DataContract(Name="ServerConnectionState", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public enum ServerConnectionState
    {
        [EnumMember] Disconnected,
        [EnumMember] Connected,
        [EnumMember] Reconnecting,
    }

    /// <summary>
    /// Members without an Order are written before ordered ones, so AttachState always comes before
    /// ConnectionState, and both must be present.
    /// </summary>
    [DataContract(Name="AttachAndConnectionState", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class AttachAndConnectionState
    {
        [DataMember(IsRequired=true)]
        public AttachState AttachState { get; set; }

        [DataMember(IsRequired=true, Order=1)]
        public ServerConnectionState ConnectionState { get; set; }
    }

    /// <summary>
    /// Width, which has no Order, always precedes Height, which has Order 1. Both are required.
    /// </summary>
    [DataContract(Name="Size", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class Size
    {
        [DataMember(IsRequired=true)]
        public int Width { get; set; }

        [DataMember(IsRequired=true, Order=1)]
        public int Height { get; set; }
    }

    /// <summary>
    /// Audio stream statistics add nothing to MediaStreamStatisticsBase.
    /// </summary>
    [DataContract(Name="AudioStreamStatistics", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class AudioStreamStatistics : MediaStreamStatisticsBase
    {
    }

    [DataContract(Name="MetadataStreamStatistics", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class MetadataStreamStatistics : MediaStreamStatisticsBase
    {
    }

    /// <summary>
    /// DeviceId and UsedSpaceInBytes are required. The stream array is left out when written as
    /// null, and an absent array element reads back as a null property, not an empty array.
    /// </summary>
    [DataContract(Name="VideoDeviceStatistics", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class VideoDeviceStatistics
    {
        [DataMember(IsRequired=true)]
        public Guid DeviceId { get; set; }

        [DataMember(IsRequired=true, Order=1)]
        public ulong UsedSpaceInBytes { get; set; }

        [DataMember(EmitDefaultValue=false, Order=2)]
        public VideoStreamStatistics[] VideoStreamStatisticsArray { get; set; }
    }

    /// <summary>
    /// This type has the same shape as VideoDeviceStatistics, with an array of audio streams.
    /// </summary>
    [DataContract(Name="AudioDeviceStatistics", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class AudioDeviceStatistics
    {
        [DataMember(IsRequired=true)]
        public Guid DeviceId { get; set; }

        [DataMember(IsRequired=true, Order=1)]
        public ulong UsedSpaceInBytes { get; set; }

        [DataMember(EmitDefaultValue=false, Order=2)]
        public AudioStreamStatistics[] AudioStreamStatisticsArray { get; set; }
    }

    /// <summary>
    /// This type has the same shape again, with an array of metadata streams.
    /// </summary>
    [DataContract(Name="MetadataDeviceStatistics", Namespace="http://videoos.net/2/MeltaLioCSRecorderStatus2")]
    public class MetadataDeviceStatistics
    {
        [DataMember(IsRequired=true)]
        public Guid DeviceId { get; set; }

        [DataMember(IsRequired=true, Order=1)]
        public ulong UsedSpaceInBytes { get; set; }

        [DataMember(EmitDefaultValue=false, Order=2)]
        public MetadataStreamStatistics[] MetadataStreamStatisticsArray { get; set; }
    }
}
