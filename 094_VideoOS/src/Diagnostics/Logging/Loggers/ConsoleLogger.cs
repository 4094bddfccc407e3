using System;

using NSpring.Logging;

namespace VideoOS.Diagnostics.Logging.Loggers
{
	/// <summary>
	/// A simple Console Appender.
	/// </summary>
	internal class ConsoleLogger
		: LoggerBase
	{
		/// <summary>
		/// Only a ConsoleLogger from NSpring can be wrapped, so the wrapper type matches its
		/// destination.
		/// </summary>
		internal ConsoleLogger(NSpring.Logging.Loggers.ConsoleLogger loggerInstance)
			: base(loggerInstance)
		{ }
	}
}
