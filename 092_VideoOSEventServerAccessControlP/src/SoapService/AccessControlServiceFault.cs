namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
	using System.Runtime.Serialization;

	/// <summary>
	/// The access control service fault.
	/// </summary>
	[DataContract(Name = "AccessControlServiceFault", Namespace = "http://videoos.net/2/EventServerAccessControlCommand")]
	public class AccessControlServiceFault : IExtensibleDataObject
	{
		private string _errorDescription;
		private string _errorReason;
		/// <summary>
		/// Holds elements this contract version does not declare; DataContractSerializer fills it
		/// on read and writes it back on send, so a fault from a newer peer round-trips without
		/// losing members.
		/// </summary>
		private ExtensionDataObject _extensionData;

		/// <summary>
		/// DataMember uses the property name as the wire element name, so renaming ErrorDescription
		/// or ErrorReason breaks existing clients.
		/// </summary>
		[DataMember]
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

		[DataMember]
		public string ErrorReason
		{
			get
			{
				return this._errorReason;
			}
			set
			{
				this._errorReason = value;
			}
		}

		/// <summary>
		/// Gets or sets extension data.
		/// </summary>
		public virtual ExtensionDataObject ExtensionData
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
		/// Constructor. The parameter values are copied to the object's properties.
		/// </summary>
		public AccessControlServiceFault(string errorDescription, string errorReason)
		{
			// Null is stored as given.
			this._errorDescription = errorDescription;
			this._errorReason = errorReason;
		}
	}
}
