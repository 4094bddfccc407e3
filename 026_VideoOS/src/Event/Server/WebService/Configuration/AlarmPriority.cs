using System.Runtime.Serialization;

using System;
namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Alarm priority settings
    /// </summary>
    [DataContract(Name = "AlarmPriority", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmPriority : IExtensibleDataObject
    {
        /// <summary>
		/// Guid
		/// </summary>
		[DataMember()]
		public virtual Guid Id { get; set; }

		/// <summary>
		/// Number used to specify priority. Higher numbers are considered more important than low numbers.
		/// </summary>
		[DataMember()]
		public virtual int Number { get; set; }

		/// <summary>
		/// Name of the priority
		/// </summary>
		[DataMember()]
		public virtual string Name { get; set; }

		/// <summary>
		/// Sound attribute settings
		/// </summary>
		[DataMember()]
		public virtual bool IsRepeatedSound { get; set; }

		/// <summary>
		/// Desktop notification attributes
		/// </summary>
		[DataMember()]
		public virtual bool AllowDesktopNotifications { get; set; }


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
			// Keeps members this contract does not declare, so a priority read from a newer peer
			// and sent back keeps its extra fields intact.
			get
			{
				return _extensionData;
			}

			// The setter is called by the DataContract serializer during deserialization, so it
			// must stay public and settable.
			set
			{
				_extensionData = value;
			}
		}

		#endregion
    }
}
