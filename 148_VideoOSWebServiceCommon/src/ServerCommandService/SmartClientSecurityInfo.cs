/*
 * Four independent permission flags for the Smart Client, reached through
 * ConfigurationInfo.ApplicationAccess.SmartClientSecurity.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    /// <summary>
    /// No member is IsRequired, so a flag missing from the reply deserializes as false, which reads
    /// the same as an explicit denial. Nothing here makes one flag imply another; Setup does not
    /// imply Live, for example.
    /// </summary>
    [DataContractAttribute(Name="SmartClientSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("SmartClientSecurityInfo: Live={SmartClientLive}, Browse={SmartClientBrowse}, Setup={SmartClientSetup}, Report={SmartClientReport}")]
    public sealed class SmartClientSecurityInfo {
        
        /// <summary>
        /// These bools need no null check, unlike the two objects above them in the access path,
        /// either of which may be null.
        /// </summary>
        private bool SmartClientLiveField;
        
        private bool SmartClientBrowseField;
        
        private bool SmartClientSetupField;
        
        private bool SmartClientReportField;
        
        [DataMemberAttribute()]
        public bool SmartClientLive {
            get {
                return this.SmartClientLiveField;
            }
            set {
                this.SmartClientLiveField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool SmartClientBrowse {
            get {
                return this.SmartClientBrowseField;
            }
            set {
                this.SmartClientBrowseField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool SmartClientSetup {
            get {
                return this.SmartClientSetupField;
            }
            set {
                this.SmartClientSetupField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool SmartClientReport {
            get {
                return this.SmartClientReportField;
            }
            set {
                this.SmartClientReportField = value;
            }
        }
    }
}
