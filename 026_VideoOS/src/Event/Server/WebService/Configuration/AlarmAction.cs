using System;

using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// Alarm action settings
	/// </summary>
	[DataContract(Name = "AlarmAction", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class AlarmAction : IExtensibleDataObject
	{
		/// <summary>
		/// Action instance id
		/// </summary>
		[DataMember()]
		public Guid Id { get; set; }


		/// <summary>
		/// Id that identified if it is an action to open camera or open map etc
		/// </summary>
		[DataMember()]
		public Guid ActionType { get; set; }

		/// <summary>
		/// Action parameters like camera id or map id etc
		/// </summary>
		[DataMember()]
		public string Data { get; set; }
		/// <summary>
		/// Constructs a new AlarmAction instance.
		/// </summary>
		/// <param name="id">Id of the action item</param>
		/// <param name="actionType">Action type</param>
		/// <param name="data">Data</param>
		public AlarmAction(Guid id, Guid actionType, string data)
		{
			// The action type selects how Data is interpreted, so both should be set together; no
			// check ties them here.
			Id = id;
			ActionType = actionType;
			Data = data;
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
			// Carries members unknown to this contract version, so an action passed through
			// unchanged keeps fields added by a newer peer.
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
