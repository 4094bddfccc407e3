/*
 * Carries the scan settings of a recording server: ScanRanges as a single string and
 * ScanRangeWarning as an int. The class does not parse the ranges string, so any format rules are
 * up to whoever produces or reads it. Unknown members round-trip through ExtensionData.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="RecordingServerScanning", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RecordingServerScanning : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Defaults to 0 when absent from a message; this class attaches no meaning to particular
        /// values.
        /// </summary>
        private int ScanRangeWarningField;
        
        /// <summary>
        /// Null if the element is omitted.
        /// </summary>
        private string ScanRangesField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ScanRangeWarning {
            get {
                return this.ScanRangeWarningField;
            }
            set {
                this.ScanRangeWarningField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ScanRanges {
            get {
                return this.ScanRangesField;
            }
            set {
                this.ScanRangesField = value;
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
