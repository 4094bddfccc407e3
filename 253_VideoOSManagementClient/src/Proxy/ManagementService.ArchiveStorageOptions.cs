/*
 * Bundles the settings sent when an archive storage is created or updated: schedule, size limit,
 * retention, frame rate reduction and custom properties. MediaStorageServiceClient passes an
 * instance unchanged to CreateArchiveStorage and UpdateArchiveStorage, so whatever the caller sets
 * here is what the service receives. Every property is a bare field with no range checks, so any
 * validation happens on the service side.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ArchiveStorageOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ArchiveStorageOptions : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Held as an opaque string; this class does not interpret its format.
        /// </summary>
        private string ArchiveScheduleField;
        
        /// <summary>
        /// May be null when the service leaves the element out, so check before iterating;
        /// DataContractSerializer writes a null array and an empty array differently.
        /// </summary>
        private CustomPropertyInfo[] CustomPropertiesField;
        
        /// <summary>
        /// MediaStorageServiceClient also has a separate EnableFramerateReduction call that takes
        /// only an archive storage id and a flag.
        /// </summary>
        private bool FramerateReductionEnabledField;
        
        /// <summary>
        /// A long, so sizes above the int limit of 2,147,483,647 still fit.
        /// </summary>
        private long MaxSizeField;
        
        /// <summary>
        /// Zero is the default when the element is absent.
        /// </summary>
        private int RetainMinutesField;
        
        private double TargetFramerateField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ArchiveSchedule {
            get {
                return this.ArchiveScheduleField;
            }
            set {
                this.ArchiveScheduleField = value;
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
        public bool FramerateReductionEnabled {
            get {
                return this.FramerateReductionEnabledField;
            }
            set {
                this.FramerateReductionEnabledField = value;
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
        public double TargetFramerate {
            get {
                return this.TargetFramerateField;
            }
            set {
                this.TargetFramerateField = value;
            }
        }
		
        public global::System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
    }
}
