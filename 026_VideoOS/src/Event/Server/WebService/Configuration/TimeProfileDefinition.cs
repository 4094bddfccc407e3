using System;
using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	#region Data contracts

/// <summary>
/// Time profile settings.
/// </summary>
	[DataContract(Namespace = "http://videoos.example/2/CentralServerConfigurationCommand", Name="TimeProfileDefinition")]
	public class TimeProfileDefinition : IExtensibleDataObject
	{
	    /// <summary>
        /// Constructor based on a time profile settings.
	    /// </summary>
		public TimeProfileDefinition(Guid id, string name, string description, String definition)
		{
			// Definition is stored as given. Its format is not checked here.
			Id = id;
			Name = name;
			Description = description;
			Definition = definition;

			// Path starts out empty instead of null, so the member is always sent with a value.
			Path = "";
	    }

		/// <summary>
		/// The id of the time profile.
		/// </summary>
		[DataMember] public Guid Id { get; set; }
		/// <summary>
		/// The name of the time profile.
		/// </summary>
		[DataMember] public string Name { get; set; }
		/// <summary>
		/// The human readable description for the time profile settings.
		/// </summary>
		[DataMember] public string Description { get; set; }
		/// <summary>
		/// Definition of the time profile.
		/// </summary>
		[DataMember] public string Definition { get; set; }
		/// <summary>
		/// Path in the configuration.
		/// </summary>
		[DataMember] public string Path { get; set; }

		#endregion

		#region IExtensibleDataObject Members

		/// <summary>
		/// Keeps unknown members across a round trip.
		/// </summary>
		protected ExtensionDataObject _extensionData;

		public virtual ExtensionDataObject ExtensionData
		{
			get { return _extensionData; }
			set { _extensionData = value; }
		}

		#endregion
	}
}
