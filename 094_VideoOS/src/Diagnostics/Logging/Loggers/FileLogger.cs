using NSpring.Logging;

namespace VideoOS.Diagnostics.Logging.Loggers
{
	/// <summary>
	/// Appender to log data to a file.
	/// </summary>
	internal sealed class FileLogger : LoggerBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="loggerInstance">instance of the wrapped logger.</param>
		internal FileLogger(NSpring.Logging.Loggers.FileLogger loggerInstance)
			: base(loggerInstance)
		{ }
	}
}
