using System;
using System.Configuration;
using System.Xml;

namespace VideoOS.Diagnostics.Logging.Configuration
{
	/// <summary>
	/// Class is defined in the configuration file accompanying the application to provide information about logging
	/// Web/App.config. See the Web/App.config for details
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal class ConfigurationSectionHandler : IConfigurationSectionHandler
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ConfigurationSectionHandler()
		{
		}

		/// <summary>
		/// Reads the configuration information for the logging service from the web/app.config file depending on which process invokes it
		/// </summary>
		/// <param name="parent">The parent configuration object</param>
		/// <param name="configContext">The configuration context</param>
		/// <param name="section">The configuration section node</param>
		/// <returns>The loaded log settings</returns>
		[System.Reflection.Obfuscation(Exclude = true)]
		public object Create(Object parent, Object configContext, XmlNode section)
		{
			LogSettings logSettings = new LogSettings();
			// A later Logger element with the same name replaces the earlier one without warning,
			// because the indexer assigns instead of calling Add.
			foreach (XmlNode loggerNode in section.SelectNodes("Logger"))
			{
				Logger logger = new Logger(loggerNode);
				logSettings.Loggers[logger.Name] = logger;
			}
			return logSettings;
		}
	}
}
