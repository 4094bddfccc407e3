/*
 * Defines the status service's fault in two forms. The first is a serializable data contract
 * carrying an error description and a fault reason. The second is an exception carrying the same
 * two values, for code that throws them.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.StatusDto
{
    /// <summary>
    /// The contract name and namespace form the serialized identity, so changing them breaks
    /// compatibility with existing clients.
    /// </summary>
    [DataContract(Name = "StatusServiceFault", Namespace = "http://mapserver.example/2/MapServerStatusCommand")]
    public class StatusServiceFault : IExtensibleDataObject
    {
        private string _errorDescription;
        private StatusFaultType _faultType;
        private ExtensionDataObject _extensionData;

        [DataMember]
        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        [DataMember]
        public StatusFaultType ErrorReason
        {
            get { return _faultType; }
            set { _faultType = value; }
        }

        /// <summary>
        /// This is not a DataMember; DataContractSerializer uses this IExtensibleDataObject slot to
        /// keep members it does not recognise, so they survive a deserialize-then-serialize round
        /// trip.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get { return _extensionData; }
            set { _extensionData = value; }
        }

        public StatusServiceFault(string errorDescription, StatusFaultType errorReason)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }

    public class StatusServiceFaultException : Exception
    {
        private string _errorDescription;
        private StatusFaultType _faultType;

        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }
        public StatusFaultType ErrorReason
        {
            get { return _faultType; }
            set { _faultType = value; }
        }

        /// <summary>
        /// The description also becomes the exception's Message, while ErrorReason keeps the typed
        /// reason for callers that need to map it.
        /// </summary>
        public StatusServiceFaultException(string errorDescription, StatusFaultType errorReason)
            : base(errorDescription)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }
}
