/*
 * Carries an intercommunication error as a WCF data contract: a free-text description plus an
 * IntercommunicationFaultType category. Through IExtensibleDataObject, unknown members are kept in
 * ExtensionData during deserialization and written back on serialization.
 */
using System.Runtime.Serialization;

namespace VideoOS.EventServer.WebService.Intercommunication
{
    /// <summary>
    /// Peers match this Name and Namespace on the wire, so changing either breaks compatibility.
    /// </summary>
    [DataContract(Name = "IntercommunicationServiceFault",
        Namespace = "http://videoos.net/2/CentralServerInterCommunicationCommand")]
    public class IntercommunicationServiceFault : IExtensibleDataObject
    {
        /// <summary>
        /// Description of why an error occurred.
        /// </summary>
        [DataMember]
        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        /// <summary>
        /// Simple identifier describing the category of error that occurred.
        /// </summary>
        [DataMember]
        public IntercommunicationFaultType ErrorReason
        {
            get { return _faultType; }
            set { _faultType = value; }
        }

        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }
        private ExtensionDataObject _extensionData;

        private string _errorDescription;
        private IntercommunicationFaultType _faultType;

        /// <summary>
        /// DataContractSerializer does not call this constructor when deserializing; it sets the
        /// DataMember properties instead.
        /// </summary>
        public IntercommunicationServiceFault(string errorDescription, IntercommunicationFaultType errorReason)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }
}
