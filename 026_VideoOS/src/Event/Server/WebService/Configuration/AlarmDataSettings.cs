#define CODE_ANALYSIS
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;


namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// Alarm settings
	/// </summary>
	[DataContract(Name = "AlarmDataSettings", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
	public class AlarmDataSettings : IExtensibleDataObject
	{

		/// <summary>
		/// Priorities
		/// </summary>
		[DataMember()]
		public virtual AlarmPriority[] Priorities { get; set; }

		/// <summary>
		/// States
		/// </summary>
		[DataMember()]
		public virtual AlarmState[] States { get; set; }

		/// <summary>
		/// Categories
		/// </summary>
		[DataMember()]
		public virtual AlarmCategory[] Categories { get; set; }

		/// <summary>
		/// Alarm list columns
		/// </summary>
		[DataMember()]
		public virtual AlarmListColumn[] ListColumns { get; set; }

		/// <summary>
		/// List of Reason codes
		/// </summary>
		[DataMember()]
		[SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
		public virtual string[] ReasonCodes { get; set; }

		/// <summary>
		/// Indicator showing if reason codes is enabled or not
		/// </summary>
		[DataMember()]
		public virtual bool ReasonCodeEnabled { get; set; }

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
            // Extension data keeps unknown members received from a newer peer; dropping it would
            // lose those members when the settings are sent back.
            get
            {
                return _extensionData;
            }

            // Replacing this with null discards any unrecognised members captured during
            // deserialization.
            set
            {
                _extensionData = value;
            }
        }

        #endregion
	}

}
