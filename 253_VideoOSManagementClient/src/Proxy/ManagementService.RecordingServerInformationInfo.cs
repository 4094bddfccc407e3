/*
 * Holds the machine description returned by
 * RecordingServerServiceClient.GetRecordingServerInformation: computer name, operating system
 * fields, processor, core count, physical memory, language and a list of disk usage per path. The
 * object is filled from one response and is not refreshed; calling the service again yields a new
 * instance. The properties store values without checks, and ExtensionData keeps any members this
 * class does not declare.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="RecordingServerInformationInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RecordingServerInformationInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ComputerNameField;
        
        /// <summary>
        /// Defaults to 0 when the element is missing, so zero can mean the value was not reported.
        /// </summary>
        private int CoresField;
        
        /// <summary>
        /// Holds one RecordingServerDiskUsageInfo per reported path; it may be null, so guard
        /// before iterating or reading Length.
        /// </summary>
        private RecordingServerDiskUsageInfo[] DiskUsageField;
        
        /// <summary>
        /// Kept as a string; this class does not turn it into a CultureInfo.
        /// </summary>
        private string LanguageField;
        
        /// <summary>
        /// OSBuild, OSName and OSServicePack are separate strings kept exactly as received; nothing
        /// here parses or compares builds.
        /// </summary>
        private string OSBuildField;
        
        private string OSNameField;
        
        private string OSServicePackField;
        
        /// <summary>
        /// A long whose unit is not stated here; dividing by 1,073,741,824 gives gibibytes only if
        /// the value is in bytes.
        /// </summary>
        private long PhysicalMemoryField;
        
        /// <summary>
        /// Free text as sent by the service; not parsed here.
        /// </summary>
        private string ProcessorField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ComputerName {
            get {
                return this.ComputerNameField;
            }
            set {
                this.ComputerNameField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Cores {
            get {
                return this.CoresField;
            }
            set {
                this.CoresField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public RecordingServerDiskUsageInfo[] DiskUsage {
            get {
                return this.DiskUsageField;
            }
            set {
                this.DiskUsageField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Language {
            get {
                return this.LanguageField;
            }
            set {
                this.LanguageField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OSBuild {
            get {
                return this.OSBuildField;
            }
            set {
                this.OSBuildField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OSName {
            get {
                return this.OSNameField;
            }
            set {
                this.OSNameField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string OSServicePack {
            get {
                return this.OSServicePackField;
            }
            set {
                this.OSServicePackField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long PhysicalMemory {
            get {
                return this.PhysicalMemoryField;
            }
            set {
                this.PhysicalMemoryField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Processor {
            get {
                return this.ProcessorField;
            }
            set {
                this.ProcessorField = value;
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
