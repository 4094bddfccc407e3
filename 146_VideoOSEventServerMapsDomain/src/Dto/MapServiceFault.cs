/*
 * Carries a map service error as a data contract: a text description and a MapFaultType reason.
 * The reason is kept in a field named _faultType but is serialized under the property name
 * ErrorReason. MapServiceFaultException holds the same pair as an exception.
 */
namespace VideoOS.EventServer.Maps.Domain.Dto
{
    using System.Runtime.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MapServiceFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.Central.Server")]
    public partial class MapServiceFault : object, global::System.Runtime.Serialization.IExtensibleDataObject {
        
        private string _errorDescription;

        /// <summary>
        /// If a message omits ErrorReason, this field keeps the enum's zero value.
        /// </summary>
        private global::VideoOS.EventServer.Maps.Domain.Dto.MapFaultType _faultType;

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
        public global::VideoOS.EventServer.Maps.Domain.Dto.MapFaultType ErrorReason {
            get {
                return this._faultType;
            }
            set {
                this._faultType = value;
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
        /// The only constructor takes both values; there is no parameterless one, which
        /// DataContractSerializer does not need because it does not run constructors when it
        /// deserializes.
        /// </summary>
        public MapServiceFault(string errorDescription, MapFaultType errorReason)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }
}
