/*
 * One key/value string pair from ConfigurationInfo.ServerOptions.
 */
namespace VideoOS.WebService.Common.ServerCommandService {
    using System.Runtime.Serialization;

    [DataContractAttribute(Name="ServerOption", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
    [System.Diagnostics.DebuggerDisplay("ServerOption: {Key}, {Value}")]
    public sealed class ServerOption {
        
        /// <summary>
        /// Keys are not unique by construction, and Key or Value may be null when the server omits
        /// them, so lookups should handle both cases.
        /// </summary>
        private string KeyField;
        
        private string ValueField;
        
        [DataMemberAttribute()]
        public string Key {
            get {
                return this.KeyField;
            }
            set {
                this.KeyField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string Value {
            get {
                return this.ValueField;
            }
            set {
                this.ValueField = value;
            }
        }
    }
}
