using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
	/// <summary>
	/// An event type.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough]
	[System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DataContract(Name = "EventType", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class EventType : IExtensibleDataObject
	{
		/// <summary>
		/// Gets or sets the extension data.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
		/// <summary>
		/// The message that should be shown as text for alarm type events if autoclosemessage is different from empty string.
		/// Not used when event shows up as alarm in alarm manager.
		/// </summary>
		[DataMember()]
		public string AutoCloseMessage { get; set; }
		/// <summary>
		/// The default source kind.
		/// </summary>	
		[DataMember()]
		public Guid DefaultSourceKind { get; set; }
		/// <summary>
		/// The id of the group.
		/// </summary>	
		[DataMember()]
		public Guid GroupID  { get; set; }
		/// <summary>
		/// The id of the event type
		/// </summary>	
		[DataMember()]
		public Guid ID { get; set; }
		/// <summary>
		/// The message.
		/// </summary>		
		[DataMember()]
		public string Message { get; set; }
		/// <summary>
		/// The server type associated with the source the event type may be generated on.
		/// </summary>	
		[DataMember()]
		public TargetServerType ServerType { get; set; }
		/// <summary>
		/// The source kinds.
		/// </summary>		
		[DataMember()]
		public Guid[] SourceKinds { get; set; }
	}
}
