using System.Runtime.Serialization;

using VideoOS.EventServer.Events.Domain.Retention;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi parameter holder for the GetDefaultEventRetention web service method.
	/// </summary>
	[DataContract(Name = "GetDefaultEventRetentionParams", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class GetDefaultEventRetentionParams : IExtensibleDataObject
	{
		/// <summary>Optional culture information.</summary>
		[DataMember]
		public string Culture { get; set; }

		/// <summary>
		/// Holds elements this contract does not know, so a round trip with a newer client keeps
		/// them.
		/// </summary>
		private ExtensionDataObject _extensionDataObject;

		/// <summary>
		/// Culture is optional; when it is absent the serializer leaves it null.
		/// </summary>
		public ExtensionDataObject ExtensionData {
			get { return _extensionDataObject; }
			set { _extensionDataObject = value; }
		}
	}
}
