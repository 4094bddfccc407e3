/*
 * Defines the outcomes of a log check and a cloneable recurrence that returns one of them, taking
 * a setState flag.
 */
using VideoOS.Shared.Log;

namespace VideoOS.Shared.Log
{
	public enum LogCheckResult
	{
		Undefined,
		Nothing,
		Log,
		LogAndTerminate,
		Terminate
	}

	public interface ILogRecurrence
	{
		LogCheckResult CheckLog(bool setState);
		ILogRecurrence Clone();
	}
}
