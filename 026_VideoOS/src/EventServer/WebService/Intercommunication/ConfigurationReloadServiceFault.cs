/*
 * Carries a configuration reload error as a WCF data contract: a free-text description plus a
 * ConfigurationReloadFaultType category. Because it implements IExtensibleDataObject, members the
 * contract does not know are kept in ExtensionData during deserialization and written back on
 * serialization.
 */
using System.Runtime.Serialization;

namespace VideoOS.EventServer.WebService.Intercommunication
{
    /// <summary>
    /// The contract Name and Namespace are what peers match on the wire, so changing either breaks
    /// compatibility with existing clients.
    /// </summary>
    [DataContract(Name = "ConfigurationReloadServiceFault",
    Namespace = "http://videoos.net/2/CentralServerConfigurationReloadCommandToken")]
    public class ConfigurationReloadServiceFault : IExtensibleDataObject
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
        public ConfigurationReloadFaultType ErrorReason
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
        private ConfigurationReloadFaultType _faultType;

        /// <summary>
        /// There is no parameterless constructor; DataContractSerializer does not run constructors
        /// when it deserializes, so fields are filled only through the DataMember properties.
        /// </summary>
        public ConfigurationReloadServiceFault(string errorDescription, ConfigurationReloadFaultType errorReason)
        {
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }
}
