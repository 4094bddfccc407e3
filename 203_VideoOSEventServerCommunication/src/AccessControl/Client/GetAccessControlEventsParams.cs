namespace VideoOS.EventServer.Communication.AccessControl.Client {
    using System.Xml.Serialization;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="GetAccessControlEventsParams", Namespace="http://videoos.net/2/EventServerAccessControlCommand")]
    public class GetAccessControlEventsParams : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int PageField;
        
        private int PageSizeField;
        
        private SearchGroup SearchGroupField;
        
        private System.Guid SearchIdField;
        
        private SearchOrders SearchOrdersField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int Page {
            get {
                return this.PageField;
            }
            set {
                this.PageField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int PageSize {
            get {
                return this.PageSizeField;
            }
            set {
                this.PageSizeField = value;
            }
        }
        
        [DataMemberAttribute()]
        public SearchGroup SearchGroup {
            get {
                return this.SearchGroupField;
            }
            set {
                this.SearchGroupField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Guid SearchId {
            get {
                return this.SearchIdField;
            }
            set {
                this.SearchIdField = value;
            }
        }
        
        [DataMemberAttribute()]
        public SearchOrders SearchOrders {
            get {
                return this.SearchOrdersField;
            }
            set {
                this.SearchOrdersField = value;
            }
        }
    }
}
