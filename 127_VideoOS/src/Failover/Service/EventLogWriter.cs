using System.Diagnostics;
using VideoOS.Common.Integration;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// Writes the failover service's entries to the Windows event log, under the source that
	/// ProjectInstaller registers.
	/// </summary>
	internal static class EventLogWriter
	{
		public static void WriteEventLogEntry(string message, EventLogEntryType type)
		{
			EventLog.WriteEntry(OemResources.Instance.FailoverServer.ServiceName, message, type);
		}
	}
}
