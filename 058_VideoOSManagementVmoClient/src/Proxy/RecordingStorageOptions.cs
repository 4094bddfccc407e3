namespace VideoOS.Management.VmoClient.Proxy {
    /// <summary>
    /// Describes information about a RecordingStorageOptions
    /// </summary>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="RecordingStorageOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    public partial class RecordingStorageOptions : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        /// <summary>
        /// Members the server sends that are not declared here are kept, so they survive a round
        /// trip back to the server.
        /// </summary>
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private VideoOS.Management.Client.Proxy.CustomPropertyInfo[] CustomPropertiesField;
        
        private VideoOS.Management.Client.Proxy.EncryptionMethod EncryptionField;
        
        /// <summary>
        /// MaxSize is a long, while SpaceAvailable and SpaceUsed are int. Sums or comparisons
        /// between them should be done in long so large values do not overflow.
        /// </summary>
        private long MaxSizeField;
        
        /// <summary>
        /// RetainMinutes counts minutes, so a week is 7 × 24 × 60 = 10080.
        /// </summary>
        private int RetainMinutesField;
        
        private bool SigningField;
        
        /// <summary>
        /// Because this is an int, a value sent by the server larger than Int32.MaxValue fails
        /// during deserialization instead of being cut short.
        /// </summary>
        private int SpaceAvailableField;
        
        private int SpaceUsedField;
        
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
        /// The custom properties for the Recording Storage Options
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Management.Client.Proxy.CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        /// <summary>
        /// The type of encryption for the Recording Storage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public VideoOS.Management.Client.Proxy.EncryptionMethod Encryption {
            get {
                return this.EncryptionField;
            }
            set {
                this.EncryptionField = value;
            }
        }
        
        /// <summary>
        /// The maximum size of the Recording Storage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long MaxSize {
            get {
                return this.MaxSizeField;
            }
            set {
                this.MaxSizeField = value;
            }
        }
        
        /// <summary>
        /// The number of media minutes to retained to
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RetainMinutes {
            get {
                return this.RetainMinutesField;
            }
            set {
                this.RetainMinutesField = value;
            }
        }
        
        /// <summary>
        /// The indicator to enable digital signing of the media
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Signing {
            get {
                return this.SigningField;
            }
            set {
                this.SigningField = value;
            }
        }
        
        /// <summary>
        /// The space available in the Recording Storage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SpaceAvailable {
            get {
                return this.SpaceAvailableField;
            }
            set {
                this.SpaceAvailableField = value;
            }
        }
        
        /// <summary>
        /// The space used in the Recording Storage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SpaceUsed {
            get {
                return this.SpaceUsedField;
            }
            set {
                this.SpaceUsedField = value;
            }
        }
    }
}
