/*
 * One license record from ConfigurationInfo.Licenses: a Guid identifier plus a Data string that
 * the class stores without parsing.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="LicenseInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class LicenseInfo {
        
        private System.Guid LicenseIdField;
        
        /// <summary>
        /// Kept as an opaque string with no parsing or length check. An absent element leaves null.
        /// </summary>
        private string DataField;
        
        [DataMemberAttribute()]
        public System.Guid LicenseId {
            get {
                return this.LicenseIdField;
            }
            set {
                this.LicenseIdField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string Data {
            get {
                return this.DataField;
            }
            set {
                this.DataField = value;
            }
        }
    }
}
