using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Sent from the ALM Server web service if there are problems like invalid authentication
    /// </summary>
    [DataContract(Name = "AlarmSecurityServiceFault", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmSecurityServiceFault : IExtensibleDataObject
    {
        /// <summary>
        /// Text description of the error
        /// </summary>
        private string _errorDescription;

        /// <summary>
        /// Reason of the error.
        /// </summary>
        private AlarmSecurityFaultType _faultType;

        #region IExtensibleDataObject Members

        /// <summary>
        /// Extension data for the fault
        /// </summary>
        protected ExtensionDataObject _extensionData;

        #endregion
        
        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        /// <value>The error description.</value>
        [DataMember]
        public string ErrorDescription
        {
            // The Name and Namespace in the data contract must match what clients deserialize.
            // Changing either breaks fault handling on the client.
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        /// <summary>
        /// Gets or sets the error reason.
        /// </summary>
        /// <value>The error reason.</value>
        [DataMember]
        public AlarmSecurityFaultType ErrorReason
        {
            // The reason travels as a data member, so clients can branch on it without parsing the
            // description text.
            get { return _faultType; }
            set { _faultType = value; }
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public virtual ExtensionDataObject ExtensionData
        {
            // Members the receiver does not know are kept here during deserialization and written
            // back on serialization.
            get { return _extensionData; }
            set { _extensionData = value; }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmSecurityServiceFault"/> class.
        /// </summary>
        /// <param name="errorDescription">The error description.</param>
        /// <param name="errorReason">The error reason.</param>
        public AlarmSecurityServiceFault(string errorDescription, AlarmSecurityFaultType errorReason)
        {
            // Both values are stored as given. A null description is not replaced.
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }

    /// <summary>
    /// .NET type exception used only within the ALM code
    /// </summary>
    public class AlarmSecurityServiceFaultException : Exception
    {
        private string _errorDescription;
        private AlarmSecurityFaultType _faultType;
        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        /// <value>The error description.</value>
        public string ErrorDescription
        {
            // This stays internal to the server. It becomes an AlarmSecurityServiceFault only in
            // the service catch blocks.
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        /// <summary>
        /// Gets or sets the error reason.
        /// </summary>
        /// <value>The error reason.</value>
        public AlarmSecurityFaultType ErrorReason
        {
            get { return _faultType; }
            set { _faultType = value; }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmSecurityServiceFaultException"/> class.
        /// </summary>
        /// <param name="errorDescription">The error description.</param>
        /// <param name="errorReason">The error reason.</param>
        public AlarmSecurityServiceFaultException(string errorDescription, AlarmSecurityFaultType errorReason)
            : base(errorDescription)
        {
            // The base constructor receives the same text, so Message equals ErrorDescription.
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }
    }
}
