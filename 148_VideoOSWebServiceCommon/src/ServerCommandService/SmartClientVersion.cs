/*
 * Describes a Smart Client version as returned by the client's GetSmartClientVersion() and
 * CheckSmartClientVersion(major, minor, revision). Major and Minor are ints and Revision is a
 * string, matching the parameter types of CheckSmartClientVersion, so the three can be passed
 * straight back. Upgrade details, when present, sit in the nested UpgradeInfo.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="SmartClientVersion", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("SmartClientVersion: DisplayName={DisplayName}, Major={Major}, Minor={Minor}, Revision={Revision}, Token={Token}")]
    public class SmartClientVersion {
        
        private int MajorField;
        
        private int MinorField;
        
        /// <summary>
        /// A string, so it compares as text: "12" sorts before "9". Numeric ordering needs parsing
        /// first.
        /// </summary>
        private string RevisionField;
        
        /// <summary>
        /// Beta is an int, not a bool, and this class gives no meaning to particular values.
        /// </summary>
        private int BetaField;
        
        /// <summary>
        /// An independent flag that nothing ties to UpgradeInfo being set, so code acting on it
        /// should check UpgradeInfo for null.
        /// </summary>
        private bool ForceUpgradeField;
        
        private string DisplayNameField;
        
        /// <summary>
        /// Null when the reply omits it, since no constructor runs during deserialization to create
        /// one.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.UpgradeInfo UpgradeInfoField;
        
        [DataMemberAttribute()]
        public int Major {
            get {
                return this.MajorField;
            }
            set {
                this.MajorField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int Minor {
            get {
                return this.MinorField;
            }
            set {
                this.MinorField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string Revision {
            get {
                return this.RevisionField;
            }
            set {
                this.RevisionField = value;
            }
        }
        
        [DataMemberAttribute()]
        public int Beta {
            get {
                return this.BetaField;
            }
            set {
                this.BetaField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool ForceUpgrade {
            get {
                return this.ForceUpgradeField;
            }
            set {
                this.ForceUpgradeField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string DisplayName {
            get {
                return this.DisplayNameField;
            }
            set {
                this.DisplayNameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public VideoOS.WebService.Common.ServerCommandService.UpgradeInfo UpgradeInfo {
            get {
                return this.UpgradeInfoField;
            }
            set {
                this.UpgradeInfoField = value;
            }
        }
    }
}
