/*
 * Serializable log record holding a LogContent category, message text, timestamp and origin, all
 * set once by the constructor and exposed as public fields.
 */
using System;

namespace VideoOS.Central.Shared.Command
{
	/// <summary>
	/// Summary description for SimpleLogEntry.
	/// </summary>
	[Serializable]
	public class SimpleLogEntry
	{
		public enum LogContent
		{
			Info,
			Debug,
			Audit,
			Config,
			Error,
			Trace,
			Other
		}
		public LogContent logType;
		public string tx;
		public DateTime dt;
		public string origin;
		public SimpleLogEntry(LogContent logType, string text, DateTime dt, string origin)
		{
			this.logType = logType;
			this.tx = text;
			this.dt = dt;
			this.origin = origin;
		}
	}
}
