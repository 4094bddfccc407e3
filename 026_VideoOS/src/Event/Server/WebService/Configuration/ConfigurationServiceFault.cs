using System;
using System.Runtime.Serialization;
using System.Linq;


namespace VideoOS.Event.Server.WebService.Configuration
{
	#region Data contracts

	/// <summary>
	/// Structure to transfer errors from the Configuration API service
	/// back to the configuration api client.
	/// </summary>
	[DataContract(Namespace = "http://videoos.example/2/CentralServerConfigurationCommand", Name="ConfigurationServiceFault")]
	public class ConfigurationServiceFault : IExtensibleDataObject
	{
		#region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="errorDescription">Human readable description of the error occured.</param>
        /// <param name="errorReason">Type of error.</param>
        public ConfigurationServiceFault(string errorDescription, ConfigurationFaultType errorReason)
		{
			// The fault reaches the client as a data contract. ErrorDescription is the text the
			// client shows, and ErrorReason lets the client tell error kinds apart.
			_errorDescription = errorDescription;
			_faultType = errorReason;
		}
        #endregion Constructors

		#region Properties

        /// <summary>
        /// Human readable description of the error occured.
        /// </summary>
		[DataMember]
		public string ErrorDescription
		{
			get { return _errorDescription; }
			set { _errorDescription = value; }
		}

        /// <summary>
        /// Type of error.
        /// </summary>
		[DataMember]
		public ConfigurationFaultType ErrorReason
		{
			get { return _faultType; }
			set { _faultType = value; }
		}
    
		#endregion Properties

		#region IExtensibleDataObject Members

		/// <summary>
		/// Holds unknown members across a round trip, the same way as the other contracts in this
		/// namespace.
		/// </summary>
		protected ExtensionDataObject _extensionData;

		public virtual ExtensionDataObject ExtensionData
		{
		  get { return _extensionData; }
		  set { _extensionData = value; }
		}

		#endregion

		#region Private

		private string _errorDescription;
        private ConfigurationFaultType _faultType;

		#endregion Private
	}

	#endregion Data contracts

    #region Exception

    /// <summary>
    /// An exception that is used to encapsulate error that has been occured
    /// during the execution of the Configuration API service (server-side).
    /// </summary>
    public class ConfigurationServiceFaultException : Exception
	{
        #region Constructor


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="errorDescription">Human readable description of the error occured.</param>
        /// <param name="errorReason">Type of error.</param>
        public ConfigurationServiceFaultException(string errorDescription, ConfigurationFaultType errorReason)
            : base(errorDescription)
        {
            // The description is passed to the base Exception as Message and also kept in its own
            // field. Changing ErrorDescription later does not change Message.
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }

        /// <summary>
        /// Constructor used when catching an exception
        /// and encapsulating it into a ConfigurationServiceFaultException.
        /// </summary>
        /// <param name="innerException">The caught exception.</param>
        /// <param name="errorDescription">Human readable description of the error occured.</param>
        /// <param name="errorReason">Type of error.</param>
        public ConfigurationServiceFaultException(string errorDescription, ConfigurationFaultType errorReason, System.Exception innerException)
            : base(errorDescription, innerException)
        {
            // Same as the other constructor, but it keeps the caught exception as InnerException
            // so its stack is not lost.
            _errorDescription = errorDescription;
            _faultType = errorReason;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Human readable description of the error occured.
        /// </summary>
        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        /// <summary>
        /// Type of error.
        /// </summary>
        public ConfigurationFaultType ErrorReason
        {
            get { return _faultType; }
            set { _faultType = value; }
        }

        #endregion Properties

        #region Private

        private string _errorDescription;
        private ConfigurationFaultType _faultType;

        #endregion Private

    }

    #endregion Exception
}
