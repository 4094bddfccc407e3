using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi parameter holder for
	/// {Configuration.CentralServerConfigurationCommand#UpdateEventsExpiration} webservice method.
	/// </summary>
	[DataContract(Name = "UpdateEventsExpirationParams", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class UpdateEventsExpirationParams : IExtensibleDataObject
	{
        /// <summary>Number of days to keep Event Server events and alarms.0 means events are kept forever.</summary>
        [DataMember]
		public virtual int DaysToKeepEventServerEvents { get; set; }

        /// <summary>Number of days to keep Access Control events.0 means events are kept forever.</summary>
        [DataMember]
		public virtual int DaysToKeepAccessControlEvents { get; set; }

        /// <summary>Number of days to keep License Plate Recognition events.0 means events are kept forever.</summary>
        [DataMember]
		public virtual int DaysToKeepLPREvents { get; set; }

		// inherited from IExtensibleDataObject
		private ExtensionDataObject _extensionData;

		/// <summary>
		/// A days value missing from the message stays 0, which the member docs define as keep
		/// forever.
		/// </summary>
		public virtual ExtensionDataObject ExtensionData {
			get { return _extensionData; }
			set { _extensionData = value; }
		}
	}
}
