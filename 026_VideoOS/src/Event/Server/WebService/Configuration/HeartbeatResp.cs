using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi parameter holder for {Configuration.CentralServerConfigurationCommand#ClientSessionHeartbeat} webservice method.
	/// </summary>
	[DataContract(Name = "HeartbeatResp", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class HeartbeatResp : IExtensibleDataObject
	{
		// inherited from IExtensibleDataObject
		private ExtensionDataObject _extensionData;

		/// <summary>
		/// The contract declares no data members, so an empty HeartbeatResp is a normal response.
		/// Only unknown elements land here.
		/// </summary>
		public virtual ExtensionDataObject ExtensionData {
			get { return _extensionData; }
			set { _extensionData = value; }
		}
	}
}
