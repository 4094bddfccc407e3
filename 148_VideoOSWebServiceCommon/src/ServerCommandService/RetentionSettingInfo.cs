/*
 * Wraps the RetentionOptions array so that ConfigurationInfo.RetentionSettings can send it as one
 * member. MarkedDataCreate and MarkedDataUpdate take a single RetentionOption of the same type.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="RetentionSettingInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class RetentionSettingInfo {
        
        private RetentionOption[] RetentionOptionsField;
        
        [DataMemberAttribute()]
        public RetentionOption[] RetentionOptions {
            get {
                return this.RetentionOptionsField;
            }
            set {
                this.RetentionOptionsField = value;
            }
        }
    }
}
