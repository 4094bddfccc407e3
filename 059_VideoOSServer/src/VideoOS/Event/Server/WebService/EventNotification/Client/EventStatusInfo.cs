namespace VideoOS.Event.Server.WebService.EventNotification.Client
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using VideoOS.Event.Server.WebService.EventNotification.Client;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="EventStatusInfo", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.EventServer.WebService.Ev" +
        "entNotification")]
    public partial class EventStatusInfo : StatusBaseInfo {
        
        private System.Guid EventIdField;
        
        private System.Collections.Generic.KeyValuePair<string, string>[] MetadataField;
        
        private System.Guid SourceIdField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid EventId {
            get {
                return this.EventIdField;
            }
            set {
                this.EventIdField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.KeyValuePair<string, string>[] Metadata {
            get {
                return this.MetadataField;
            }
            set {
                this.MetadataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SourceId {
            get {
                return this.SourceIdField;
            }
            set {
                this.SourceIdField = value;
            }
        }
    }
}
