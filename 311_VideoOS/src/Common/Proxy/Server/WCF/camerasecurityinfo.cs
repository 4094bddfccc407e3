namespace VideoOS.Common.Proxy.Server.WCF
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CameraSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public partial class CameraSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, VideoOS.Platform.SDK.Interface.ICameraSecurityInfo {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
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
        
        /// <remarks/>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkAdd {
            get {
                return this.BookmarkAddField;
            }
            set {
                this.BookmarkAddField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkDelete {
            get {
                return this.BookmarkDeleteField;
            }
            set {
                this.BookmarkDeleteField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkEdit {
            get {
                return this.BookmarkEditField;
            }
            set {
                this.BookmarkEditField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkView {
            get {
                return this.BookmarkViewField;
            }
            set {
                this.BookmarkViewField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse {
            get {
                return this.BrowseField;
            }
            set {
                this.BrowseField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportAvi {
            get {
                return this.ExportAviField;
            }
            set {
                this.ExportAviField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase {
            get {
                return this.ExportDatabaseField;
            }
            set {
                this.ExportDatabaseField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportJpeg {
            get {
                return this.ExportJpegField;
            }
            set {
                this.ExportJpegField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences {
            get {
                return this.GetSequencesField;
            }
            set {
                this.GetSequencesField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live {
            get {
                return this.LiveField;
            }
            set {
                this.LiveField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePatrollingProfiles {
            get {
                return this.ManagePatrollingProfilesField;
            }
            set {
                this.ManagePatrollingProfilesField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePresetLocks {
            get {
                return this.ManagePresetLocksField;
            }
            set {
                this.ManagePresetLocksField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePresets {
            get {
                return this.ManagePresetsField;
            }
            set {
                this.ManagePresetsField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PtzSecurityInfo PtzSecurity {
            get {
                return this.PtzSecurityField;
            }
            set {
                this.PtzSecurityField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaCreate {
            get {
                return this.RestrictedMediaCreateField;
            }
            set {
                this.RestrictedMediaCreateField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaRemove {
            get {
                return this.RestrictedMediaRemoveField;
            }
            set {
                this.RestrictedMediaRemoveField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictedMediaView {
            get {
                return this.RestrictedMediaViewField;
            }
            set {
                this.RestrictedMediaViewField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate {
            get {
                return this.RetentionCreateField;
            }
            set {
                this.RetentionCreateField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove {
            get {
                return this.RetentionRemoveField;
            }
            set {
                this.RetentionRemoveField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView {
            get {
                return this.RetentionViewField;
            }
            set {
                this.RetentionViewField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings {
            get {
                return this.RetrieveEdgeRecordingsField;
            }
            set {
                this.RetrieveEdgeRecordingsField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartSearch {
            get {
                return this.SmartSearchField;
            }
            set {
                this.SmartSearchField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording {
            get {
                return this.StartRecordingField;
            }
            set {
                this.StartRecordingField = value;
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording {
            get {
                return this.StopRecordingField;
            }
            set {
                this.StopRecordingField = value;
            }
        }

        #region Explicit interface implementation for interface VideoOS.Platform.SDK.Interface.ICameraSecurityInfo
        VideoOS.Platform.SDK.Interface.IPtzSecurityInfo VideoOS.Platform.SDK.Interface.ICameraSecurityInfo.PtzSecurity
        {
            get
            {
                return PtzSecurity;
            }
            set
            {
                PtzSecurity = (PtzSecurityInfo)value;
            }
        }
        #endregion
    }
}
