using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi parameter holder for the SetEventRetention web service method.
	/// </summary>
	[DataContract(Name = "SetEventRetentionResp", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class SetEventRetentionResp : IExtensibleDataObject
	{
		/// <summary>
		/// The contract declares no data members; success is signalled by the absence of a fault.
		/// Unknown elements land here.
		/// </summary>
		private ExtensionDataObject _extensionDataObject;

		public ExtensionDataObject ExtensionData {
			get { return _extensionDataObject; }
			set { _extensionDataObject = value; }
		}
	}
}
