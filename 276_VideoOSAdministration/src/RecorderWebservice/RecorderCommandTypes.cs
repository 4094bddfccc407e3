/*
 * Plain classes that XmlSerializer turns into and out of the command service's XML, all in one
 * namespace that must match the service client's constant. Each public settable property becomes a
 * child element named exactly like the property, so renaming one, even only its case, changes what
 * is sent and read.
 */
namespace VideoOS.RecorderWebservice.Shared
{
    using System;
    using System.Xml.Serialization;

    // The data types of the recording server's command service, in the element names that the
    // server (221) reads and writes.

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PTZArgs
    {
        /// <summary>
        /// XmlElement on an array writes each pair as a repeated sibling element with this name,
        /// with no wrapping element, and reads it back the same way.
        /// </summary>
        [XmlElement("movement")]
        public PTZPairDouble[] movement { get; set; }

        [XmlElement("speed")]
        public PTZPairDouble[] speed { get; set; }

        [XmlElement("automatic")]
        public PTZPairBoolean[] automatic { get; set; }

        /// <summary>
        /// Without an attribute, the element takes the property's own name, Normalized.
        /// </summary>
        public bool Normalized { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PTZPairDouble
    {
        public string name { get; set; }
        public double value { get; set; }
    }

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
        /// The image bytes travel as base64 text inside the element and are decoded back into the
        /// array on read.
        /// </summary>
        [XmlElement(DataType = "base64Binary")]
        public byte[] Data { get; set; }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class TimeDuration
    {
        /// <summary>
        /// Microseconds held as a count, so one and a half seconds is 1,500,000.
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
    public class UserInfo
    {
        public string Sid { get; set; }
        public string DisplayName { get; set; }
    }

    /// <summary>
    /// The PTZ session of a device as the recording server reports it; User is null when nobody
    /// holds the session.
    /// </summary>
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PtzSessionInfo
    {
        /// <summary>
        /// Value-type members whose elements are absent in a response keep their defaults after
        /// deserialization: an empty Guid, zero, or false.
        /// </summary>
        public Guid DeviceId { get; set; }
        public Guid PatrollingProfileId { get; set; }
        public Guid ManualPatrollingProfileId { get; set; }
        public UserInfo User { get; set; }
        public int Priority { get; set; }
        public bool Reserved { get; set; }
        public bool IsAnonymous { get; set; }
        public bool IsPatrolling { get; set; }
        public bool IsPaused { get; set; }
        public int TimeoutSec { get; set; }
        public int TimeoutLeftSec { get; set; }
        public bool IsLicensed { get; set; }
    }
}
