namespace VideoOS.Management.VmoClient.Proxy {
    /// <summary>
    /// Describes information about a RecordingStorageInfo
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RecordingStorageInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class RecordingStorageInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        /// <summary>
        /// Members the server sends that this contract does not declare are kept here, so they go
        /// back unchanged when the object is sent again.
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// This is set by the server and returned for information. Changing it on the client does
        /// not alter what is stored.
        /// </summary>
        private System.DateTime CreatedDateField;
        
        private string DescriptionField;
        
        /// <summary>
        /// This stays unset when a new storage is being created, because the server assigns the id.
        /// </summary>
        private string IdField;
        
        private bool IsDefaultField;
        
        /// <summary>
        /// Like CreatedDate, this is filled in by the server and is only there to be read.
        /// </summary>
        private System.DateTime LastModifiedField;
        
        private string NameField;
        
        /// <summary>
        /// The path is a location as the recording server sees it. To change it on an existing
        /// storage, use MoveRecordingStorage.
        /// </summary>
        private string PathField;
        
        private VideoOS.Management.VmoClient.Proxy.RecordingStorageOptions RecordingStorageOptionsField;
        
        /// <summary>
        /// Extension data object
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// The date creation that the RecordingStorageInfo object was created, or file deltas
        /// last updated. This field is for informational purposes and can not be used of
        /// make update.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreatedDate {
            get {
                return this.CreatedDateField;
            }
            set {
                this.CreatedDateField = value;
            }
        }
        
        /// <summary>
        /// The description of the new RecordingStorageInfo object
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                this.DescriptionField = value;
            }
        }
        
        /// <summary>
        /// The unique id of the RecordingStorageInfo object being updated or queried. When
        /// creating a new RecordingStorageInfo object the id is not set.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Id {
            get {
                return this.IdField;
            }
            set {
                this.IdField = value;
            }
        }
        
        /// <summary>
        /// The indicator that this is the default Recording Storage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDefault {
            get {
                return this.IsDefaultField;
            }
            set {
                this.IsDefaultField = value;
            }
        }
        
        /// <summary>
        /// The date last modified that the RecordingStorageInfo object was Created, or file
        /// deltas last updated. This field is for informational purposes and can not be used
        /// of make update.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastModified {
            get {
                return this.LastModifiedField;
            }
            set {
                this.LastModifiedField = value;
            }
        }
        
        /// <summary>
        /// The name of the Recording Storage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        /// <summary>
        /// The file path for the Recording Storage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Path {
            get {
                return this.PathField;
            }
            set {
                this.PathField = value;
            }
        }
        
        /// <summary>
        /// The options for the Recording Storage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Management.VmoClient.Proxy.RecordingStorageOptions RecordingStorageOptions {
            get {
                return this.RecordingStorageOptionsField;
            }
            set {
                this.RecordingStorageOptionsField = value;
            }
        }
    }
}
