/*
 * Models an alarm-service error as a description plus an AlarmFaultType reason, in two forms.
 * AlarmServiceFault is the serializable data contract: both values are data members, and members
 * it does not declare are kept in ExtensionData. AlarmServiceFaultException carries the same pair
 * as a thrown exception, with the description also used as its Message.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Error handling
    /// </summary>
    [DataContractAttribute(Name = "AlarmServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmServiceFault : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private string _errorDescription;

        private AlarmFaultType _faultType;

        /// <summary>
        /// Holds members the data contract serializer read but this class does not declare, so they
        /// survive a deserialize-then-serialize round trip; it stays null until the serializer sets
        /// it.
        /// </summary>
        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorDescription
        {
            get
            {
                return _errorDescription;
            }
            set
            {
                _errorDescription = value;
            }
        }

        /// <summary>
        /// Serialized under the property name ErrorReason, not the backing field's name, because
        /// the attribute gives no explicit Name.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlarmFaultType ErrorReason
        {
            get
            {
                return _faultType;
            }
            set
            {
                _faultType = value;
            }
        }

        /// <summary>
        /// Not a data member itself; IExtensibleDataObject requires it, and the serializer reads
        /// and writes it directly.
        /// </summary>
        public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData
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
        /// The class has no parameterless constructor; DataContractSerializer creates instances
        /// without running a constructor, so deserialization does not need one.
        /// </summary>
        public AlarmServiceFault(string errorDescription, AlarmFaultType errorReason)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }

    /// <summary>
    /// Error handling
    /// </summary>
    public class AlarmServiceFaultException : Exception
    {
        private string _errorDescription;

        private AlarmFaultType _faultType;

        public string ErrorDescription
        {
            get
            {
                return _errorDescription;
            }
            set
            {
                _errorDescription = value;
            }
        }

        public AlarmFaultType ErrorReason
        {
            get
            {
                return _faultType;
            }
            set
            {
                _faultType = value;
            }
        }

        /// <summary>
        /// Passing the description to the base class makes Message equal ErrorDescription at first;
        /// setting ErrorDescription later changes only the property, not Message.
        /// </summary>
        public AlarmServiceFaultException(string errorDescription, AlarmFaultType errorReason)
            : base(errorDescription)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }

        /// <summary>
        /// Same as the two-argument form, but it also keeps the causing exception as
        /// InnerException.
        /// </summary>
        public AlarmServiceFaultException(string errorDescription, AlarmFaultType errorReason, Exception innerException)
            : base(errorDescription, innerException)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }
}
