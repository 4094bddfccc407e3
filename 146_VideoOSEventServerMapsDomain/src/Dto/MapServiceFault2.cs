/*
 * Carries a map service error as a data contract in which both the description and the reason are
 * plain strings, in contrast to MapServiceFault, which types the reason as MapFaultType. It has
 * its own contract name and namespace, so the two fault contracts stay distinct on the wire.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
	using System.Runtime.Serialization;
	
	
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MapServiceFault2", Namespace="http://videoos.net/2/EventServerMapCommand")]
    public partial class MapServiceFault2 : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private string _errorDescription;
        
        /// <summary>
        /// Free text, so any reason value is accepted; nothing here checks it against MapFaultType.
        /// </summary>
        private string _errorReason;
        
        private global::System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorDescription {
            get {
                return this._errorDescription;
            }
            set {
                this._errorDescription = value;
            }
        }
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorReason {
            get {
                return this._errorReason;
            }
            set {
                this._errorReason = value;
            }
        }

        public virtual global::System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this._extensionData;
            }
            set
            {
                this._extensionData = value;
            }
        }

        /// <summary>
        /// Writes the fields directly; null for either argument is stored and serialized as a nil
        /// member.
        /// </summary>
        public MapServiceFault2(string errorDescription, string errorReason)
        {
            _errorDescription = errorDescription;
            _errorReason = errorReason;
        }
    }
}
