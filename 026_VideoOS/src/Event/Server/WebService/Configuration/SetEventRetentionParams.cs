using System.Runtime.Serialization;

using VideoOS.EventServer.Events.Domain.Retention;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi parameter holder for the SetEventRetention web service method.
	/// </summary>
	[DataContract(Name = "SetEventRetentionParams", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class SetEventRetentionParams : IExtensibleDataObject
	{
		/// <summary>Retention data which determined how event should be forwarded.</summary>
		[DataMember]
		public EventRetentions EventRetentions { get; set; }

		/// <summary>
		/// Holds elements this contract does not know, so a round trip with a newer client keeps
		/// them.
		/// </summary>
		private ExtensionDataObject _extensionDataObject;

		public ExtensionDataObject ExtensionData {
			get { return _extensionDataObject; }
			set { _extensionDataObject = value; }
		}
	}
}
