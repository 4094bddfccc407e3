/*
 * Models a configuration-service error as a description plus a ConfigurationFaultType reason, in
 * two forms. ConfigurationServiceFault is the serializable data contract: both values are data
 * members, and members it does not declare are kept in ExtensionData.
 * ConfigurationServiceFaultException carries the same pair as a thrown exception, and its base
 * Message is taken from the description.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Error handling
    /// </summary>
    [DataContractAttribute(Name = "ConfigurationServiceFault", Namespace = "http://vendor.example/2/CentralServerConfigurationCommand")]
    public class ConfigurationServiceFault : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private string _errorDescription;
        
        private ConfigurationFaultType _faultType;
        
        /// <summary>
        /// Holds members the serializer read but this class does not declare, so they are written
        /// back out unchanged on re-serialization; it stays null until the serializer fills it.
        /// </summary>
        protected System.Runtime.Serialization.ExtensionDataObject _extensionData;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorDescription
        {
            get
            {
                return this._errorDescription;
            }
            set
            {
                this._errorDescription = value;
            }
        }
        
        /// <summary>
        /// Serialized as ErrorReason, the property name, even though the backing field is
        /// _faultType.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ConfigurationFaultType ErrorReason
        {
            get
            {
                return this._faultType;
            }
            set
            {
                this._faultType = value;
            }
        }
        
        /// <summary>
        /// Not marked as a data member; it exists for IExtensibleDataObject, and the serializer
        /// handles it itself.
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
        /// There is no parameterless constructor; DataContractSerializer builds instances without
        /// calling one, so only code that creates faults directly uses this.
        /// </summary>
        public ConfigurationServiceFault(string errorDescription, ConfigurationFaultType errorReason)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }

    /// <summary>
    /// Error handling
    /// </summary>
    public class ConfigurationServiceFaultException : Exception
    {
        private string _errorDescription;
        private ConfigurationFaultType _faultType;
        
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
        
        public ConfigurationFaultType ErrorReason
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
        /// The description goes to the base class as Message, so Message and ErrorDescription match
        /// at construction; a later ErrorDescription set does not update Message.
        /// </summary>
        public ConfigurationServiceFaultException(string errorDescription, ConfigurationFaultType errorReason) : base(errorDescription)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }

        /// <summary>
        /// Like the two-argument form, but it also chains the causing exception as InnerException.
        /// </summary>
        public ConfigurationServiceFaultException(string errorDescription, ConfigurationFaultType errorReason, Exception innerException)
            : base(errorDescription, innerException)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }    
}
