/*
 * Contract for a log sink that is initialized, takes single or batched entries, and is then
 * closed.
 */
using VideoOS.Shared.Log;

namespace VideoOS.Shared.Log
{
	public interface ILogReceiver
	{
		void Initialize();

		void Close();

		void AddLogEntry(LogEntry logEntry);

		void AddLogEntries(LogEntry[] logEntry);
	}
}
