/*
 * Carries alarm service errors in two forms: an exception that is raised in process and a
 * data-contract fault that is serialized. Both hold the same pair of values, a text description
 * and an AlarmFaultType reason. The contract names and namespaces set the names used on the wire.
 */
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.Infrastructure.Repository
{
    public class AlarmServiceFaultException : System.Exception
    {
        private string _errorDescription;
        private AlarmFaultType _faultType;

        public string ErrorDescription
        {
            get => _errorDescription;
            set => _errorDescription = value;
        }

        public AlarmFaultType ErrorReason 
        {
            get => _faultType;
            set => _faultType = value;
        }

        /// <summary>
        /// The description also becomes the base Message. Because the ErrorDescription setter is
        /// public, it can later differ from Message.
        /// </summary>
        public AlarmServiceFaultException(string errorDescription, AlarmFaultType errorReason) : base(errorDescription)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }

        public AlarmServiceFaultException(string errorDescription, AlarmFaultType errorReason, System.Exception innerException) : base(errorDescription, innerException)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }

    [DataContract(Name = "AlarmServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmServiceFault : IExtensibleDataObject
    {
        private string _errorDescription;
        private AlarmFaultType _faultType;

        protected ExtensionDataObject _extensionData;

        [DataMember]
        public string ErrorDescription
        {
            get => _errorDescription;
            set => _errorDescription = value;
        }

        [DataMember]
        public AlarmFaultType ErrorReason
        {
            get => _faultType;
            set => _faultType = value;
        }

        /// <summary>
        /// Keeps members the contract does not declare, so they survive a deserialize and
        /// reserialize round trip.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData
        {
            get => _extensionData;
            set => _extensionData = value;
        }

        public AlarmServiceFault(string errorDescription, AlarmFaultType errorReason)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }

    [DataContract(Name = "AlarmFaultType", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum AlarmFaultType
    {
        [EnumMember] UnknownSession = 0,
        [EnumMember] Unknown = 1,
        [EnumMember] DbRead = 2,
        [EnumMember] Read = 3,
        [EnumMember] DbConnection = 4,
        [EnumMember] Serialization = 5,
        [EnumMember] DbWrite = 6,
        [EnumMember] DbUpdate = 7,
        [EnumMember] InvalidAuthentication = 8
    }
}
