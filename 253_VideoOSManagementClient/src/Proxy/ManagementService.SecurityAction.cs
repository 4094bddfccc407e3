/*
 * Pairs an ActionId with a DisplayName as a data contract of the management service.
 * AccessControlEntry and AccessControlTimeProfileEntry also carry an ActionId string, so a caller
 * can match on that value to show a DisplayName next to those entries.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="SecurityAction", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SecurityAction : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ActionIdField;
        
        /// <summary>
        /// Kept as sent; this class does not localise it or fall back to another value when it is
        /// null.
        /// </summary>
        private string DisplayNameField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ActionId {
            get {
                return this.ActionIdField;
            }
            set {
                this.ActionIdField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                this.DisplayNameField = value;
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
