/*
 * Describes the session returned by the client's Login(instanceId, currentToken): the token
 * string, when it was registered, and how long it lives. Unlike most contracts here, the class is
 * not sealed. DataContractSerializer still reads a subtype only when that subtype is declared as a
 * known type.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;
    
    
    [DataContractAttribute(Name="LoginInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("LoginInfo: RegistrationTime={RegistrationTime}, TimeToLive={TimeToLive}, TimeToLiveLimited={TimeToLiveLimited}, Token={Token}")]
    public class LoginInfo {
        
        private string TokenField;
        
        private System.DateTime RegistrationTimeField;
        
        /// <summary>
        /// A TimeDuration counted in microseconds, so a 30-minute lifetime arrives as
        /// 1,800,000,000. It is null if the server omits it.
        /// </summary>
        private TimeDuration TimeToLiveField;
        
        private bool TimeToLiveLimitedField;
        
        [DataMemberAttribute()]
        public string Token {
            get {
                return this.TokenField;
            }
            set {
                this.TokenField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.DateTime RegistrationTime {
            get {
                return this.RegistrationTimeField;
            }
            set {
                this.RegistrationTimeField = value;
            }
        }
        
        [DataMemberAttribute()]
        public TimeDuration TimeToLive {
            get {
                return this.TimeToLiveField;
            }
            set {
                this.TimeToLiveField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool TimeToLiveLimited {
            get {
                return this.TimeToLiveLimitedField;
            }
            set {
                this.TimeToLiveLimitedField = value;
            }
        }
    }
}
