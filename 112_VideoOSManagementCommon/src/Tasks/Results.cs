/*
 * XML-serializable result payloads for a delete-recorder task and a replace-hardware task, each
 * converted to and from XML through XmlSerializationHelper. The replace-hardware result holds a
 * hardware entry and three device lists. Each device carries optional lists of deleted events,
 * streams, PTZ presets and patrolling profiles. GUID identifiers are kept in string properties
 * that the serializer writes, with a Guid-typed property marked XmlIgnore that converts on each
 * get and set. Every type has a public parameterless constructor, which XmlSerializer needs to
 * create instances while reading.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace VideoOS.Management.Common.Tasks
{
    /// <summary>
    /// Both result classes use the root element "Result", so the XML does not say which type it
    /// holds; the reader must call FromXml on the matching class.
    /// </summary>
    [XmlRoot("Result")]
    public class DeleteRecorderTaskResult
    {
        public DeleteRecorderTaskResult()
        {
        }

        // Using an "Id" suffix because the XmlSerializer auto-detects the suffix to be an "Id" datatype
        [XmlElement("RecorderId", DataType = "string")]
        public string InternalRecorderId { get; set; }

        [XmlElement(DataType = "string")]
        public string RecorderName { get; set; }

        /// <summary>
        /// Parsed on every get: a missing or non-GUID InternalRecorderId makes new Guid throw,
        /// ArgumentNullException for null or FormatException for malformed text.
        /// </summary>
        [XmlIgnore]
        public Guid RecorderId
        {
            get { return new Guid(InternalRecorderId); }
            set { InternalRecorderId = value.ToString(); }
        }

        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        public static DeleteRecorderTaskResult FromXml(string xml)
        {
            // Null or empty input yields a default instance with both strings null, so reading
            // RecorderId on it throws.
            if (xml == null || string.IsNullOrEmpty(xml))
                return new DeleteRecorderTaskResult();

            return XmlSerializationHelper.FromXml<DeleteRecorderTaskResult>(xml);
        }
    }

    [XmlRoot("Result")]
    public class ReplaceHardwareTaskResult
    {
        [XmlArray("AddedDevices")]
        [XmlArrayItem("Device")]
        public ReplaceHardwareTaskDeviceCollection AddedDevices { get; set; } = new ReplaceHardwareTaskDeviceCollection();

        /// <summary>
        /// Serialized as RemovedDevices, not DeletedDevices; the property name and the XML element
        /// name differ.
        /// </summary>
        [XmlArray("RemovedDevices")]
        [XmlArrayItem("Device")]
        public ReplaceHardwareTaskDeviceCollection DeletedDevices { get; set; } = new ReplaceHardwareTaskDeviceCollection();

        [XmlArray("MappedDevices")]
        [XmlArrayItem("Device")]
        public ReplaceHardwareTaskDeviceCollection MappedDevices { get; set; } = new ReplaceHardwareTaskDeviceCollection();

        public ReplaceHardwareTaskResult()
        {
        }

        /// <summary>
        /// Null unless set; XmlSerializer leaves out a null element, so a result may have no
        /// Hardware entry.
        /// </summary>
        [XmlElement("Hardware")]
        public ReplaceHardwareTaskDevice Hardware { get; set; }

        public string ToXml()
        {
            return XmlSerializationHelper.ToXml(this);
        }

        public static ReplaceHardwareTaskResult FromXml(string xml)
        {
            // Unlike DeleteRecorderTaskResult.FromXml there is no null or empty check, so such
            // input goes straight to the helper.
            return XmlSerializationHelper.FromXml<ReplaceHardwareTaskResult>(xml);
        }
    }

    /// <summary>
    /// A named subclass of Collection&lt;T&gt; with a public parameterless constructor gives
    /// XmlSerializer a concrete type it can create for the array properties.
    /// </summary>
    public class ReplaceHardwareTaskDeviceCollection : Collection<ReplaceHardwareTaskDevice>
    {
        public ReplaceHardwareTaskDeviceCollection()
        {
        }
    }

    [XmlRoot("Device")]
    public class ReplaceHardwareTaskDevice
    {
        public ReplaceHardwareTaskDevice()
        {
        }

        /// <summary>
        /// Arguments come as id, type, name; swapping the two strings still compiles because both
        /// are string.
        /// </summary>
        public ReplaceHardwareTaskDevice(Guid id, string deviceType, string name)
        {
            Id = id;
            Name = name;
            DeviceType = deviceType;
        }

        // Using an "Id" suffix because the XmlSerializer auto-detects the suffix to be an "Id" datatype
        [XmlAttribute("Id", DataType = "string")]
        public string InternalId { get; set; }

        [XmlIgnore]
        public Guid Id
        {
            // Same conversion as RecorderId: the attribute is parsed on each read, so a device
            // read from XML without an Id throws here.
            get { return new Guid(InternalId); }
            set { InternalId = value.ToString(); }
        }

        [XmlAttribute(DataType = "string")]
        public string Name { get; set; }

        [XmlAttribute(DataType = "string")]
        public string DeviceType { get; set; }

        // This flag indicates if anything beyond the primary settings has changed.  Ideally it would have indicated
        // if the primary settings had changed as well, but that involves digging into the driver data to see.
        // Since the cases that this is designed for are speed limits, it's not really worth doing the extra work.
        [XmlAttribute(DataType = "boolean")]
        public bool SettingsChanged { get; set; }

        /// <summary>
        /// The four deletion lists start null, unlike the lists of ReplaceHardwareTaskResult, and a
        /// null list is written as no element.
        /// </summary>
        [XmlArray("DeletedEvents")]
        [XmlArrayItem("Event")]
        public ReplaceHardwareTaskEventCollection DeletedEvents { get; set; }

        [XmlArray("DeletedStreams")]
        [XmlArrayItem("Stream")]
        public ReplaceHardwareTaskStreamCollection DeletedStreams { get; set; }

        /// <summary>
        /// Each preset is written as a PtzPresets element inside DeletedPtzPresets.
        /// </summary>
        [XmlArray("DeletedPtzPresets")]
        [XmlArrayItem("PtzPresets")]
        public ReplaceHardwareTaskPtzPresetCollection DeletedPtzPresets { get; set; }

        [XmlArray("DeletedPatrollingProfiles")]
        [XmlArrayItem("PatrollingProfile")]
        public ReplaceHardwareTaskPatrollingProfileCollection DeletedPatrollingProfiles { get; set; }
    }

    public class ReplaceHardwareTaskEventCollection : Collection<ReplaceHardwareTaskEvent>
    {
        public ReplaceHardwareTaskEventCollection()
        {
        }
    }

    public class ReplaceHardwareTaskEvent
    {
        public ReplaceHardwareTaskEvent()
        {
        }

        public ReplaceHardwareTaskEvent(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        // Using an "Id" suffix because the XmlSerializer auto-detects the suffix to be an "Id" datatype
        [XmlAttribute("Id", DataType = "string")]
        public string InternalId { get; set; }

        [XmlIgnore]
        public Guid Id
        {
            get { return new Guid(InternalId); }
            set { InternalId = value.ToString(); }
        }

        [XmlAttribute(DataType = "string")]
        public string Name { get; set; }
    }

    public class ReplaceHardwareTaskStreamCollection : Collection<ReplaceHardwareTaskStream>
    {
        public ReplaceHardwareTaskStreamCollection()
        {
        }
    }

    public class ReplaceHardwareTaskStream
    {
        public ReplaceHardwareTaskStream()
        {
        }

        public ReplaceHardwareTaskStream(Guid referenceId, string name)
        {
            ReferenceId = referenceId;
            Name = name;
        }

        /// <summary>
        /// Same string-backed GUID pattern, keyed as ReferenceId; the Guid getter throws when the
        /// attribute was absent.
        /// </summary>
        [XmlAttribute("ReferenceId", DataType = "string")]
        public string InternalReferenceId { get; set; }

        [XmlIgnore]
        public Guid ReferenceId
        {
            get { return new Guid(InternalReferenceId); }
            set { InternalReferenceId = value.ToString(); }
        }

        [XmlAttribute(DataType = "string")]
        public string Name { get; set; }
    }

    public class ReplaceHardwareTaskPatrollingProfileCollection : Collection<ReplaceHardwareTaskPatrollingProfile>
    {
        public ReplaceHardwareTaskPatrollingProfileCollection()
        {
        }
    }

    public class ReplaceHardwareTaskPatrollingProfile
    {
        public ReplaceHardwareTaskPatrollingProfile()
        {
        }

        /// <summary>
        /// Profiles are identified by name only; there is no ID attribute.
        /// </summary>
        public ReplaceHardwareTaskPatrollingProfile(string name)
        {
            Name = name;
        }

        [XmlAttribute(DataType = "string")]
        public string Name { get; set; }
    }

    public class ReplaceHardwareTaskPtzPresetCollection : Collection<ReplaceHardwareTaskPtzPreset>
    {
        public ReplaceHardwareTaskPtzPresetCollection()
        {
        }
    }

    public class ReplaceHardwareTaskPtzPreset
    {
        public ReplaceHardwareTaskPtzPreset()
        {
        }

        public ReplaceHardwareTaskPtzPreset(Guid id, string name)
        {
            Id = id;
            Name = name;
        }

        // Using an "Id" suffix because the XmlSerializer auto-detects the suffix to be an "Id" datatype
        [XmlAttribute("Id", DataType = "string")]
        public string InternalId { get; set; }

        [XmlIgnore]
        public Guid Id
        {
            get { return new Guid(InternalId); }
            set { InternalId = value.ToString(); }
        }

        [XmlAttribute(DataType = "string")]
        public string Name { get; set; }
    }
}
