/*
 * Bundles the settings sent when a recording storage is created or updated through
 * MediaStorageServiceClient: encryption method, signing flag, size limit, retention, space figures
 * and custom properties. The instance is passed to the service unchanged, so the values set here
 * are what the service sees, and no property checks its input. ExtensionData keeps members this
 * class does not declare, so reading an object, changing one property and sending it back does not
 * lose them.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="RecordingStorageOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RecordingStorageOptions : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private CustomPropertyInfo[] CustomPropertiesField;
        
        /// <summary>
        /// EncryptionMethod is an enum, so a missing element leaves the enum value 0.
        /// </summary>
        private EncryptionMethod EncryptionField;
        
        /// <summary>
        /// MaxSize is a long, but SpaceAvailable and SpaceUsed are ints, so those two figures
        /// cannot exceed 2,147,483,647 whatever their unit.
        /// </summary>
        private long MaxSizeField;
        
        private int RetainMinutesField;
        
        /// <summary>
        /// False by default when the element is absent.
        /// </summary>
        private bool SigningField;
        
        private int SpaceAvailableField;
        
        private int SpaceUsedField;
		
        /// <summary>
        /// Declared ahead of the data members, but its place in the class has no effect on the
        /// wire; DataContractSerializer orders members without an Order alphabetically.
        /// </summary>
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public CustomPropertyInfo[] CustomProperties {
            get {
                return this.CustomPropertiesField;
            }
            set {
                this.CustomPropertiesField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public EncryptionMethod Encryption {
            get {
                return this.EncryptionField;
            }
            set {
                this.EncryptionField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long MaxSize {
            get {
                return this.MaxSizeField;
            }
            set {
                this.MaxSizeField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int RetainMinutes {
            get {
                return this.RetainMinutesField;
            }
            set {
                this.RetainMinutesField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Signing {
            get {
                return this.SigningField;
            }
            set {
                this.SigningField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int SpaceAvailable {
            get {
                return this.SpaceAvailableField;
            }
            set {
                this.SpaceAvailableField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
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
