/*
 * Holds one access control entry exchanged with the management service: a Sid, an ActionId and an
 * AccessDeny flag. DataContractSerializer maps each property marked DataMember to an element with
 * the property's name in the declared namespace, so renaming a property or changing the contract
 * Name or Namespace stops it matching the service. Members this class does not declare are kept in
 * ExtensionData and written back on the next send.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AccessControlEntry", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AccessControlEntry : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Defaults to false, so an entry read from a message that leaves this element out is
        /// treated as not denying.
        /// </summary>
        private bool AccessDenyField;
        
        private string ActionIdField;
        
        private string SidField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AccessDeny {
            get {
                return this.AccessDenyField;
            }
            set {
                this.AccessDenyField = value;
            }
        }
        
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
        public string Sid {
            get {
                return this.SidField;
            }
            set {
                this.SidField = value;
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
