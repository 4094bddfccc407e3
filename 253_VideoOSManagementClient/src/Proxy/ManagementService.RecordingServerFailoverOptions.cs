/*
 * Carries the failover settings of a recording server: a failover host name, id and port, and the
 * primary and secondary failover groups. Values pass unchecked between the caller and the
 * serializer. Members this class does not declare are kept in ExtensionData, so sending back an
 * object that was read does not drop them.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="RecordingServerFailoverOptions", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RecordingServerFailoverOptions : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// FailoverHostName and FailoverId are separate fields, and this class does not keep them
        /// in step.
        /// </summary>
        private string FailoverHostNameField;
        
        private string FailoverIdField;
        
        /// <summary>
        /// An int that defaults to 0 when absent; nothing here restricts it to a port range such as
        /// 1 to 65535.
        /// </summary>
        private int FailoverPortField;
        
        /// <summary>
        /// The primary and secondary groups are independent strings; this class does not stop them
        /// from holding the same value or from being null.
        /// </summary>
        private string PrimaryFailoverGroupField;
        
        private string SecondaryFailoverGroupField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FailoverHostName {
            get {
                return this.FailoverHostNameField;
            }
            set {
                this.FailoverHostNameField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FailoverId {
            get {
                return this.FailoverIdField;
            }
            set {
                this.FailoverIdField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int FailoverPort {
            get {
                return this.FailoverPortField;
            }
            set {
                this.FailoverPortField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string PrimaryFailoverGroup {
            get {
                return this.PrimaryFailoverGroupField;
            }
            set {
                this.PrimaryFailoverGroupField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SecondaryFailoverGroup {
            get {
                return this.SecondaryFailoverGroupField;
            }
            set {
                this.SecondaryFailoverGroupField = value;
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
