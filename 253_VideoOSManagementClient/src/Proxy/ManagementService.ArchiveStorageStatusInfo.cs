/*
 * Reports the archiving state of one archive storage, as returned by GetArchiveStorageStatus on
 * MediaStorageServiceClient: when the last run started and finished, when the next run is
 * scheduled, whether it is a retry, and a progress figure. The class only stores what the service
 * sends and computes nothing. Callers derive any duration themselves, for example
 * ArchivingFinished minus ArchivingStarted.
 */
namespace VideoOS.Management.Client.Proxy {
    
    
    [global::System.Runtime.Serialization.DataContractAttribute(Name="ArchiveStorageStatusInfo", Namespace="http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    public class ArchiveStorageStatusInfo : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private global::System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        /// <summary>
        /// A DateTime defaults to DateTime.MinValue, so a missing element leaves that value rather
        /// than null; check for it before you compute a duration or show a time.
        /// </summary>
        private System.DateTime ArchivingFinishedField;
        
        private System.DateTime ArchivingStartedField;
        
        /// <summary>
        /// False by default, so an absent element reads as not a retry.
        /// </summary>
        private bool IsRetryField;
        
        private System.DateTime NextScheduledField;
        
        /// <summary>
        /// A plain int; this class does not limit it to any range.
        /// </summary>
        private int ProgressField;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ArchivingFinished {
            get {
                return this.ArchivingFinishedField;
            }
            set {
                this.ArchivingFinishedField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ArchivingStarted {
            get {
                return this.ArchivingStartedField;
            }
            set {
                this.ArchivingStartedField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsRetry {
            get {
                return this.IsRetryField;
            }
            set {
                this.IsRetryField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime NextScheduled {
            get {
                return this.NextScheduledField;
            }
            set {
                this.NextScheduledField = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Progress {
            get {
                return this.ProgressField;
            }
            set {
                this.ProgressField = value;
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
