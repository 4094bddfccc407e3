using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// Used to define changes to the event retention settings.
	/// </summary>	
	[DataContract(Name = "EventRetention", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class EventRetention : IExtensibleDataObject
	{
		/// <summary>
		/// The id of the event type or event group to change the retention time for, or empty guid to change the default.
		/// </summary>
		[DataMember()]
		public Guid Id { get; set; }
		/// <summary>
		/// The retention time in days.
		/// </summary>	
		[DataMember()]
		public int RetentionDays  { get; set; }
        /// <summary>
        /// Is this retention setting read-only.
        /// </summary>
        [DataMember()]
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
