#pragma warning disable 1591

namespace VideoOS.EventServer.Communication.Configuration {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="GeneralSettings", Namespace="http://videoos.net/2/CentralServerConfigurationCommand")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class GeneralSettings : System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int daysToKeepClosedField;
        
        private int daysToKeepEventsField;
        
        private int daysToKeepLogsField;
        
        private int daysToKeepOtherField;
        
        private bool traceField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DaysToKeepClosed {
            get {
                return this.daysToKeepClosedField;
            }
            set {
                this.daysToKeepClosedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DaysToKeepEvents {
            get {
                return this.daysToKeepEventsField;
            }
            set {
                this.daysToKeepEventsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DaysToKeepLogs {
            get {
                return this.daysToKeepLogsField;
            }
            set {
                this.daysToKeepLogsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DaysToKeepOther {
            get {
                return this.daysToKeepOtherField;
            }
            set {
                this.daysToKeepOtherField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Trace {
            get {
                return this.traceField;
            }
            set {
                this.traceField = value;
            }
        }
    }
}
#pragma warning restore 1591
