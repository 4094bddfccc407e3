using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// WebApi response holder for
	/// {Configuration.CentralServerConfigurationCommand#LookupItem} web service method.
	/// </summary>
	[DataContract(Name = "LookupItemResp", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class LookupItemResp : IExtensibleDataObject
	{
		/// <summary>Flag indicating if an item with the provided Id exists (true) or not (false).</summary>
		[DataMember]
		public bool ItemExists { get; set; }

		///<summary>Fqid for the item (or null if the item does not exist).</summary>
		[DataMember]
		public VideoOS.Platform.FQID ItemFqid { get; set; }

		///<summary>Name for the item (or null if the item does not exist).</summary>
		[DataMember]
		public string ItemName { get; set; }

		/// <summary>
		/// When ItemExists is false, ItemFqid and ItemName are documented as null. Check the flag
		/// before using them.
		/// </summary>
		public virtual System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
	}
}
