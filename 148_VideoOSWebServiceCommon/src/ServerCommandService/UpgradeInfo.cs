/*
 * Holds a host, port, path and message, nested in SmartClientVersion.UpgradeInfo. The three
 * address parts are separate members, and the class builds no URI, so a caller must combine them
 * itself.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="UpgradeInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("UpgradeInfo: {Hostname}, {Port}, {Path}")]
    public class UpgradeInfo {
        
        private string HostnameField;
        
        /// <summary>
        /// An int with no range check, so values outside 0–65535 pass through, and UriBuilder
        /// rejects ports above 65535. It is 0 when absent.
        /// </summary>
        private int PortField;
        
        /// <summary>
        /// Stored as received; a leading slash is neither added nor removed here.
        /// </summary>
        private string PathField;
        
        private string MessageField;
        
        [DataMemberAttribute()]
        public string Hostname {
            get {
                return this.HostnameField;
            }
            set {
                this.HostnameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int Port {
            get {
                return this.PortField;
            }
            set {
                this.PortField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string Path {
            get {
                return this.PathField;
            }
            set {
                this.PathField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                this.MessageField = value;
            }
        }
    }
}
