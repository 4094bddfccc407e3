using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi parameter holder for
	/// {Configuration.CentralServerConfigurationCommand#UpdateEventsExpiration} web service method.
	/// </summary>
	[DataContract(Name = "UpdateEventsExpirationResp", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
	public class UpdateEventsExpirationResp : IExtensibleDataObject
	{
		// inherited from IExtensibleDataObject
		private ExtensionDataObject _extensionData;

		/// <summary>
		/// This namespace differs from the sibling contracts. Keep it as is, because it sets the
		/// wire name clients expect.
		/// </summary>
		public ExtensionDataObject ExtensionData {
			get { return _extensionData; }
			set { _extensionData = value; }
		}
	}
}
