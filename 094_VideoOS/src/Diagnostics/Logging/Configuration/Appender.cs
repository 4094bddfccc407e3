using System;
using System.Data;
using System.Configuration;
using System.Xml;
using System.Globalization;
using System.IO;

namespace VideoOS.Diagnostics.Logging.Configuration
{
	/// <summary>
	/// Appender class contains the information specified about an Appender or archiver to be used by the Logger classes
	/// </summary>
	internal class Appender
	{
		AppenderTypes appenderType;
		NSpring.Logging.Level logLevel;
		/// <summary>
		/// Warning is used when the level attribute is missing or not recognised.
		/// </summary>
		private readonly NSpring.Logging.Level _defaultLogLevel = NSpring.Logging.Level.Warning;
		PropertyCollection properties;

		#region Public properties
		/// <summary>
		/// Type of appender. It is either a file, the console or the Windows application event log
		/// </summary>
		public AppenderTypes AppenderType
		{
			get { return this.appenderType; }
		}

		/// <summary>
		/// Minimum level of logging. Any type at the specified level or more important will be logged, any lower levels will be discarded
		/// </summary>
		public NSpring.Logging.Level LogLevel
		{
			get { return this.logLevel; }
		}

		/// <summary>
		/// All properties assigned to this appender. Valid properties depend on the appender type.
		/// </summary>
		/// <remarks>
		/// A FileLogger or FileArchiver have the following properties:
		///		FileName - the name of the file including path to be logged to.
		///		Archive - the the name of the archiver's log.
		///		MaxSize - maximum Size of the log in megabytes
		///AN EventLog appender has the following properties:
		///		LogName - The name of the event log
		/// </remarks>
		public PropertyCollection Properties
		{
			get { return this.properties; }
		}

		#endregion

		private readonly string _defaultEventLogName = "VideoOS";

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="appenderNode">XmlNode containing the 'Appender' element in XML format loaded from the Web/App.Config file</param>
		/// <param name="parent">The logger that owns this appender.</param>
		public Appender(XmlNode appenderNode, Logger parent)
		{
			// The type must be read first, because initPropertiesCollection switches on
			// appenderType.
			initAppenderType(appenderNode);
			initLogLevel(appenderNode);
			initPropertiesCollection(appenderNode, parent);
		}

		#region Private utility methods

		private void initPropertiesCollection(XmlNode appenderNode, Logger parent)
		{
			// Make a new properties collection.
			properties = new PropertyCollection();

			// Add any properties to the collection depending upon the appender type.
			switch (appenderType)
			{
				case AppenderTypes.File:
				{
					XmlNode filenameNode = appenderNode.Attributes.GetNamedItem("filename");

					// If the FileName path is empty then set it to Path.GetTempPath + Logger Name
					string filename = ProcessPath(parent, filenameNode);
					// An empty or missing filename falls back to the temp folder plus the logger
					// name with slashes removed, for example "App/Web" becomes "%TEMP%\AppWeb".
					if (filename.Length == 0)
					{
						filename = Path.Combine(Path.GetTempPath(), parent.Name.Replace("\\", "").Replace("/", ""));
					}
					properties.Add("FileName", filename);
					// The raw attribute value is stored after ProcessPath has already rewritten
					// it, so it holds backslashes rather than the slashes in the config text.
					if (filenameNode != null) properties.Add("UnprocessedFileName", filenameNode.Value);

					XmlNode archiveNode = appenderNode.Attributes.GetNamedItem("archive");
					// An empty archive attribute gives an empty Archive property; there is no
					// fallback here.
					string archive = ProcessPath(parent, archiveNode);
					properties.Add("Archive", archive);
					if (archiveNode != null) properties.Add("UnprocessedArchive", archiveNode.Value);

					XmlNode maximumsizeNode = appenderNode.Attributes.GetNamedItem("maxsize");
					// MaxSize is in megabytes; anything that is not an int falls back to 100.
					int maxSize = 100;
					try
					{
						if (maximumsizeNode != null)
							maxSize = Convert.ToInt32(maximumsizeNode.Value, CultureInfo.InvariantCulture);
					}
					catch(OutOfMemoryException)
					{
						throw;
					}
					catch
					{
						// invalid configuration data, so just let it be the default if things are busted
					}
					properties.Add("MaxSize", maxSize);
					break;
				}
				case AppenderTypes.EventLog:
				{
					XmlNode nameNode = appenderNode.Attributes.GetNamedItem("logname");
					// An empty logname attribute counts as missing, so the default event log name
					// is used.
					if ((nameNode != null) && (nameNode.Value.Length > 0))
						properties.Add("LogName", nameNode.Value);
					else
						properties.Add("LogName", _defaultEventLogName);
					break;
				}
				case AppenderTypes.Console:
				{
					// No console appender parameters at this stage.
					break;
				}
				default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// Resolution order: rooted paths are kept, "~" is resolved against the application base
		/// directory, and any other relative path goes under the temp folder. For example
		/// "logs/a.txt" becomes "%TEMP%\logs\a.txt", and "~/a.txt" becomes BaseDirectory\a.txt.
		/// This also writes the slash-converted value back into the XML attribute node.
		/// </summary>
		private static string ProcessPath(Logger parent, XmlNode pathAttributeNode)
		{
			// Checks specified pathAttributeNode (such as 'filename' or 'archive'), 
			// and replaces '/' characters with '\' characters, and 
			// defaults the path to the Temp folder if we get a non-absolute path

			if (pathAttributeNode == null || pathAttributeNode.Value.Length == 0)
				return String.Empty;

			// Before checking if the file name is fully qualified,
			// replace forward slashes with backslashes
			pathAttributeNode.Value = pathAttributeNode.Value.Replace(@"/", @"\");

			if (Path.IsPathRooted(pathAttributeNode.Value))
				return pathAttributeNode.Value;

			if (pathAttributeNode.Value.StartsWith("~"))
			{
				string basePath = AppDomain.CurrentDomain.BaseDirectory;
				string path = pathAttributeNode.Value.Substring(1); // Strip off the '~'

				if (path.StartsWith(@"\"))
					path = path.Substring(1); // Strip off the beginning '\'

				// Nothing left after the '~', so use the logger name in the application directory.
				if(path.Length==0)
				{
					path = parent.Name.Replace("\\", "").Replace("/", "");
				}
				return Path.Combine(basePath, path);
			}
			else
			{
				return Path.Combine(Path.GetTempPath(), pathAttributeNode.Value);
			}
		}

		private void initLogLevel(XmlNode appenderNode)
		{
			XmlNode levelNode = appenderNode.Attributes.GetNamedItem("level");
			if (levelNode == null)
			{
				this.logLevel = this._defaultLogLevel; // Warning is the default
				return;
			}
			string loglevelText = levelNode.Value;
			// The match is case-insensitive, so "ERROR" and "Error" both work.
			switch (loglevelText.ToLower(CultureInfo.InvariantCulture))
			{
				case "debug":
				{
					logLevel = NSpring.Logging.Level.Debug;
					break;
				}
				case "info":
				{
					logLevel = NSpring.Logging.Level.Info;
					break;
				}
				case "warning":
				{
					logLevel = NSpring.Logging.Level.Warning;
					break;
				}
				case "error":
				{
					logLevel = NSpring.Logging.Level.Error;
					break;
				}
				default:
				{
					logLevel = this._defaultLogLevel; // log level is missing or bogus, set to Warning
					break;
				}
			}
		}

		private void initAppenderType(XmlNode appenderNode)
		{
			XmlNode typeAttributeNode = appenderNode.Attributes.GetNamedItem("type");
			// A missing type is fatal because the properties that can be used depend on it.
			if (typeAttributeNode == null)
				throw new ConfigurationErrorsException("An 'Appender' was defined without a 'type' attribute in the configuration file. An 'Appender' must have a type defined.");
			string typeString = typeAttributeNode.Value;

			switch (typeString.ToLower(CultureInfo.InvariantCulture))
			{
				case "file":
				{
					this.appenderType = AppenderTypes.File;
					break;
				}
				case "console":
				{
					this.appenderType = AppenderTypes.Console;
					break;
				}
				case "eventlog":
				{
					this.appenderType = AppenderTypes.EventLog;
					break;
				}
				default:
				{
					throw new ConfigurationErrorsException("The type attribute for an appender must be set to 'File', 'Console' or 'EventLog'.");
				}
			}
		}
		
		#endregion
	}
}
