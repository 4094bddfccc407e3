namespace VideoOS.EventServer.Communication.AccessControl.Client {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="SearchGroup", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class SearchGroup : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private LogicalOperator GroupOperatorField;
        
        private SearchElement[] SearchElementsField;
        
        private SearchGroup[] SearchGroupsField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public LogicalOperator GroupOperator {
            get {
                return this.GroupOperatorField;
            }
            set {
                this.GroupOperatorField = value;
            }
        }
        
        [DataMemberAttribute()]
        public SearchElement[] SearchElements {
            get {
                return this.SearchElementsField;
            }
            set {
                this.SearchElementsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public SearchGroup[] SearchGroups {
            get {
                return this.SearchGroupsField;
            }
            set {
                this.SearchGroupsField = value;
            }
        }
    }
}
