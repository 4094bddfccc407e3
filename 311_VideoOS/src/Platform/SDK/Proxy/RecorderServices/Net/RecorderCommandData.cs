/*
 * Plain data classes with no behavior, which XmlSerializer turns into, and reads back from, the
 * recorder command service's XML messages. Each public get/set property becomes a child element
 * named after the property, so property names and their casing are part of the wire format, except
 * where an XmlElement attribute renames an element. Nested classes such as TimeDuration, Size and
 * UserInfo serialize as child elements, and enums serialize as their member names. Value-type
 * members missing from a received message keep their default, so false or 0 cannot be told apart
 * from an absent element.
 */
using System;
using System.Xml.Serialization;
using VideoOS.Platform.SDK.Proxy.RecorderServices;

namespace VideoOS.Platform.SDK.Proxy.RecorderServices.Net
{
    // The data types of the recorder command service (namespace http://videoos.net/2/MeltaLioCSRecorderCommand)
    // that its contract (RecorderCommandServiceSoap) and the SDK's configuration classes exchange.

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PTZArgs
    {
        /// <summary>
        /// XmlElement on an array drops the wrapping element, so each pair is written as its own
        /// movement element directly inside PTZArgs. Two pairs give two sibling movement elements,
        /// and an empty or null array gives none.
        /// </summary>
        [XmlElement("movement")]
        public PTZPairDouble[] movement { get; set; }

        /// <summary>
        /// The speed and automatic arrays are flattened in the same way, and the lowercase names in
        /// these attributes are the element names on the wire.
        /// </summary>
        [XmlElement("speed")]
        public PTZPairDouble[] speed { get; set; }

        [XmlElement("automatic")]
        public PTZPairBoolean[] automatic { get; set; }

        /// <summary>
        /// Has no attribute, so it keeps its property name as the element name; as a bool it is
        /// always written.
        /// </summary>
        public bool Normalized { get; set; }
    }

    /// <summary>
    /// The lowercase properties name and value are the element names on the wire, so renaming them
    /// changes the message.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PTZPairDouble
    {
        public string name { get; set; }
        public double value { get; set; }
    }

    /// <summary>
    /// Boolean counterpart of PTZPairDouble, used by the automatic array.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PTZPairBoolean
    {
        public string name { get; set; }
        public bool value { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class JPEGData
    {
        public DateTime Time { get; set; }

        /// <summary>
        /// base64Binary makes the bytes travel as base64 text, where every three bytes become four
        /// characters.
        /// </summary>
        [XmlElement(DataType = "base64Binary")]
        public byte[] Data { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class TimeDuration
    {
        /// <summary>
        /// Durations travel as a single long rather than a TimeSpan, so any TimeSpan has to be
        /// converted to and from this count.
        /// </summary>
        public long MicroSeconds { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class SequenceEntry
    {
        public DateTime TimeBegin { get; set; }
        public DateTime TimeTrigged { get; set; }
        public DateTime TimeEnd { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class SequenceType
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class TimeLineInformationData
    {
        public Guid DeviceId { get; set; }
        public Guid Type { get; set; }
        public DateTime BeginTime { get; set; }
        /// <summary>
        /// Reuses TimeDuration, so the interval arrives as a nested element holding MicroSeconds.
        /// </summary>
        public TimeDuration Interval { get; set; }
        public int Count { get; set; }
        public string Data { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class Size
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class ImageMask
    {
        /// <summary>
        /// Uses the Size class from this file, so Width and Height are nested inside a Size element
        /// next to the Mask string.
        /// </summary>
        public Size Size { get; set; }
        public string Mask { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class SmartSearchResult
    {
        public DateTime ImageTime { get; set; }
        public ImageMask MotionMask { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class SmartSearchStatus
    {
        public DateTime CurrentSearchTime { get; set; }
        public SmartSearchStatusType Status { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class ManualRecordingInfo
    {
        public Guid DeviceId { get; set; }
        public bool IsManualRecording { get; set; }
    }

    /// <summary>
    /// Written as member names, so renaming a member changes the wire text. The numeric values run
    /// Success 0, InvalidDevice 1, InsufficientRights 2.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public enum ManualRecordingResultCode
    {
        Success,
        InvalidDevice,
        InsufficientRights,
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class ManualRecordingResult
    {
        public Guid DeviceId { get; set; }
        /// <summary>
        /// A value type, so it is always written, and a message that omits it reads as Success, the
        /// enum's zero member.
        /// </summary>
        public ManualRecordingResultCode ResultCode { get; set; }
        public string Message { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class ClientCapabilities
    {
        public bool PrivacyMask { get; set; }
        public int PrivacyMaskVersion { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class MulticastInfo
    {
        public Guid DeviceId { get; set; }
        public string IPAddress { get; set; }
        public int ServerPort { get; set; }
        public int ClientPort { get; set; }
        public TimeDuration KeepAliveInterval { get; set; }
        public bool Encrypted { get; set; }
        public Guid MulticastSessionId { get; set; }
        /// <summary>
        /// An unsigned 32-bit value, which XmlSerializer writes as xs:unsignedInt.
        /// </summary>
        public uint SSRC { get; set; }
        public string PrivacyMask { get; set; }
        public int PrivacyMaskVersion { get; set; }
        /// <summary>
        /// A plain bool, so a message without this element reads as false.
        /// </summary>
        public bool Success { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class UserInfo
    {
        public string Sid { get; set; }
        public string DisplayName { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PtzSessionInfo
    {
        public Guid DeviceId { get; set; }
        public Guid PatrollingProfileId { get; set; }
        public Guid ManualPatrollingProfileId { get; set; }
        /// <summary>
        /// Nests UserInfo as a child element, carrying Sid and DisplayName.
        /// </summary>
        public UserInfo User { get; set; }
        public int Priority { get; set; }
        public bool Reserved { get; set; }
        public bool IsPatrolling { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsPaused { get; set; }
        public int TimeoutSec { get; set; }
        public int TimeoutLeftSec { get; set; }
        public bool IsLicensed { get; set; }
    }
}
