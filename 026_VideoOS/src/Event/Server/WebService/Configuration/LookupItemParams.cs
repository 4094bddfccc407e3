using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi request parameter holder for
	/// {Configuration.CentralServerConfigurationCommand#LookupItem} web service method.
	/// </summary>
	[DataContract(Name = "LookupItemParams", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class LookupItemParams : IExtensibleDataObject
	{
		/// <summary>Id of the item being looked up.</summary>
		[DataMember]
		public Guid ItemId { get; set; }

		/// <summary>
		/// Auto-property that stores unknown elements for round-tripping. ItemId defaults to
		/// Guid.Empty when absent.
		/// </summary>
		public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}
}
