using System;
using System.Diagnostics;
using System.Globalization;

using NSpring.Logging;
using NSpring.Logging.Loggers;

namespace VideoOS.Diagnostics.Logging.Loggers
{
	/// <summary>
	/// The base class wraps the actual logger implementation from NSpring to perform basic logging functions
	/// This wraps that funtionality to utilize a common set of processes to log to see later classes for the actual loggers
	/// utilized. The application is really only interested in logging to an appender (that is any destination like file, event log, etc.)
	/// This class shows the common methods and properties that can be used on any logger to log data.
	/// </summary>
	internal abstract class LoggerBase : ILog
	{
		/// <summary>
		/// Contains the instantiation of the actual logger in NSpring provided via the NSpring DLL
		/// </summary>
		protected NSpring.Logging.Logger _logger;

		/// <summary>
		/// Accessor to the underlying logger itself in its most basic form from the NSpring DLL.
		/// </summary>
		internal NSpring.Logging.Logger LoggerInstance
		{
			get { return this._logger; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="loggerInstance">The actual NSpring logger instance to wrap</param>
		protected LoggerBase(NSpring.Logging.Logger loggerInstance)
		{
			// Every member dereferences _logger, so a null instance is rejected here rather than
			// on the first log call.
			if (loggerInstance == null) throw new NullReferenceException("LoggerInstance passed to constructor in Logger is null.");
			this._logger = loggerInstance;
		}

		#region ILog Members
		public bool IsDebugEnabled
		{
			// Levels are ordered from Debug up to Error; a category is enabled when the threshold
			// of the logger is at or below it.
			get { return _logger.Level <= Level.Debug; }
		}

		public bool IsInfoEnabled
		{
			get { return _logger.Level <= Level.Info; }
		}

		public bool IsWarningEnabled
		{
			get { return _logger.Level <= Level.Warning; }
		}

		public bool IsErrorEnabled
		{
			get { return _logger.Level <= Level.Error; }
		}

		public void LogDebug(string entry)
		{
			if (this._logger.Level > Level.Debug) return;
			this._logger.Log(Level.Debug, entry);
		}

		/// <summary>
		/// The level is checked before formatting, so suppressed entries cost no String.Format
		/// work. The invariant culture keeps numbers and dates in the same form whatever the thread
		/// culture is.
		/// </summary>
		public void LogDebug(string entryFormat, params object[] args)
		{
			if (this._logger.Level > Level.Debug) return;
			String entry = String.Format(CultureInfo.InvariantCulture, entryFormat, args);
			this._logger.Log(Level.Debug, entry);
		}

		public void LogInfo(string entry)
		{
			if (this._logger.Level > Level.Info) return;
			this._logger.Log(Level.Info, entry);
		}

		public void LogInfo(string entryFormat, params object[] args)
		{
			if (this._logger.Level > Level.Info) return;
			String entry = String.Format(CultureInfo.InvariantCulture, entryFormat, args);
			this._logger.Log(Level.Info, entry);
		}

		public void LogWarning(string entry)
		{
			if (this._logger.Level > Level.Warning) return;
			this._logger.Log(Level.Warning, entry);
		}

		public void LogWarning(string entryFormat, params object[] args)
		{
			if (this._logger.Level > Level.Warning) return;
			String entry = String.Format(CultureInfo.InvariantCulture, entryFormat, args);
			this._logger.Log(Level.Warning, entry);
		}

		public void LogError(string entry)
		{
			if (this._logger.Level > Level.Error) return;
			this._logger.Log(Level.Error, entry);
		}

		public void LogError(string entryFormat, params object[] args)
		{
			if (this._logger.Level > Level.Error) return;
			String entry = String.Format(CultureInfo.InvariantCulture, entryFormat, args);
			this._logger.Log(Level.Error, entry);
		}

		public void Flush()
		{
			this._logger.Flush();
		}

		#endregion

	}
}
