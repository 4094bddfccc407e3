using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// Event retention settings.
	/// </summary>	
	[DataContract(Name = "EventRetentions", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class EventRetentions : IExtensibleDataObject
	{
		/// <summary>
		/// The event type retention times.
		/// </summary>
		[DataMember()]
		public EventRetention[] EventTypeRetentions  { get; set; }
		/// <summary>
		/// The event group retention times.
		/// </summary>
		[DataMember()]
		public EventRetention[] EventGroupRetentions { get; set; }
		/// <summary>
		/// The default retention time.
		/// </summary>	
		[DataMember()]
		public int DefaultRetention { get; set; }
		/// <summary>
		/// Gets or sets the extension data.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}

}
