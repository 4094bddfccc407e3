using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers.DriverFrameworkShared
{
    /// <summary>
    /// Outcome of a live frame request.
    /// </summary>
    public enum StreamLiveStatus
    {
        Frame,
        NoData,
        NoConnection
    }

    /// <summary>
    /// A live frame request's answer: the frame itself waits in the memory-mapped file it names.
    /// </summary>
    [DataContract]
    public class LiveStreamResult
    {
        [DataMember]
        public StreamLiveStatus Status { get; set; }

        [DataMember]
        public string MemoryMappedFileId { get; set; }

        [DataMember]
        public long DataLength { get; set; }
    }

    /// <summary>
    /// Where a playback cursor moves to from a time.
    /// </summary>
    public enum MoveCriteria
    {
        MotionLevel,
        PreMotion,
        PostMediaEvent,
        PostMotion
    }

    public enum NavigateCriteria
    {
        MoveFirst,
        MoveLast,
        MoveNext,
        MovePrevious,
        MoveNextSequence,
        MovePreviousSequence
    }

    public enum SequenceType
    {
        Sequence,
        TimeEvidence
    }

    /// <summary>
    /// A recorded sequence on the device.
    /// </summary>
    [DataContract]
    public class SequenceEntry
    {
        [DataMember]
        public DateTime StartTime { get; set; }

        [DataMember]
        public DateTime EndTime { get; set; }
    }

    /// <summary>
    /// A frame read from the device's recordings, header and data in one array.
    /// </summary>
    [DataContract]
    public class PlaybackFrame
    {
        [DataMember]
        public byte[] HeaderAndData { get; set; }

        [DataMember]
        public bool? AnyMotion { get; set; }
    }

    /// <summary>
    /// The frames of one playback read, with the times of the samples before and after them.
    /// </summary>
    [DataContract]
    public class PlaybackReadResponse
    {
        [DataMember]
        public ICollection<PlaybackFrame> Frames { get; set; } = new List<PlaybackFrame>();

        [DataMember]
        public DateTime Previous { get; set; }

        [DataMember]
        public DateTime Next { get; set; }

        [DataMember]
        public int SequenceNumber { get; set; }
    }

    /// <summary>
    /// An event of the hardware or of one of its devices.
    /// </summary>
    [DataContract]
    public class DriverEvent
    {
        [DataMember]
        public string SourceId { get; set; }

        [DataMember]
        public Guid EventId { get; set; }

        [DataMember]
        public Dictionary<string, string> Metadata { get; set; }
    }

    /// <summary>
    /// What the hardware tells of itself.
    /// </summary>
    [DataContract]
    public class ProductInformation
    {
        [DataMember] public Guid ProductId { get; set; }
        [DataMember] public string ProductName { get; set; }
        [DataMember] public string ProductVersion { get; set; }
        [DataMember] public string HardwareName { get; set; }
        [DataMember] public string FirmwareVersion { get; set; }
        [DataMember] public string SerialNumber { get; set; }
        [DataMember] public string MacAddress { get; set; }
    }

}
