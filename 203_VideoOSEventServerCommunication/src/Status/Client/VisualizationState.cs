namespace VideoOS.EventServer.Communication.Status.Client {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="VisualizationState", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public class VisualizationState : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.DateTime TimestampField;
        
        private string VisualizationField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Timestamp {
            get {
                return this.TimestampField;
            }
            set {
                this.TimestampField = value;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Visualization {
            get {
                return this.VisualizationField;
            }
            set {
                this.VisualizationField = value;
            }
        }
    }
}
