/*
 * Data contract classes that carry descriptions of hardware, devices and their nested settings and
 * permission objects across a WCF boundary. DataContractSerializer writes and reads them under one
 * shared contract namespace. DeviceInfo is the common base; InputInfo, OutputInfo,
 * MetadataDeviceInfo, MicrophoneInfo and SpeakerInfo extend it, and the KnownType list on
 * DeviceInfo is what lets a member declared as DeviceInfo carry any of them. Each class also
 * implements an interface from the shared ServerAPI namespace, and where that interface exposes a
 * nested object or array by interface type, an explicit bridge property casts between the
 * interface type and the concrete type. Every class only stores what it is given: there is no
 * validation, defaulting or cross-field rule anywhere in these types.
 */
namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <summary>
    /// Describes one hardware unit that links to other records only by Guid (HardwareId, RecorderId
    /// and the DeviceIds array), never by object reference, so consumers must resolve those IDs
    /// themselves. Every property type here is a string, bool, Guid, DateTime or Guid array, so the
    /// public properties satisfy IHardwareInfo directly and no explicit interface bridge is needed.
    /// The DataContract Name and Namespace fix the XML element name and namespace on the wire, and
    /// changing either stops peers that use the same contract from matching this type.
    /// DebuggerStepThrough makes the debugger step over these accessors.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="HardwareInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class HardwareInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IHardwareInfo {
        
        /// <summary>
        /// Holds XML elements the deserializer could not match to any data member, for example
        /// members known only to a newer contract; serializing the object again writes them back
        /// out. Replacing or clearing this value drops that data without any error.
        /// </summary>
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string DescriptionField;
        
        /// <summary>
        /// Null when the element was absent or nil in the message, and an empty array when it was
        /// present but empty, so readers must handle both cases. The serializer does not run
        /// constructors, so nothing here substitutes an empty array.
        /// </summary>
        private global::System.Guid[] DeviceIdsField;
        
        /// <summary>
        /// Value-type members such as this Guid and the DateTime below cannot be null. A message
        /// that omits them leaves Guid.Empty or default(DateTime), and a reader cannot tell that
        /// apart from those values being sent explicitly.
        /// </summary>
        private global::System.Guid HardwareIdField;
        
        private bool InterconnectedField;
        
        private global::System.DateTime LastModifiedField;
        
        private string NameField;
        
        private global::System.Guid RecorderIdField;
        
        private string UriField;
        
        /// <summary>
        /// Required by IExtensibleDataObject; the serializer sets it while reading and reads it
        /// while writing. It is not itself a data member and never appears as an element.
        /// </summary>
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Each DataMember uses the defaults: the element name equals the property name and the
        /// member is optional on input. With no Order set, DataContractSerializer writes members
        /// alphabetically, and the field and property order here follows that.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid[] DeviceIds {
            get {
                return this.DeviceIdsField;
            }
            set {
                this.DeviceIdsField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid HardwareId {
            get {
                return this.HardwareIdField;
            }
            set {
                this.HardwareIdField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Interconnected {
            get {
                return this.InterconnectedField;
            }
            set {
                this.InterconnectedField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid RecorderId {
            get {
                return this.RecorderIdField;
            }
            set {
                this.RecorderIdField = value;
            }
        }
        
        /// <summary>
        /// Kept as a plain string rather than System.Uri, so its text is neither parsed nor checked
        /// on either side of the serializer.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Uri {
            get {
                return this.UriField;
            }
            set {
                this.UriField = value;
            }
        }
    }
    
    /// <summary>
    /// Extends DeviceInfo with one nested security object. On the wire its element follows all of
    /// DeviceInfo's members, because the serializer writes base-class members first. IDeviceInfo is
    /// listed again, but the members inherited from DeviceInfo satisfy it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="InputInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class InputInfo : DeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo {
        
        /// <summary>
        /// Null when the message omits the element; readers going through IInputInfo receive that
        /// same null.
        /// </summary>
        private InputSecurityInfo InputSecurityField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public InputSecurityInfo InputSecurity {
            get {
                return this.InputSecurityField;
            }
            set {
                this.InputSecurityField = value;
            }
        }
        
        /// <summary>
        /// An explicit bridge is needed because IInputInfo declares this property with the
        /// interface type while the public property uses the concrete class, and an implicit
        /// implementation must match the type exactly. The getter returns the same object, and the
        /// setter stores through the public property.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputSecurityInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IInputInfo.InputSecurity {
            get {
                return this.InputSecurity;
            }
            set {
                // The cast lets null through, but any IInputSecurityInfo that is not an
                // InputSecurityInfo (or a subclass of it) throws InvalidCastException. The
                // exception is raised before the public setter runs, so a failed assignment leaves
                // the previous value in place.
                this.InputSecurity = ((InputSecurityInfo)(value));
            }
        }
    }
    
    /// <summary>
    /// Extends DeviceInfo with the media members it shares by name with MicrophoneInfo and
    /// SpeakerInfo (the edge storage flags, MulticastEnabled, StopManualRecordingSeconds and
    /// Tracks), plus its own security object and the MetadataTypes array. Those shared members are
    /// declared separately in each of the three classes rather than in a common base, so a change
    /// made to one class is not picked up by the others.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MetadataDeviceInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MetadataDeviceInfo : DeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo {
        
        /// <summary>
        /// The two edge storage flags are independent. Nothing here ties one to the other, so the
        /// object holds whatever combination the message carried, including playback true with
        /// supported false.
        /// </summary>
        private bool EdgeStoragePlaybackField;
        
        private bool EdgeStorageSupportedField;
        
        private MetadataDeviceSecurityInfo MetadataDeviceSecurityField;
        
        private MetadataTypeInfo[] MetadataTypesField;
        
        private bool MulticastEnabledField;
        
        /// <summary>
        /// Stored exactly as received, with no range check: zero, negative numbers and int.MaxValue
        /// all pass through unchanged, and their meaning is left to whoever reads the value.
        /// </summary>
        private int StopManualRecordingSecondsField;
        
        private TrackInfo[] TracksField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback {
            get {
                return this.EdgeStoragePlaybackField;
            }
            set {
                this.EdgeStoragePlaybackField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageSupported {
            get {
                return this.EdgeStorageSupportedField;
            }
            set {
                this.EdgeStorageSupportedField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataDeviceSecurityInfo MetadataDeviceSecurity {
            get {
                return this.MetadataDeviceSecurityField;
            }
            set {
                this.MetadataDeviceSecurityField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public MetadataTypeInfo[] MetadataTypes {
            get {
                return this.MetadataTypesField;
            }
            set {
                this.MetadataTypesField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                this.MulticastEnabledField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                this.StopManualRecordingSecondsField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks {
            get {
                return this.TracksField;
            }
            set {
                this.TracksField = value;
            }
        }
        
        /// <summary>
        /// Array bridge for IMediaDeviceInfo.Tracks. The getter casts the array reference, so
        /// callers get the stored array itself, not a copy. Because .NET arrays are covariant,
        /// storing an element that is not a TrackInfo into that array throws
        /// ArrayTypeMismatchException.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo.Tracks {
            get {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo[])(this.Tracks));
            }
            set {
                // The cast checks the array's runtime type, not its elements. For example, new
                // ITrackInfo[1] throws InvalidCastException even if its slot later holds a
                // TrackInfo, while new TrackInfo[1] succeeds. Callers must build a TrackInfo[],
                // and null passes through.
                this.Tracks = ((TrackInfo[])(value));
            }
        }
        
        /// <summary>
        /// Uses the same single-object bridge as InputInfo: null passes through, and any other
        /// IMetadataDeviceSecurityInfo implementation throws InvalidCastException before anything
        /// is stored.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceSecurityInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo.MetadataDeviceSecurity {
            get {
                return this.MetadataDeviceSecurity;
            }
            set {
                this.MetadataDeviceSecurity = ((MetadataDeviceSecurityInfo)(value));
            }
        }
        
        /// <summary>
        /// The getter exposes the stored MetadataTypeInfo[] itself, viewed through the interface
        /// element type. Writing a foreign element into that array fails at runtime under the
        /// covariance rule described for Tracks.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataTypeInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataDeviceInfo.MetadataTypes {
            get {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMetadataTypeInfo[])(this.MetadataTypes));
            }
            set {
                // Only a MetadataTypeInfo[] (or a subtype array) or null can be assigned here; an
                // array created with the interface element type is rejected by the cast even when
                // all of its elements are MetadataTypeInfo.
                this.MetadataTypes = ((MetadataTypeInfo[])(value));
            }
        }
    }
    
    /// <summary>
    /// Same media shape as MetadataDeviceInfo but without MetadataTypes, and with
    /// MicrophoneSecurityInfo as its security type. Its explicit bridges follow the same cast
    /// rules.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MicrophoneInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MicrophoneInfo : DeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo {
        
        private bool EdgeStoragePlaybackField;
        
        private bool EdgeStorageSupportedField;
        
        private MicrophoneSecurityInfo MicrophoneSecurityField;
        
        private bool MulticastEnabledField;
        
        private int StopManualRecordingSecondsField;
        
        private TrackInfo[] TracksField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback {
            get {
                return this.EdgeStoragePlaybackField;
            }
            set {
                this.EdgeStoragePlaybackField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageSupported {
            get {
                return this.EdgeStorageSupportedField;
            }
            set {
                this.EdgeStorageSupportedField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public MicrophoneSecurityInfo MicrophoneSecurity {
            get {
                return this.MicrophoneSecurityField;
            }
            set {
                this.MicrophoneSecurityField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                this.MulticastEnabledField = value;
            }
        }
        
        /// <summary>
        /// Like the other StopManualRecordingSeconds members, this takes any int with no check.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                this.StopManualRecordingSecondsField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks {
            get {
                return this.TracksField;
            }
            set {
                this.TracksField = value;
            }
        }
        
        /// <summary>
        /// Identical to the Tracks bridge on MetadataDeviceInfo. Since all three media classes
        /// store TrackInfo[], an array read from one can be assigned through the interface to
        /// another, and both objects then share one array instance, so element edits show in both.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo.Tracks {
            get {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo[])(this.Tracks));
            }
            set {
                this.Tracks = ((TrackInfo[])(value));
            }
        }
        
        /// <summary>
        /// Lets null through; any IMicrophoneSecurityInfo other than MicrophoneSecurityInfo throws
        /// InvalidCastException and leaves the stored value unchanged.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneSecurityInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMicrophoneInfo.MicrophoneSecurity {
            get {
                return this.MicrophoneSecurity;
            }
            set {
                this.MicrophoneSecurity = ((MicrophoneSecurityInfo)(value));
            }
        }
    }
    
    /// <summary>
    /// Same shape as InputInfo: the DeviceInfo members plus one nested security object, bridged to
    /// IOutputInfo.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="OutputInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class OutputInfo : DeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo {
        
        private OutputSecurityInfo OutputSecurityField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public OutputSecurityInfo OutputSecurity {
            get {
                return this.OutputSecurityField;
            }
            set {
                this.OutputSecurityField = value;
            }
        }
        
        /// <summary>
        /// The getter returns the stored object. In the setter, the cast accepts only
        /// OutputSecurityInfo or null and throws InvalidCastException for other implementations
        /// before storing.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputSecurityInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IOutputInfo.OutputSecurity {
            get {
                return this.OutputSecurity;
            }
            set {
                this.OutputSecurity = ((OutputSecurityInfo)(value));
            }
        }
    }
    
    /// <summary>
    /// Media counterpart with members matching MicrophoneInfo, differing only in the security type.
    /// Fields sort alphabetically, so MulticastEnabled precedes SpeakerSecurity, matching the order
    /// DataContractSerializer writes members when no Order is given.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SpeakerInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class SpeakerInfo : DeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo {
        
        private bool EdgeStoragePlaybackField;
        
        private bool EdgeStorageSupportedField;
        
        private bool MulticastEnabledField;
        
        private SpeakerSecurityInfo SpeakerSecurityField;
        
        private int StopManualRecordingSecondsField;
        
        private TrackInfo[] TracksField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStoragePlayback {
            get {
                return this.EdgeStoragePlaybackField;
            }
            set {
                this.EdgeStoragePlaybackField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EdgeStorageSupported {
            get {
                return this.EdgeStorageSupportedField;
            }
            set {
                this.EdgeStorageSupportedField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool MulticastEnabled {
            get {
                return this.MulticastEnabledField;
            }
            set {
                this.MulticastEnabledField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public SpeakerSecurityInfo SpeakerSecurity {
            get {
                return this.SpeakerSecurityField;
            }
            set {
                this.SpeakerSecurityField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int StopManualRecordingSeconds {
            get {
                return this.StopManualRecordingSecondsField;
            }
            set {
                this.StopManualRecordingSecondsField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public TrackInfo[] Tracks {
            get {
                return this.TracksField;
            }
            set {
                this.TracksField = value;
            }
        }
        
        /// <summary>
        /// Same array bridge as the other Tracks members: the getter shares the stored array, and
        /// the setter accepts only a TrackInfo[] runtime type or null.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo[] VideoOS.Shared.ServerAPI.Interface.ServerAPI.IMediaDeviceInfo.Tracks {
            get {
                return ((VideoOS.Shared.ServerAPI.Interface.ServerAPI.ITrackInfo[])(this.Tracks));
            }
            set {
                this.Tracks = ((TrackInfo[])(value));
            }
        }

        /// <summary>
        /// Lets null through; any ISpeakerSecurityInfo other than SpeakerSecurityInfo throws
        /// InvalidCastException before the public setter runs.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerSecurityInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.ISpeakerInfo.SpeakerSecurity {
            get {
                return this.SpeakerSecurity;
            }
            set {
                this.SpeakerSecurity = ((SpeakerSecurityInfo)(value));
            }
        }
    }
    
    /// <summary>
    /// Base contract for all device kinds shown here. The KnownType list lets
    /// DataContractSerializer read or write a derived instance where DeviceInfo is the declared
    /// type, marking the actual type with an xsi:type attribute. A new subclass must be added to
    /// this list; otherwise serializing it through a DeviceInfo-typed member fails with a
    /// SerializationException.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="DeviceInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(InputInfo))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(MetadataDeviceInfo))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(MicrophoneInfo))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(OutputInfo))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(SpeakerInfo))]
    [global::System.Runtime.Serialization.KnownTypeAttribute(typeof(CameraInfo))]
    public class DeviceInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IDeviceInfo {
        
        /// <summary>
        /// Derived classes inherit this store and the ExtensionData property rather than declaring
        /// their own, so unknown elements received for any subclass are kept through this base
        /// class.
        /// </summary>
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// The three coverage values are raw doubles with no range or unit check. NaN and the
        /// infinities are accepted and serialize as the XML special values, so readers that do
        /// arithmetic with them should expect those.
        /// </summary>
        private double CoverageDepthField;
        
        private double CoverageDirectionField;
        
        private double CoverageFieldOfViewField;
        
        private string DescriptionField;
        
        /// <summary>
        /// DeviceId, HardwareId and RecorderId are the only links from a device to other records;
        /// each is a plain Guid that defaults to Guid.Empty when the message omits it.
        /// </summary>
        private global::System.Guid DeviceIdField;
        
        /// <summary>
        /// Defaults to 0 when absent, which a reader cannot distinguish from a device actually sent
        /// with index 0.
        /// </summary>
        private int DeviceIndexField;
        
        /// <summary>
        /// Carried as an opaque string; nothing here parses it or checks its format.
        /// </summary>
        private string GisPointField;
        
        private global::System.Guid HardwareIdField;
        
        private int IconField;
        
        private string NameField;
        
        private global::System.Guid RecorderIdField;
        
        private string ShortNameField;
        
        private string ShortcutField;
        
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageDepth {
            get {
                return this.CoverageDepthField;
            }
            set {
                this.CoverageDepthField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageDirection {
            get {
                return this.CoverageDirectionField;
            }
            set {
                this.CoverageDirectionField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double CoverageFieldOfView {
            get {
                return this.CoverageFieldOfViewField;
            }
            set {
                this.CoverageFieldOfViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid DeviceId {
            get {
                return this.DeviceIdField;
            }
            set {
                this.DeviceIdField = value;
            }
        }
        
        /// <summary>
        /// Like every int member here, this takes any value, negative numbers included, without a
        /// check.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int DeviceIndex {
            get {
                return this.DeviceIndexField;
            }
            set {
                this.DeviceIndexField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string GisPoint {
            get {
                return this.GisPointField;
            }
            set {
                this.GisPointField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid HardwareId {
            get {
                return this.HardwareIdField;
            }
            set {
                this.HardwareIdField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Icon {
            get {
                return this.IconField;
            }
            set {
                this.IconField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid RecorderId {
            get {
                return this.RecorderIdField;
            }
            set {
                this.RecorderIdField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ShortName {
            get {
                return this.ShortNameField;
            }
            set {
                this.ShortNameField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Shortcut {
            get {
                return this.ShortcutField;
            }
            set {
                this.ShortcutField = value;
            }
        }
    }
    
    /// <summary>
    /// A flat set of boolean flags plus one nested PtzSecurityInfo. Every flag is a bool, so a flag
    /// missing from the message reads as false, the same as one sent as false. A peer whose
    /// contract lacks a flag therefore produces false for it here, while flags this class does not
    /// know about are kept in ExtensionData and written back out.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="CameraSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class CameraSecurityInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraSecurityInfo {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool BookmarkAddField;
        
        private bool BookmarkDeleteField;
        
        private bool BookmarkEditField;
        
        private bool BookmarkViewField;
        
        private bool BrowseField;
        
        private bool ExportAviField;
        
        private bool ExportDatabaseField;
        
        private bool ExportJpegField;
        
        private bool GetSequencesField;
        
        private bool LiveField;
        
        private bool ManagePatrollingProfilesField;
        
        private bool ManagePresetLocksField;
        
        private bool ManagePresetsField;
        
        /// <summary>
        /// The only member that is not a bool; it is null when absent, so code reading the nested
        /// flags must check it first.
        /// </summary>
        private PtzSecurityInfo PtzSecurityField;
        
        private bool RestrictedMediaCreateField;
        
        private bool RestrictedMediaRemoveField;
        
        private bool RestrictedMediaViewField;
        
        private bool RetentionCreateField;
        
        private bool RetentionRemoveField;
        
        private bool RetentionViewField;
        
        private bool RetrieveEdgeRecordingsField;
        
        private bool SmartSearchField;
        
        private bool StartRecordingField;
        
        private bool StopRecordingField;
        
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkAdd {
            get {
                return this.BookmarkAddField;
            }
            set {
                this.BookmarkAddField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkDelete {
            get {
                return this.BookmarkDeleteField;
            }
            set {
                this.BookmarkDeleteField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkEdit {
            get {
                return this.BookmarkEditField;
            }
            set {
                this.BookmarkEditField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkView {
            get {
                return this.BookmarkViewField;
            }
            set {
                this.BookmarkViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse {
            get {
                return this.BrowseField;
            }
            set {
                this.BrowseField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportAvi {
            get {
                return this.ExportAviField;
            }
            set {
                this.ExportAviField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase {
            get {
                return this.ExportDatabaseField;
            }
            set {
                this.ExportDatabaseField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportJpeg {
            get {
                return this.ExportJpegField;
            }
            set {
                this.ExportJpegField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences {
            get {
                return this.GetSequencesField;
            }
            set {
                this.GetSequencesField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live {
            get {
                return this.LiveField;
            }
            set {
                this.LiveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePatrollingProfiles {
            get {
                return this.ManagePatrollingProfilesField;
            }
            set {
                this.ManagePatrollingProfilesField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePresetLocks {
            get {
                return this.ManagePresetLocksField;
            }
            set {
                this.ManagePresetLocksField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePresets {
            get {
                return this.ManagePresetsField;
            }
            set {
                this.ManagePresetsField = value;
            }
        }
        
        /// <summary>
        /// Written between ManagePresets and RestrictedMediaCreate, because member order is
        /// alphabetical regardless of type.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public PtzSecurityInfo PtzSecurity {
            get {
                return this.PtzSecurityField;
            }
            set {
                this.PtzSecurityField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaCreate {
            get {
                return this.RestrictedMediaCreateField;
            }
            set {
                this.RestrictedMediaCreateField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaRemove {
            get {
                return this.RestrictedMediaRemoveField;
            }
            set {
                this.RestrictedMediaRemoveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaView {
            get {
                return this.RestrictedMediaViewField;
            }
            set {
                this.RestrictedMediaViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate {
            get {
                return this.RetentionCreateField;
            }
            set {
                this.RetentionCreateField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove {
            get {
                return this.RetentionRemoveField;
            }
            set {
                this.RetentionRemoveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView {
            get {
                return this.RetentionViewField;
            }
            set {
                this.RetentionViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings {
            get {
                return this.RetrieveEdgeRecordingsField;
            }
            set {
                this.RetrieveEdgeRecordingsField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartSearch {
            get {
                return this.SmartSearchField;
            }
            set {
                this.SmartSearchField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording {
            get {
                return this.StartRecordingField;
            }
            set {
                this.StartRecordingField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording {
            get {
                return this.StopRecordingField;
            }
            set {
                this.StopRecordingField = value;
            }
        }

        /// <summary>
        /// Lets null through; any IPtzSecurityInfo other than PtzSecurityInfo throws
        /// InvalidCastException and leaves the stored object unchanged.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPtzSecurityInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.ICameraSecurityInfo.PtzSecurity {
            get {
                return this.PtzSecurity;
            }
            set {
                this.PtzSecurity = ((PtzSecurityInfo)(value));
            }
        }
    }
    
    /// <summary>
    /// Groups two flags with two nested objects, HemisphereInfo and PositionInfo, and exposes both
    /// nested objects to IIpixInfo through explicit casting bridges.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="IpixInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class IpixInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IIpixInfo {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private bool CeilingMountedField;
        
        /// <summary>
        /// Both nested objects are null when their elements are absent, and they are independent of
        /// IpixEnabled: a false flag does not clear them.
        /// </summary>
        private HemisphereInfo HemisphereField;
        
        private PositionInfo HomepositionField;
        
        private bool IpixEnabledField;
        
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// CeilingMounted and IpixEnabled are separate flags with no rule linking them to each
        /// other or to the nested objects.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool CeilingMounted {
            get {
                return this.CeilingMountedField;
            }
            set {
                this.CeilingMountedField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public HemisphereInfo Hemisphere {
            get {
                return this.HemisphereField;
            }
            set {
                this.HemisphereField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public PositionInfo Homeposition {
            get {
                return this.HomepositionField;
            }
            set {
                this.HomepositionField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IpixEnabled {
            get {
                return this.IpixEnabledField;
            }
            set {
                this.IpixEnabledField = value;
            }
        }

        /// <summary>
        /// Each bridge checks only its own value. Assigning a foreign IHemisphereInfo throws before
        /// the store and leaves both Hemisphere and Homeposition as they were.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IHemisphereInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IIpixInfo.Hemisphere {
            get {
                return this.Hemisphere;
            }
            set {
                this.Hemisphere = ((HemisphereInfo)(value));
            }
        }

        /// <summary>
        /// The cast accepts only PositionInfo or null; other IPositionInfo implementations throw
        /// InvalidCastException.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPositionInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IIpixInfo.Homeposition {
            get {
                return this.Homeposition;
            }
            set {
                this.Homeposition = ((PositionInfo)(value));
            }
        }
    }
    
    /// <summary>
    /// Lens settings made of two free-form strings (CameraMount and PanoramicLensType), an enable
    /// flag and one nested ImmerVisionInfo; only the nested object needs an explicit bridge to
    /// IPanoramicLensInfo.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="PanoramicLensInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class PanoramicLensInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPanoramicLensInfo {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// CameraMount and PanoramicLensType are plain strings; no set of allowed values or casing
        /// is enforced here, so comparisons against them depend entirely on what the peer sends.
        /// </summary>
        private string CameraMountField;
        
        private ImmerVisionInfo ImmerVisionField;
        
        private bool PanoramicLensEnabledField;
        
        private string PanoramicLensTypeField;
        
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string CameraMount {
            get {
                return this.CameraMountField;
            }
            set {
                this.CameraMountField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public ImmerVisionInfo ImmerVision {
            get {
                return this.ImmerVisionField;
            }
            set {
                this.ImmerVisionField = value;
            }
        }
        
        /// <summary>
        /// Independent of ImmerVision: a disabled lens can still carry a non-null ImmerVision
        /// object, and an enabled one can carry null.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool PanoramicLensEnabled {
            get {
                return this.PanoramicLensEnabledField;
            }
            set {
                this.PanoramicLensEnabledField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PanoramicLensType {
            get {
                return this.PanoramicLensTypeField;
            }
            set {
                this.PanoramicLensTypeField = value;
            }
        }

        /// <summary>
        /// The getter returns the stored ImmerVisionInfo unchanged, typed as the interface.
        /// </summary>
        VideoOS.Shared.ServerAPI.Interface.ServerAPI.IImmerVisionInfo VideoOS.Shared.ServerAPI.Interface.ServerAPI.IPanoramicLensInfo.ImmerVision {
            get {
                return this.ImmerVision;
            }
            set {
                // Lets null through; any IImmerVisionInfo that is not an ImmerVisionInfo throws
                // InvalidCastException before the public setter runs, so the previous value stays
                // in place.
                this.ImmerVision = ((ImmerVisionInfo)(value));
            }
        }
    }
}
