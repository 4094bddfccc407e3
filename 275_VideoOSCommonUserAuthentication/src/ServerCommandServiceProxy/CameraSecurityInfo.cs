namespace VideoOS.Common.UserAuthentication.ServerCommandServiceProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="CameraSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class CameraSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool BookmarkAddField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool BookmarkDeleteField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool BookmarkEditField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool BookmarkViewField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool BrowseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ExportAviField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ExportDatabaseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ExportJpegField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool GetSequencesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LiveField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ManagePatrollingProfilesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ManagePresetLocksField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ManagePresetsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private PtzSecurityInfo PtzSecurityField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RetentionCreateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RetentionRemoveField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RetentionViewField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RetrieveEdgeRecordingsField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SmartSearchField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool StartRecordingField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool StopRecordingField;
        
        [global::System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkAdd {
            get {
                return this.BookmarkAddField;
            }
            set {
                if ((this.BookmarkAddField.Equals(value) != true)) {
                    this.BookmarkAddField = value;
                    this.RaisePropertyChanged("BookmarkAdd");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkDelete {
            get {
                return this.BookmarkDeleteField;
            }
            set {
                if ((this.BookmarkDeleteField.Equals(value) != true)) {
                    this.BookmarkDeleteField = value;
                    this.RaisePropertyChanged("BookmarkDelete");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkEdit {
            get {
                return this.BookmarkEditField;
            }
            set {
                if ((this.BookmarkEditField.Equals(value) != true)) {
                    this.BookmarkEditField = value;
                    this.RaisePropertyChanged("BookmarkEdit");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool BookmarkView {
            get {
                return this.BookmarkViewField;
            }
            set {
                if ((this.BookmarkViewField.Equals(value) != true)) {
                    this.BookmarkViewField = value;
                    this.RaisePropertyChanged("BookmarkView");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Browse {
            get {
                return this.BrowseField;
            }
            set {
                if ((this.BrowseField.Equals(value) != true)) {
                    this.BrowseField = value;
                    this.RaisePropertyChanged("Browse");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportAvi {
            get {
                return this.ExportAviField;
            }
            set {
                if ((this.ExportAviField.Equals(value) != true)) {
                    this.ExportAviField = value;
                    this.RaisePropertyChanged("ExportAvi");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportDatabase {
            get {
                return this.ExportDatabaseField;
            }
            set {
                if ((this.ExportDatabaseField.Equals(value) != true)) {
                    this.ExportDatabaseField = value;
                    this.RaisePropertyChanged("ExportDatabase");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExportJpeg {
            get {
                return this.ExportJpegField;
            }
            set {
                if ((this.ExportJpegField.Equals(value) != true)) {
                    this.ExportJpegField = value;
                    this.RaisePropertyChanged("ExportJpeg");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool GetSequences {
            get {
                return this.GetSequencesField;
            }
            set {
                if ((this.GetSequencesField.Equals(value) != true)) {
                    this.GetSequencesField = value;
                    this.RaisePropertyChanged("GetSequences");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Live {
            get {
                return this.LiveField;
            }
            set {
                if ((this.LiveField.Equals(value) != true)) {
                    this.LiveField = value;
                    this.RaisePropertyChanged("Live");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePatrollingProfiles {
            get {
                return this.ManagePatrollingProfilesField;
            }
            set {
                if ((this.ManagePatrollingProfilesField.Equals(value) != true)) {
                    this.ManagePatrollingProfilesField = value;
                    this.RaisePropertyChanged("ManagePatrollingProfiles");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePresetLocks {
            get {
                return this.ManagePresetLocksField;
            }
            set {
                if ((this.ManagePresetLocksField.Equals(value) != true)) {
                    this.ManagePresetLocksField = value;
                    this.RaisePropertyChanged("ManagePresetLocks");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ManagePresets {
            get {
                return this.ManagePresetsField;
            }
            set {
                if ((this.ManagePresetsField.Equals(value) != true)) {
                    this.ManagePresetsField = value;
                    this.RaisePropertyChanged("ManagePresets");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PtzSecurityInfo PtzSecurity {
            get {
                return this.PtzSecurityField;
            }
            set {
                if ((object.ReferenceEquals(this.PtzSecurityField, value) != true)) {
                    this.PtzSecurityField = value;
                    this.RaisePropertyChanged("PtzSecurity");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionCreate {
            get {
                return this.RetentionCreateField;
            }
            set {
                if ((this.RetentionCreateField.Equals(value) != true)) {
                    this.RetentionCreateField = value;
                    this.RaisePropertyChanged("RetentionCreate");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionRemove {
            get {
                return this.RetentionRemoveField;
            }
            set {
                if ((this.RetentionRemoveField.Equals(value) != true)) {
                    this.RetentionRemoveField = value;
                    this.RaisePropertyChanged("RetentionRemove");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetentionView {
            get {
                return this.RetentionViewField;
            }
            set {
                if ((this.RetentionViewField.Equals(value) != true)) {
                    this.RetentionViewField = value;
                    this.RaisePropertyChanged("RetentionView");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RetrieveEdgeRecordings {
            get {
                return this.RetrieveEdgeRecordingsField;
            }
            set {
                if ((this.RetrieveEdgeRecordingsField.Equals(value) != true)) {
                    this.RetrieveEdgeRecordingsField = value;
                    this.RaisePropertyChanged("RetrieveEdgeRecordings");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SmartSearch {
            get {
                return this.SmartSearchField;
            }
            set {
                if ((this.SmartSearchField.Equals(value) != true)) {
                    this.SmartSearchField = value;
                    this.RaisePropertyChanged("SmartSearch");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StartRecording {
            get {
                return this.StartRecordingField;
            }
            set {
                if ((this.StartRecordingField.Equals(value) != true)) {
                    this.StartRecordingField = value;
                    this.RaisePropertyChanged("StartRecording");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool StopRecording {
            get {
                return this.StopRecordingField;
            }
            set {
                if ((this.StopRecordingField.Equals(value) != true)) {
                    this.StopRecordingField = value;
                    this.RaisePropertyChanged("StopRecording");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
