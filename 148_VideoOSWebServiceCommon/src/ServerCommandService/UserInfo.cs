/*
 * Identifies the user behind a token, as returned by the client's GetUserInfo(token).
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="UserInfo", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("UserInfo: {name} ({sid})")]
    public class UserInfo {
        
        private string nameField;
        
        private string sidField;
        
        /// <summary>
        /// DataMember sets no Name, so the lowercase property names are also the XML element names.
        /// Renaming a property to Name or Sid would stop it from matching the server's reply.
        /// </summary>
        [DataMemberAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string sid {
            get {
                return this.sidField;
            }
            set {
                this.sidField = value;
            }
        }
    }
}
