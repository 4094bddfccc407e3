using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
	/// <summary>
	/// Represents the information about a source whose status is suppressed.
	/// </summary>	
	[System.Diagnostics.DebuggerStepThrough]
	[System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
	[DataContract(Name = "SuppressStatusItem", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class SuppressStatusItem : IExtensibleDataObject
	{
		/// <summary>
		/// Gets or sets the extension data.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
		/// <summary>
		/// The comment.
		/// </summary>	
		[DataMember()]
		public string Comment { get; set; }
		/// <summary>
		/// The ID of the source.
		/// </summary>
		[DataMember()]
		public Guid SourceId { get; set; }
		/// <summary>
		/// The name of the source.
		/// </summary>
		[DataMember()]
		public string SourceName { get; set; }
		/// <summary>
		/// The ID of the item.
		/// </summary>
		[DataMember()]
		public Guid SuppressStatusItemId { get; set; }
		/// <summary>
		/// The time of the item.
		/// </summary>
		[DataMember()]
		public DateTime Time { get; set; }
	}

}
