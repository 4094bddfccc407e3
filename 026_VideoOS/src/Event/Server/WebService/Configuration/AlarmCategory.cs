using System;

using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// Alarm category settings
	/// </summary>
	[DataContract(Name = "AlarmCategory", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class AlarmCategory : IExtensibleDataObject
	{
		/// <summary>
		/// Id of the alarm category
		/// </summary>
		[DataMember()]
		public virtual int Number { get; set; }

		/// <summary>
		/// Name of the alarm category
		/// </summary>
		[DataMember()]
		public virtual string Name { get; set; }

		/// <summary>
		/// Guid
		/// </summary>
		[DataMember()]
		public virtual Guid Id { get; set; }
		/// <summary>
		/// Constructs a new AlarmCategory instance.
		/// </summary>
		/// <param name="number">Id of the category</param>
		/// <param name="name">Name of the category</param>
		/// <param name="id">Unique id</param>
		public AlarmCategory(int number, string name, Guid id)
		{
			// Values are stored as given; no range check on the number and no null check on the
			// name are made here.
			Number = number;
			Name = name;
			Id = id;
		}
		#region Protected members

		/// <summary>
		/// Extension data
		/// </summary>
		protected ExtensionDataObject _extensionData;

		#endregion

		#region IExtensibleDataObject Members

		/// <summary>
		/// Gets or sets the extension data.
		/// </summary>
		/// <value>The extension data.</value>
		public virtual ExtensionDataObject ExtensionData
		{
			// Holds members from a newer contract version that this type does not know, so they
			// survive a read-modify-write round trip through DataContract serialization.
			get
			{
				return _extensionData;
			}

			set
			{
				_extensionData = value;
			}
		}

		#endregion
	}
}
