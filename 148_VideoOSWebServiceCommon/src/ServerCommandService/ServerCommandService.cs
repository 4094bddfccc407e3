#pragma warning disable 1591

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Permission flags for one speaker, one bool per operation. DataContractSerializer builds
    /// objects without running constructors and leaves any member missing from the payload at its
    /// default, so a flag the sender omits arrives as false and the operation reads as not
    /// permitted.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class SpeakerSecurityInfo
    {
        /// <summary>
        /// No DataMemberAttribute here sets Order or Name, so the property name is the element name
        /// and members go on the wire in alphabetical order, not declaration order. Renaming a
        /// property here, or anywhere in these types, changes the contract every peer must match.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse { get; set; }
        
        /// <summary>
        /// Speak exists only in the speaker flag set. MetadataDeviceSecurityInfo has no counterpart
        /// for it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Speak { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase { get; set; }
        
        /// <summary>
        /// The four bookmark flags are also absent from MetadataDeviceSecurityInfo, so code that
        /// handles both flag sets cannot treat them as one shape.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkView { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkAdd { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkEdit { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkDelete { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaView { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaCreate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaRemove { get; set; }
    }
    
    /// <summary>
    /// Describes one speaker device on top of the DeviceInfo members. The serializer writes the
    /// base type's data members first, then these in alphabetical order.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class SpeakerInfo : DeviceInfo
    {
        /// <summary>
        /// An absent Tracks element deserializes as null, not as an empty array, so readers need a
        /// null check before iterating.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks { get; set; }
        
        /// <summary>
        /// Null when the sender leaves it out, which is different from an instance whose flags are
        /// all false. Callers that test flags must handle both cases.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SpeakerSecurityInfo SpeakerSecurity { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageSupported { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback { get; set; }

        /// <summary>
        /// A plain int of seconds. It is zero when omitted, and nothing in this class rejects
        /// negative values.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds { get; set; }
    }

    /// <summary>
    /// Has the same flag layout as SpeakerSecurityInfo without Speak and the four bookmark flags,
    /// 13 flags against 18. The two are separate contracts, so adding a flag to one does not add it
    /// to the other.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class MetadataDeviceSecurityInfo {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaView { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaCreate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaRemove { get; set; }
    }

    /// <summary>
    /// One metadata type a metadata device carries, with an Id/Name pair and a separate
    /// DisplayId/DisplayName pair. Nothing in the class links or checks the two pairs against each
    /// other.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class MetadataTypeInfo {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DisplayId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName { get; set; }
        
        /// <summary>
        /// Zero when the sender omits it. The class applies no range check.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ValidTime { get; set; }
    }
    
    /// <summary>
    /// Mirrors SpeakerInfo for metadata devices and adds MetadataTypes. The security member uses
    /// the smaller MetadataDeviceSecurityInfo flag set.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class MetadataDeviceInfo : DeviceInfo
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataDeviceSecurityInfo MetadataDeviceSecurity { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageSupported { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback { get; set; }

        /// <summary>
        /// Null when absent, like Tracks. An empty array and a missing element reach the reader as
        /// different values.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataTypeInfo[] MetadataTypes { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds { get; set; }
    }
    
    /// <summary>
    /// DebuggerDisplay only shapes how an instance looks in the debugger, here as Name and
    /// HardwareId. It has no effect on what is serialized.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("HardwareInfo: {Name} ({HardwareId})")]
    public sealed class HardwareInfo
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid HardwareId { get; set; }
        
        /// <summary>
        /// Holds device Guids rather than device objects, so turning them into devices takes a
        /// separate lookup. It deserializes as null when absent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] DeviceIds { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid RecorderId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Uri { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Interconnected { get; set; }
        
        /// <summary>
        /// DataContractSerializer writes a DateTime together with its Kind: a UTC marker, a local
        /// offset, or nothing for Unspecified. Comparing LastModified values across peers therefore
        /// depends on each sender setting Kind consistently.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified { get; set; }
    }
    
    /// <summary>
    /// Names one disabled device by recorder, hardware and device Guid. DeviceType is free text
    /// rather than an enum, so any string the sender puts there passes through unchecked.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("DeviceDisabledInfo: {DeviceName} ({DeviceId})")]
    public sealed class DeviceDisabledInfo
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid RecorderId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid HardwareId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceName { get; set; }
    }

    /// <summary>
    /// Header data for a view group without its content. ViewGroup and ViewGroupInternal both reuse
    /// it unchanged, so editing it alters both contracts. The class is not sealed, unlike the
    /// device types above.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("ViewGroupInfo: {Name} ({Id})")]
    public class ViewGroupInfo
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewGroupType ViewGroupType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ReadOnly { get; set; }
        
        /// <summary>
        /// A default DateTime (DateTime.MinValue) when the sender omits it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModifiedTime { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastModifiedUser { get; set; }
    }

    /// <summary>
    /// Carries a view group's content as XML plus two version ints. The versions travel beside the
    /// XML, and this class does nothing to check them against it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ViewGroupData
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataVersion { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int XmlVersion { get; set; }

        /// <summary>
        /// Held as an XmlNode object. ViewGroupInternalData carries the same field under the same
        /// member name as a string instead.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Xml.XmlNode ViewGroupDataXml { get; set; }
    }

    /// <summary>
    /// Pairs the header and the content of one view group. Either part arrives as null if the
    /// sender omits it, so reading the header alone does not require the content.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ViewGroup
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewGroupInfo ViewGroupInfo { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewGroupData ViewGroupData { get; set; }
    }

    /// <summary>
    /// Header for a custom setting. It has only the Id and the last-modified pair, with no name or
    /// type, and CustomSettingInternal reuses it as well.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class CustomSettingInfo
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModifiedTime { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastModifiedUser { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class CustomSettingData
    {
        /// <summary>
        /// Unlike ViewGroupData there is no XmlVersion, so DataVersion is the only version
        /// travelling with the XML.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataVersion { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Xml.XmlNode CustomSettingDataXml { get; set; }
    }

    /// <summary>
    /// Same header-plus-content pairing as ViewGroup. Each half can be null on receipt.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class CustomSetting
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomSettingInfo CustomSettingInfo { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomSettingData CustomSettingData { get; set; }
    }

    /// <summary>
    /// One occurrence of an alert, by Guid and time. An omitted Time arrives as DateTime.MinValue,
    /// which a reader can tell apart from any real timestamp.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class AlertOccurrence
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid AlertId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time { get; set; }
    }

    /// <summary>
    /// Two independent flags, so one change can mark the recorder, the hardware, both or neither.
    /// No enum here forces exactly one choice.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("ChangeType: Recorder={Recorder}, Hardware={Hardware}")]
    public class ChangeType
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Recorder { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Hardware { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("Change: Id={Id}, Time={Time}")]
    public class Change
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ChangeType ChangeType { get; set; }
        
        /// <summary>
        /// A string, unlike the Guid identifiers in most types here, so the wire does not enforce
        /// any Guid format on it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time { get; set; }
    }


    /// <summary>
    /// A single string pair. An array of these keeps order and duplicate keys exactly as sent,
    /// because nothing in this class builds a dictionary.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("KeyValue: {Key}, {Value}")]
    public class KeyValue
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }
    }
    
    /// <summary>
    /// One bookmark on one device with three timestamps. The class neither orders nor validates
    /// TimeBegin, TimeTrigged and TimeEnd, so code that relies on begin ≤ triggered ≤ end has to
    /// check it.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Bookmark: {Header} ({Id})")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class Bookmark
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }

        /// <summary>
        /// A free-text reference string. The same kind of string appears in BookmarkReference,
        /// which pairs it with a single time.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Header { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string User { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeBegin { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeTrigged { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeEnd { get; set; }
    }

    /// <summary>
    /// A reference string with one time, a lighter form than a full Bookmark.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("BookmarkReference: {Reference}, {Time}")]
    public class BookmarkReference
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time { get; set; }
    }
    /// <summary>
    /// Describes one integration. IntegrationVersion is a string, so no version parsing or
    /// comparison happens at this level.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class PluginIntegration
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid IntegrationId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IntegrationVersion { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IntegrationName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManufacturerName { get; set; }
        
        /// <summary>
        /// Arrives as false when omitted, for the same reason as the permission flags.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowIntegrationRegistration { get; set; }
    }

    /// <summary>
    /// A named source whose Id is a string rather than a Guid.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("SystemMonitorStateSource: {Name} ({Id})")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class SystemMonitorStateSource
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
    }

    /// <summary>
    /// Marked data that can span several devices, with created and modified stamps, a
    /// StartTime/TagTime/EndTime window and retention settings. The code does not require the
    /// window to be ordered.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("MarkedData: {Header}")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MarkedData
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }

        /// <summary>
        /// Null when absent. One record can list any number of devices, including duplicates, since
        /// nothing here filters them.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] DeviceIds { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Created { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Header { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string User { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TagTime { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTime { get; set; }

        /// <summary>
        /// UseRetention, RetentionExpire, RetentionSize and RetentionOption are separate members,
        /// and nothing here derives one from another or keeps them consistent.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseRetention { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime RetentionExpire { get; set; }

        /// <summary>
        /// A long rather than an int, so sizes beyond the int range fit.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long RetentionSize { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RetentionOption RetentionOption { get; set; }

        /// <summary>
        /// Gives instances created in code a non-null RetentionOption with its members at their
        /// defaults, so RetentionUnits starts at 0. DataContractSerializer does not call
        /// constructors while deserializing, so a received MarkedData whose payload lacks
        /// RetentionOption still has it null.
        /// </summary>
        public MarkedData()
        {
            RetentionOption = new RetentionOption();
        }
    }

    /// <summary>
    /// Same shape as BookmarkReference but a separate contract type. The two are not
    /// interchangeable on the wire.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("MarkedDataReference: {Reference}, {Time}")]
    public class MarkedDataReference
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Reference { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Time { get; set; }
    }

    /// <summary>
    /// Outcome of a marked-data call: the record, the devices that failed with code and message,
    /// the devices with warnings, and an overall status. The shape allows a record alongside
    /// per-device faults, so callers should read Status and both arrays rather than only one.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MarkedDataResult
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MarkedData MarkedData { get; set; }

        /// <summary>
        /// Null when the sender omits it. Readers need to treat null and an empty array the same
        /// way if both can mean no faults.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FaultDevice[] FaultDevices { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ResultStatus Status { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public WarningDevice[] WarningDevices { get; set; }
    }

    /// <summary>
    /// RetentionUnits is a plain int with no range check here, paired with a RetentionOptionType.
    /// MarkedData's constructor creates one with RetentionUnits at zero.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class RetentionOption
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RetentionUnits { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RetentionOptionType RetentionOptionType { get; set; }
    }

    /// <summary>
    /// Identical in members to WarningDevice, but a distinct type with its own contract name, so
    /// values cannot be assigned across or swapped on the wire.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class FaultDevice
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }

        /// <summary>
        /// A bare int code with a free-text Message. The class attaches no fixed meaning to
        /// particular values.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ErrorCode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }
    }

    /// <summary>
    /// The warning counterpart of FaultDevice, listed separately in each result type.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class WarningDevice
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ErrorCode { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }
    }
    
    /// <summary>
    /// A restricted span over one or more devices, with a StartTime/EndTime window, a user name and
    /// a last-modified stamp. The window is not checked for order.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("RestrictedMedia: {Header}")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class RestrictedMedia
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid[] DeviceIds { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Header { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime EndTime { get; set; }
    }

    /// <summary>
    /// The live form of a restriction: one device and a start time with no end. The DebuggerDisplay
    /// shows DeviceId and StartTime.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("RestrictedMediaLive: {DeviceId}, ({StartTime})")]
    public class RestrictedMediaLive
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DeviceId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StartTime { get; set; }
    }

    /// <summary>
    /// Wraps one RestrictedMedia with per-device faults and warnings. Status uses
    /// RestrictedMediaResultStatus, not the ResultStatus of MarkedDataResult.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class RestrictedMediaResult
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMedia RestrictedMedia { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FaultDevice[] FaultDevices { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMediaResultStatus Status { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public WarningDevice[] WarningDevices { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class RestrictedMediaLiveResult
    {
        /// <summary>
        /// Shares the member name RestrictedMedia with RestrictedMediaResult but holds an array of
        /// RestrictedMediaLive, so the same element name carries a different type in the two
        /// results.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMediaLive[] RestrictedMedia { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public FaultDevice[] FaultDevices { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public RestrictedMediaResultStatus Status { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public WarningDevice[] WarningDevices { get; set; }
    }
    
    /// <summary>
    /// A named profile with separate LastModified and SettingsLastModified stamps, so the profile
    /// and its settings can change at different times.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("ClientProfile: {Name} ({Id})")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class ClientProfile
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime SettingsLastModified { get; set; }

        /// <summary>
        /// Null when absent. Each entry's Key is not checked for uniqueness.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ClientProfileSetting[] ClientProfileSettings { get; set; }
    }

    /// <summary>
    /// One profile setting as a string key and value plus a Locked flag, which arrives as false
    /// when the sender omits it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("ClientProfileSetting: {Key}, {Value}")]
    public class ClientProfileSetting
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Key { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Locked { get; set; }
    }

    /// <summary>
    /// Uses the second contract namespace, so its elements do not match ViewGroupData even though
    /// the member names line up. The XML travels as a string that the serializer escapes as text,
    /// and a reader must parse it to get a node back.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]	
    public  class ViewGroupInternalData
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataVersion { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int XmlVersion { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ViewGroupDataXml { get; set; }
    }

    /// <summary>
    /// Reuses ViewGroupInfo under this type's namespace. The ViewGroupInfo element sits in this
    /// namespace while its inner members keep ViewGroupInfo's own, so both namespaces appear in one
    /// message.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]	
    public  class ViewGroupInternal
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewGroupInfo ViewGroupInfo { get; set; }

        /// <summary>
        /// The member is named ViewGroupData but typed ViewGroupInternalData, so its element name
        /// matches ViewGroup's while its content is a string.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ViewGroupInternalData ViewGroupData { get; set; }
    }

    /// <summary>
    /// Custom-setting content as a string under the second namespace, the text counterpart of
    /// CustomSettingData. It has only DataVersion and no XmlVersion.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]	
    public  class CustomSettingInternalData
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataVersion { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomSettingDataXml { get; set; }
    }

    /// <summary>
    /// Reuses CustomSettingInfo in the same mixed-namespace way as ViewGroupInternal. Either member
    /// can be null on receipt.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Common.Proxy.Server")]	
    public  class CustomSettingInternal
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomSettingInfo CustomSettingInfo { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public CustomSettingInternalData CustomSettingData { get; set; }
    }
}

#pragma warning restore 1591
