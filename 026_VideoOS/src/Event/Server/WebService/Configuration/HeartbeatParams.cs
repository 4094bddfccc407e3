using System.Runtime.Serialization;

using VideoOS.EventServer.Common.SoapApi.Configuration;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi request parameter holder for
	/// {Configuration.CentralServerConfigurationCommand#ClientSessionHeartbeat} web service method.
	/// </summary>
	[DataContract(Name = "HeartbeatParams", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class HeartbeatParams : IExtensibleDataObject
	{
		/// <summary>Carry data used for heartbeat.</summary>
		[DataMember]
		public virtual HeartbeatData[] HeartbeatData { get; set; }

		// inherited from IExtensibleDataObject
		private ExtensionDataObject _extensionData;

		/// <summary>
		/// Virtual so derived contracts can override extension data handling. Unknown elements from
		/// newer senders are kept here.
		/// </summary>
		public virtual ExtensionDataObject ExtensionData {
			get { return _extensionData; }
			set { _extensionData = value; }
		}
	}
}
