using System;

using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// Alarm state settings
	/// </summary>
	[DataContract(Name = "AlarmState", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class AlarmState : IExtensibleDataObject
	{
		/// <summary>
		/// Id of the state
		/// </summary>
		[DataMember()]
		public virtual int Number { get; set; }

		/// <summary>
		/// Name of the state
		/// </summary>
		[DataMember()]
		
		public virtual string Name { get; set; }

		/// <summary>
		/// Guid
		/// </summary>
		[DataMember()]
		public virtual Guid Id { get; set; }
		/// <summary>
		/// Constructs a new AlarmState instance.
		/// </summary>
		/// <param name="number">Id of the state</param>
		/// <param name="name">Name of the state</param>		
		/// <param name="id">Unique id</param>
		public AlarmState(int number, string name, Guid id)
		{
			// Stored exactly as passed; the number, name and id are not validated against other
			// states.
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
			// Preserves unknown members from a newer contract so that round-tripping an alarm
			// state through this type does not strip them.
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
