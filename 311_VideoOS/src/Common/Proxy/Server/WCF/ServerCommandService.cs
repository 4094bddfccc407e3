namespace VideoOS.Common.Proxy.Server.WCF {
    using System.Runtime.Serialization;
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PtzInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class PtzInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IPtzInfo {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private VideoOS.Common.Proxy.Server.WCF.CapabilityInfo[] CapabilitiesField;

        private bool EditPresetField;

        private bool IsCenterOnPositionInViewSupportedField;

        private bool IsPtzCenterAndZoomToRectangleSupportedField;

        private bool IsPtzDiagonalSupportedField;

        private bool IsPtzHomeSupportedField;

        private VideoOS.Common.Proxy.Server.WCF.PresetInfo[] PresetsField;

        private bool PtzEnabledField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Common.Proxy.Server.WCF.CapabilityInfo[] Capabilities
        {
            get
            {
                return this.CapabilitiesField;
            }
            set
            {
                this.CapabilitiesField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool EditPreset
        {
            get
            {
                return this.EditPresetField;
            }
            set
            {
                this.EditPresetField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPtzHomeSupported
        {
            get
            {
                return this.IsPtzHomeSupportedField;
            }
            set
            {
                this.IsPtzHomeSupportedField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPtzDiagonalSupported
        {
            get
            {
                return this.IsPtzDiagonalSupportedField;
            }
            set
            {
                this.IsPtzDiagonalSupportedField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsCenterOnPositionInViewSupported
        {
            get
            {
                return this.IsCenterOnPositionInViewSupportedField;
            }
            set
            {
                this.IsCenterOnPositionInViewSupportedField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPtzCenterAndZoomToRectangleSupported
        {
            get
            {
                return this.IsPtzCenterAndZoomToRectangleSupportedField;
            }
            set
            {
                this.IsPtzCenterAndZoomToRectangleSupportedField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Common.Proxy.Server.WCF.PresetInfo[] Presets
        {
            get
            {
                return this.PresetsField;
            }
            set
            {
                this.PresetsField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool PtzEnabled
        {
            get
            {
                return this.PtzEnabledField;
            }
            set
            {
                this.PtzEnabledField = value;
            }
        }

        VideoOS.Platform.SDK.Interface.IPresetInfo[] VideoOS.Platform.SDK.Interface.IPtzInfo.Presets { get => Presets;
            set => Presets = (PresetInfo[]) value;
        }
        VideoOS.Platform.SDK.Interface.ICapabilityInfo[] VideoOS.Platform.SDK.Interface.IPtzInfo.Capabilities { get => Capabilities;
            set => Capabilities = (CapabilityInfo[]) value;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="StreamInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class StreamInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IStreamInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private bool DefaultField;

        private string NameField;

        private System.Guid StreamIdField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Default
        {
            get
            {
                return this.DefaultField;
            }
            set
            {
                this.DefaultField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid StreamId
        {
            get
            {
                return this.StreamIdField;
            }
            set
            {
                this.StreamIdField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataDeviceSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class MetadataDeviceSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private bool BrowseField;

        private bool ExportDatabaseField;

        private bool GetSequencesField;

        private bool LiveField;

        private bool RestrictedMediaCreateField;

        private bool RestrictedMediaRemoveField;

        private bool RestrictedMediaViewField;

        private bool RetentionCreateField;

        private bool RetentionRemoveField;

        private bool RetentionViewField;

        private bool RetrieveEdgeRecordingsField;

        private bool StartRecordingField;

        private bool StopRecordingField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse
        {
            get
            {
                return this.BrowseField;
            }
            set
            {
                this.BrowseField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase
        {
            get
            {
                return this.ExportDatabaseField;
            }
            set
            {
                this.ExportDatabaseField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences
        {
            get
            {
                return this.GetSequencesField;
            }
            set
            {
                this.GetSequencesField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live
        {
            get
            {
                return this.LiveField;
            }
            set
            {
                this.LiveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaCreate
        {
            get
            {
                return this.RestrictedMediaCreateField;
            }
            set
            {
                this.RestrictedMediaCreateField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaRemove
        {
            get
            {
                return this.RestrictedMediaRemoveField;
            }
            set
            {
                this.RestrictedMediaRemoveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaView
        {
            get
            {
                return this.RestrictedMediaViewField;
            }
            set
            {
                this.RestrictedMediaViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate
        {
            get
            {
                return this.RetentionCreateField;
            }
            set
            {
                this.RetentionCreateField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove
        {
            get
            {
                return this.RetentionRemoveField;
            }
            set
            {
                this.RetentionRemoveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView
        {
            get
            {
                return this.RetentionViewField;
            }
            set
            {
                this.RetentionViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings
        {
            get
            {
                return this.RetrieveEdgeRecordingsField;
            }
            set
            {
                this.RetrieveEdgeRecordingsField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording
        {
            get
            {
                return this.StartRecordingField;
            }
            set
            {
                this.StartRecordingField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording
        {
            get
            {
                return this.StopRecordingField;
            }
            set
            {
                this.StopRecordingField = value;
            }
        }

        bool VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo.Browse { get => Browse;
            set => Browse = value;
        }
        bool VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo.ExportDatabase { get => ExportDatabase;
            set => ExportDatabase = value;
        }
        bool VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo.GetSequences { get => GetSequences;
            set => GetSequences = value;
        }
        bool VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo.Live { get => Live;
            set => Live = value;
        }
        bool VideoOS.Platform.SDK.Interface.IMetadataDeviceSecurityInfo.RetrieveEdgeRecordings { get => RetrieveEdgeRecordings;
            set => RetrieveEdgeRecordings = value;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataTypeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class MetadataTypeInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IMetadataTypeInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private System.Guid DisplayIdField;

        private string DisplayNameField;

        private System.Guid IdField;

        private string NameField;

        private int ValidTimeField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DisplayId
        {
            get
            {
                return this.DisplayIdField;
            }
            set
            {
                this.DisplayIdField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName
        {
            get
            {
                return this.DisplayNameField;
            }
            set
            {
                this.DisplayNameField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id
        {
            get
            {
                return this.IdField;
            }
            set
            {
                this.IdField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ValidTime
        {
            get
            {
                return this.ValidTimeField;
            }
            set
            {
                this.ValidTimeField = value;
            }
        }

        System.Guid VideoOS.Platform.SDK.Interface.IMetadataTypeInfo.Id { get => Id;
            set => Id = value;
        }
        string VideoOS.Platform.SDK.Interface.IMetadataTypeInfo.Name { get => Name;
            set => Name = value;
        }
        System.Guid VideoOS.Platform.SDK.Interface.IMetadataTypeInfo.DisplayId { get => DisplayId;
            set => DisplayId = value;
        }
        string VideoOS.Platform.SDK.Interface.IMetadataTypeInfo.DisplayName { get => DisplayName;
            set => DisplayName = value;
        }
        int VideoOS.Platform.SDK.Interface.IMetadataTypeInfo.ValidTime { get => ValidTime;
            set => ValidTime = value;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MicrophoneSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class MicrophoneSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IMicrophoneSecurityInfo, VideoOS.Platform.SDK.Interface.IDeviceSecurityInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private bool BookmarkAddField;

        private bool BookmarkDeleteField;

        private bool BookmarkEditField;

        private bool BookmarkViewField;

        private bool BrowseField;

        private bool ExportDatabaseField;

        private bool GetSequencesField;

        private bool LiveField;

        private bool RestrictedMediaCreateField;

        private bool RestrictedMediaRemoveField;

        private bool RestrictedMediaViewField;

        private bool RetentionCreateField;

        private bool RetentionRemoveField;

        private bool RetentionViewField;

        private bool RetrieveEdgeRecordingsField;

        private bool StartRecordingField;

        private bool StopRecordingField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkAdd
        {
            get
            {
                return this.BookmarkAddField;
            }
            set
            {
                this.BookmarkAddField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkDelete
        {
            get
            {
                return this.BookmarkDeleteField;
            }
            set
            {
                this.BookmarkDeleteField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkEdit
        {
            get
            {
                return this.BookmarkEditField;
            }
            set
            {
                this.BookmarkEditField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkView
        {
            get
            {
                return this.BookmarkViewField;
            }
            set
            {
                this.BookmarkViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse
        {
            get
            {
                return this.BrowseField;
            }
            set
            {
                this.BrowseField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase
        {
            get
            {
                return this.ExportDatabaseField;
            }
            set
            {
                this.ExportDatabaseField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences
        {
            get
            {
                return this.GetSequencesField;
            }
            set
            {
                this.GetSequencesField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live
        {
            get
            {
                return this.LiveField;
            }
            set
            {
                this.LiveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaCreate
        {
            get
            {
                return this.RestrictedMediaCreateField;
            }
            set
            {
                this.RestrictedMediaCreateField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaRemove
        {
            get
            {
                return this.RestrictedMediaRemoveField;
            }
            set
            {
                this.RestrictedMediaRemoveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaView
        {
            get
            {
                return this.RestrictedMediaViewField;
            }
            set
            {
                this.RestrictedMediaViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate
        {
            get
            {
                return this.RetentionCreateField;
            }
            set
            {
                this.RetentionCreateField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove
        {
            get
            {
                return this.RetentionRemoveField;
            }
            set
            {
                this.RetentionRemoveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView
        {
            get
            {
                return this.RetentionViewField;
            }
            set
            {
                this.RetentionViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings
        {
            get
            {
                return this.RetrieveEdgeRecordingsField;
            }
            set
            {
                this.RetrieveEdgeRecordingsField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording
        {
            get
            {
                return this.StartRecordingField;
            }
            set
            {
                this.StartRecordingField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording
        {
            get
            {
                return this.StopRecordingField;
            }
            set
            {
                this.StopRecordingField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SpeakerSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class SpeakerSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.ISpeakerSecurityInfo, VideoOS.Platform.SDK.Interface.IDeviceSecurityInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private bool BookmarkAddField;

        private bool BookmarkDeleteField;

        private bool BookmarkEditField;

        private bool BookmarkViewField;

        private bool BrowseField;

        private bool ExportDatabaseField;

        private bool GetSequencesField;

        private bool LiveField;

        private bool RestrictedMediaCreateField;

        private bool RestrictedMediaRemoveField;

        private bool RestrictedMediaViewField;

        private bool RetentionCreateField;

        private bool RetentionRemoveField;

        private bool RetentionViewField;

        private bool RetrieveEdgeRecordingsField;

        private bool SpeakField;

        private bool StartRecordingField;

        private bool StopRecordingField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkAdd
        {
            get
            {
                return this.BookmarkAddField;
            }
            set
            {
                this.BookmarkAddField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkDelete
        {
            get
            {
                return this.BookmarkDeleteField;
            }
            set
            {
                this.BookmarkDeleteField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkEdit
        {
            get
            {
                return this.BookmarkEditField;
            }
            set
            {
                this.BookmarkEditField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkView
        {
            get
            {
                return this.BookmarkViewField;
            }
            set
            {
                this.BookmarkViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse
        {
            get
            {
                return this.BrowseField;
            }
            set
            {
                this.BrowseField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase
        {
            get
            {
                return this.ExportDatabaseField;
            }
            set
            {
                this.ExportDatabaseField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences
        {
            get
            {
                return this.GetSequencesField;
            }
            set
            {
                this.GetSequencesField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live
        {
            get
            {
                return this.LiveField;
            }
            set
            {
                this.LiveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaCreate
        {
            get
            {
                return this.RestrictedMediaCreateField;
            }
            set
            {
                this.RestrictedMediaCreateField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaRemove
        {
            get
            {
                return this.RestrictedMediaRemoveField;
            }
            set
            {
                this.RestrictedMediaRemoveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaView
        {
            get
            {
                return this.RestrictedMediaViewField;
            }
            set
            {
                this.RestrictedMediaViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate
        {
            get
            {
                return this.RetentionCreateField;
            }
            set
            {
                this.RetentionCreateField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove
        {
            get
            {
                return this.RetentionRemoveField;
            }
            set
            {
                this.RetentionRemoveField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView
        {
            get
            {
                return this.RetentionViewField;
            }
            set
            {
                this.RetentionViewField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings
        {
            get
            {
                return this.RetrieveEdgeRecordingsField;
            }
            set
            {
                this.RetrieveEdgeRecordingsField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Speak
        {
            get
            {
                return this.SpeakField;
            }
            set
            {
                this.SpeakField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording
        {
            get
            {
                return this.StartRecordingField;
            }
            set
            {
                this.StartRecordingField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording
        {
            get
            {
                return this.StopRecordingField;
            }
            set
            {
                this.StopRecordingField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="HemisphereInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable")]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    public class HemisphereInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.IHemisphereInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;

        private double CenterXField;

        private double CenterYField;

        private double RadiusXField;

        private double RadiusYField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double CenterX
        {
            get
            {
                return this.CenterXField;
            }
            set
            {
                this.CenterXField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double CenterY
        {
            get
            {
                return this.CenterYField;
            }
            set
            {
                this.CenterYField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double RadiusX
        {
            get
            {
                return this.RadiusXField;
            }
            set
            {
                this.RadiusXField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public double RadiusY
        {
            get
            {
                return this.RadiusYField;
            }
            set
            {
                this.RadiusYField = value;
            }
        }
    }
}
