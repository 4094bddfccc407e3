namespace VideoOS.Common.UserAuthentication.ServerCommandServiceProxy {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MetadataDeviceSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public class MetadataDeviceSecurityInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool BrowseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ExportDatabaseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool GetSequencesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LiveField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RetentionCreateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RetentionRemoveField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RetentionViewField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool RetrieveEdgeRecordingsField;
        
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
