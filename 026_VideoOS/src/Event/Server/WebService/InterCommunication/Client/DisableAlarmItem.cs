using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
	/// <summary>
	/// Represents the information about an alarm that was disabled by source/eventtype.
	/// </summary>	
	[System.Diagnostics.DebuggerStepThrough]
	[System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DataContract(Name = "DisableAlarmItem", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class DisableAlarmItem : IExtensibleDataObject
	{
		/// <summary>
		/// Gets or sets the extension data.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
		/// <summary>
		/// The collection of event types that was possible to disable (the ones supporting alarms).
		/// </summary>
		[DataMember()]
		public EventType[] AvailableEventTypes { get; set; }
		/// <summary>
		/// The comment.
		/// </summary>	
		[DataMember()]
		public string Comment { get; set; }
		/// <summary>
		/// The ID of the time profile that causes this item to be deactivated. System.Guid.Empty
		/// if the rule is always disabled.
		/// </summary>	
		[DataMember()]
		public Guid DisableAlarmItemId { get; set; }
		/// <summary>
		/// The event types to disable for the selected source.
		/// </summary>	
		[DataMember()]
		public EventType[] EventTypes { get; set; }
		/// <summary>
		/// The ID of the source to disable.
		/// </summary>
		[DataMember()]
		public Guid SourceId { get; set; }
		/// <summary>
		/// The name of the selected source (only relevant for display purposes, input fields are ignored in creation/modification).
		/// </summary>
		[DataMember()]
		public string SourceName { get; set; }
		/// <summary>
		/// The time when the item was created
		/// </summary>
		[DataMember()]
		public DateTime Time { get; set; }
	}

}
