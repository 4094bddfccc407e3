namespace VideoOS.Shared.Log
{
	/// <summary>
	/// The possible alias tokens that can be defined in a log entry text.
	/// These alias tokens are replaced with the corresponding item names when displaying the log
	/// entries
	/// </summary>	
	public sealed class LogEntryAlias
	{
		/// <summary>
		/// Time when the event that resulted in the log entry was triggered.
		/// </summary>
		public const string TRIGGERTIME="$TriggerTime$";
		/// <summary>
		/// The name of the event that resulted in the log entry.
		/// </summary>
		public const string EVENTNAME="$EventName$";
		/// <summary>
		/// The name of the device that was referenced in the event that resulted in the log entry.
		/// A device can be a camera, an output or a microphone.
		/// </summary>
		public const string DEVICENAME="$DeviceName$";
		/// <summary>
		/// The name of the rule that resulted in that log entry.
		/// </summary>
		public const string RULENAME="$RuleName$";
		/// <summary>
		/// The name of the recording server that was the origin of the event that resulted in this log entry.
		/// </summary>
		public const string RECORDERNAME="$RecorderName$";	
		
		// not allow an instance of this class
		private LogEntryAlias(){}
		/// <summary>
		/// Defines the alias types.
		/// </summary>
		public enum AliasType
		{
			/// <summary>
			/// Indicates TRIGGERTIME
			/// </summary>
			TriggerTime=0,
			/// <summary>
			/// Indicates EVENTNAME
			/// </summary>
			EventName,
			/// <summary>
			/// Indicates DEVICENAME
			/// </summary>
			DeviceName,
			/// <summary>
			/// Indicates RULENAME
			/// </summary>
			RuleName,
			/// <summary>
			/// Indicates RECORDERNAME
			/// </summary>
			RecorderName
		}
	}
}
