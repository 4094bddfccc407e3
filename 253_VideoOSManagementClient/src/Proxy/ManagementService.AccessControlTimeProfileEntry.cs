/*
 * Carries one pairing of a Sid and an ActionId with a TimeProfileId, plus an IsDefaultTimeProfile
 * flag, as a data contract of the management service. The properties pass values straight to their
 * backing fields with no checks, so null or empty ids go onto the wire unchanged. Members received
 * from the service that this class does not declare survive a read, change and send round trip
 * through ExtensionData.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="AccessControlTimeProfileEntry", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class AccessControlTimeProfileEntry : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ActionIdField;
        
        /// <summary>
        /// A bool cannot be null, so a message that leaves this element out yields false, which
        /// cannot be told apart from an explicit false.
        /// </summary>
        private bool IsDefaultTimeProfileField;
        
        private string SidField;
        
        /// <summary>
        /// Only a string is held here; nothing in this class checks that it names an existing
        /// profile or that it agrees with IsDefaultTimeProfile.
        /// </summary>
        private string TimeProfileIdField;
        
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
        public bool IsDefaultTimeProfile {
            get {
                return this.IsDefaultTimeProfileField;
            }
            set {
                this.IsDefaultTimeProfileField = value;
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
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TimeProfileId {
            get {
                return this.TimeProfileIdField;
            }
            set {
                this.TimeProfileIdField = value;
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
