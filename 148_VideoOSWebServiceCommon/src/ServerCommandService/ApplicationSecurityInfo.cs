/*
 * Wraps the Smart Client permission flags so that ConfigurationInfo.ApplicationAccess can carry
 * them as one serialized member. The DataContract name and namespace fix the XML element that the
 * server's reply must use.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="ApplicationSecurityInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class ApplicationSecurityInfo {
        
        private SmartClientSecurityInfo SmartClientSecurityField;
        
        [DataMemberAttribute()]
        public SmartClientSecurityInfo SmartClientSecurity {
            get {
                return this.SmartClientSecurityField;
            }
            set {
                this.SmartClientSecurityField = value;
            }
        }
    }
}
