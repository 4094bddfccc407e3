/*
 * Holds two strings about the web server of a recording server, WebServerUri and
 * WebServerUriConfiguration, as a data contract of the management service. Both are kept as
 * strings rather than Uri, so malformed or relative values are not rejected here. Callers who need
 * a parsed address can convert with Uri.TryCreate.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="RecordingServerWebServer", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class RecordingServerWebServer : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// Null when the element is omitted.
        /// </summary>
        private string WebServerUriField;
        
        /// <summary>
        /// Separate from WebServerUri and not derived from it, so the two can differ.
        /// </summary>
        private string WebServerUriConfigurationField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string WebServerUri {
            get {
                return this.WebServerUriField;
            }
            set {
                this.WebServerUriField = value;
            }
        }

        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string WebServerUriConfiguration
        {
            get
            {
                return this.WebServerUriConfigurationField;
            }
            set
            {
                this.WebServerUriConfigurationField = value;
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
