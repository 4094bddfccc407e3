/*
 * Records user-visible status messages through one shared instance. Each message is written to the
 * failover log and also added, with a local timestamp, to the shared status state under the
 * state's SyncRoot lock.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// StatusMessage is a convenient wrapper for adding a messages.
	/// </summary>
	class StatusMessage : IStatusMessage
	{
		public static StatusMessage Instance { get; } = new StatusMessage();

		/// <summary>
		/// Adds a non localizable status message to the status monitor
		/// </summary>
		[Localizable(false)]
		public void Log(string message)
		{
			FailoverModule.Logger.LogInfo("Status message: {0}", message);
			lock (FailoverServiceState.Instance.SyncRoot)
			{
				// Adding the message under SyncRoot keeps it consistent with readers that take the
				// same lock.
				FailoverServiceState.Instance.StatusMessageState.AddMessage(DateTime.Now, message);
			}
		}

		/// <summary>
		/// Formats a localizable string and adds the status message
		/// </summary>
		public void Log(string messageFormat, params object[] args)
		{
			// Formats with the invariant culture; a single string argument binds to the other
			// overload, so text with braces is not parsed as a format.
			var message = string.Format(CultureInfo.InvariantCulture, messageFormat, args);
			Log(message);
		}
	}
}
