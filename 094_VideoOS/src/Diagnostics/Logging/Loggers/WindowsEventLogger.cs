using NSpring.Logging;

namespace VideoOS.Diagnostics.Logging.Loggers
{
	/// <summary>
	/// Appender to log data to windows application event log
	/// </summary>
	internal class WindowsEventLogger
		: LoggerBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="loggerInstance">instance of the wrapped logger.</param>
		internal WindowsEventLogger(NSpring.Logging.Loggers.WindowsEventLogger loggerInstance)
			: base(loggerInstance)
		{ }
	}
}
