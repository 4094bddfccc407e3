using System.Runtime.Serialization;

using VideoOS.EventServer.Events.Domain.Retention;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi parameter holder for the GetDefaultEventRetention web service method.
	/// </summary>
	[DataContract(Name = "GetDefaultEventRetentionResp", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class GetDefaultEventRetentionResp : IExtensibleDataObject
	{
		/// <summary>Response with all current event and alarm retention data from interconnect and chained via db.</summary>
		[DataMember]
		public EventRetentions EventRetentions { get; set; }

		/// <summary>
		/// Holds unknown incoming elements so they are written back on serialization instead of
		/// dropped.
		/// </summary>
		private ExtensionDataObject _extensionDataObject;

		/// <summary>
		/// The Name and Namespace on the contract, not the class name, fix the wire element. Keep
		/// them stable.
		/// </summary>
		public ExtensionDataObject ExtensionData {
			get { return _extensionDataObject; }
			set { _extensionDataObject = value; }
		}
	}
}
