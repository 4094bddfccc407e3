using System.Runtime.Serialization;

namespace VideoOS.Event.Server.WebService.Configuration
{
	#region Data contracts
    /// <summary>
    /// Two different types of general settings are present.
    ///  - Alarm log settings (stored as a configuration file on disk)
    ///  - Transact log settings (stored as properties in the Transact user control prefix)
    /// 
    /// This structure is based on the Alarm log settings, but extended for data transfer to the client.
    /// </summary>
	[DataContract(Namespace = "http://videoos.example/2/CentralServerConfigurationCommand", Name="GeneralSettings")]
	public class GeneralSettings : IExtensibleDataObject
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="daysToKeepClosedAlarms">Number of days to keep closed alarms in the database.</param>
		/// <param name="daysToKeepAllOtherAlarms">Number of days to keep all other alarms in the database.</param>
		/// <param name="daysToKeepLogs">Number of days to keep database.</param>
		/// <param name="trace">If true Event Server writes trace messages in the log.</param>
		public GeneralSettings(int daysToKeepClosedAlarms, int daysToKeepAllOtherAlarms, int daysToKeepLogs, bool trace)
		{
			// No range check is made, so zero or negative day counts are passed through unchanged
			// to whoever applies the retention.
			DaysToKeepClosedAlarms = daysToKeepClosedAlarms;
			DaysToKeepAllOtherAlarms = daysToKeepAllOtherAlarms;
			DaysToKeepLogs = daysToKeepLogs;
			Trace = trace;
		}

		/// <summary>
		/// Number of days to keep closed alarms in the database.
		/// </summary>
		[DataMember] public int DaysToKeepClosedAlarms { get; set; }
		/// <summary>
		/// Number of days to keep not closed alarms in the database.
		/// </summary>
		[DataMember] public int DaysToKeepAllOtherAlarms { get; set; }
		/// <summary>
		/// Number of days to keep event and action logs in the database.
		/// </summary>
		[DataMember] public int DaysToKeepLogs { get; set; }
		/// <summary>
		/// If true Event Server writes trace messages in the log.
		/// </summary>
		[DataMember] public bool Trace { get; set; }
		#endregion

		#region IExtensibleDataObject Members

		/// <summary>
		/// Keeps unknown members so the settings survive a round trip with a newer client.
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
