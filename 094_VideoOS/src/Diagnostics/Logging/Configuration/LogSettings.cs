using System.Configuration;

namespace VideoOS.Diagnostics.Logging.Configuration
{
	/// <summary>
	/// Holds the loggers read from the configuration file.
	/// </summary>
	internal class LogSettings : ConfigurationSection
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public LogSettings()
		{
			// The collection exists from construction on, so Loggers is never null even when the
			// section has no Logger elements.
			this._loggerCollection = new LoggerCollection();
		}

		/// <summary>
		/// Instance to store the topmost loggers
		/// </summary>
		LoggerCollection _loggerCollection;
        
		/// <summary>
		/// Public accessor to this logger collection
		/// </summary>
		public LoggerCollection Loggers
		{
			get { return this._loggerCollection; }
		}
    
	}
}
