/*
 * Reads the logging configuration section into settings objects: the section handler builds a
 * LogSettings and files a Logger under its name for each Logger child element. An Appender is
 * built from one XML element and its owning Logger in three steps: type, then level, then
 * type-specific properties. The property step switches on the type, so the type must be set first.
 * Path attributes go through ProcessPath, which normalizes separators in the XML node itself,
 * expands environment variables and anchors relative paths at the application base directory or
 * the temp folder. A missing or unknown type raises ConfigurationErrorsException, while bad levels
 * and sizes fall back to defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Xml;

namespace VideoOS.Diagnostics.Logging.Configuration
{
    /// <summary>
    /// Settings for a single appender of a logger, read from the configuration.
    /// </summary>
    internal sealed class Appender
    {
        private AppenderTypes appenderType;
        private NSpring.Logging.Level logLevel;
        /// <summary>
        /// Type-specific settings keyed by name, filled once by initPropertiesCollection; console
        /// appenders leave it empty.
        /// </summary>
        private System.Data.PropertyCollection properties;
        /// <summary>
        /// Fallback used when the level attribute is absent or is not one of the four recognized
        /// names.
        /// </summary>
        readonly NSpring.Logging.Level _defaultLogLevel = NSpring.Logging.Level.Warning;
        /// <summary>
        /// Event log name used when the logname attribute is missing or empty.
        /// </summary>
        readonly string _defaultEventLogName = "VideoOS";
        
        public AppenderTypes AppenderType
        {
            get { return appenderType; }
        }
        public NSpring.Logging.Level LogLevel
        {
            get { return logLevel; }
        }

        public System.Data.PropertyCollection Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// The order matters: initPropertiesCollection switches on appenderType, so
        /// initAppenderType must run first, and a missing or unknown type throws before any
        /// properties are read.
        /// </summary>
        public Appender(System.Xml.XmlNode appenderNode, Logger parent)
        {
			
            //
            // determine the appender type
            //
            initAppenderType(appenderNode);

            //
            // determine the log level
            //
            initLogLevel(appenderNode);

            //
            // get the properties for this appender
            //
            initPropertiesCollection(appenderNode, parent);
        }

        private void initPropertiesCollection(System.Xml.XmlNode appenderNode, Logger parent)
        {
            properties = new System.Data.PropertyCollection();

            switch (appenderType)
            {
                case AppenderTypes.File:
                    XmlNode filenameNode = appenderNode.Attributes.GetNamedItem("filename");
                    // ProcessPath returns an empty string when the attribute is absent or empty,
                    // which triggers the fallback below: for a logger named "App/Core" the file
                    // becomes "AppCore" in the temp folder, with both slash kinds stripped from
                    // the name.
                    string filename = ProcessPath(parent, filenameNode);
                    if (filename.Length == 0)
                        filename = Path.Combine(Path.GetTempPath(), parent.Name.Replace("\\", "").Replace("/", ""));
                    properties.Add("FileName", filename);
                    // The raw value is kept too, but ProcessPath has already rewritten forward
                    // slashes in the node to backslashes, so this copy carries normalized
                    // separators.
                    if( filenameNode != null)
                        properties.Add("UnprocessedFileName", filenameNode.Value);

                    XmlNode archive = appenderNode.Attributes.GetNamedItem("archive");
                    // Unlike the file name, an absent archive attribute gets no fallback and is
                    // stored as an empty string.
                    string archivePath = ProcessPath(parent, archive);
                    properties.Add("Archive", archivePath);
                    if (archive != null)
                        properties.Add("UnprocessedArchive", archive.Value);

                    XmlNode maxsize = appenderNode.Attributes.GetNamedItem("maxsize");
                    // Stays 100 when the attribute is missing or fails to parse, for example
                    // "10MB" or a value above Int32.MaxValue; only OutOfMemoryException escapes.
                    int maxsizeLength = 100;
                    try
                    {
                        if (maxsize != null)
                            maxsizeLength = Convert.ToInt32(maxsize.Value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (System.OutOfMemoryException)
                    {
                        throw;
                    }
                    catch { } // ignore
                    properties.Add("MaxSize", maxsizeLength);

                    break;
				
                case AppenderTypes.EventLog:
                    XmlNode logName = appenderNode.Attributes.GetNamedItem("logname");
                    if (logName != null && logName.Value.Length > 0)
                    {
                        properties.Add("LogName", logName.Value);
                    }
                    else
                        properties.Add("LogName", _defaultEventLogName);
                    break;

                case AppenderTypes.Console:
                    //console doesn't need associated properties
                    break;

                default:
					
                    break;
            }

        }

        /// <summary>
        /// Resolves a path attribute in a fixed order: environment-variable expansion, then an
        /// already rooted path, then "~" relative to the application base directory, and otherwise
        /// relative to the temp folder, so "logs/a.log" ends up as "logs\a.log" under the temp
        /// path. It also writes the slash-normalized value back into the XML node, which callers
        /// see when they read the node afterwards.
        /// </summary>
        private static string ProcessPath(Logger parent, System.Xml.XmlNode pathAttributeNode)
        {
            if(pathAttributeNode == null || pathAttributeNode.Value.Length == 0)
                return String.Empty; // no change
            // normalize path separators
            pathAttributeNode.Value = pathAttributeNode.Value.Replace("/","\\");

            //handle any environment variable substitutions
            try
            {
                string expand = Environment.ExpandEnvironmentVariables(pathAttributeNode.Value);
                // The expansion is used only if it changed the text and produced a rooted path:
                // "%ProgramData%\logs\a.log" qualifies, while an unknown variable is left
                // unexpanded and the value falls through to the checks below.
                if(expand != pathAttributeNode.Value && Path.IsPathRooted(expand)) // see that something has been substituted and result is a regular path
                    return expand;
            }
            catch (System.ArgumentNullException)
            {
                // ignore 'cannot expand environment variables because the input is empty. Shouldn't happen since we are checking the length
           }

            //fully specified path
            if (Path.IsPathRooted(pathAttributeNode.Value))
                return pathAttributeNode.Value;

            //if it starts with ~ the root would be the application directory of the app domain
            if (pathAttributeNode.Value.StartsWith("~", StringComparison.Ordinal))
            {
                string rootPath = AppDomain.CurrentDomain.BaseDirectory;
                // For "~/logs/a.log", already normalized to "~\logs\a.log", this leaves
                // "logs\a.log" under the base directory; a bare "~" or "~\" falls back to the
                // logger name with its slashes removed.
                string subFolder = pathAttributeNode.Value.Substring(1);
                if (subFolder.StartsWith("\\", StringComparison.Ordinal))
                    subFolder = subFolder.Substring(1);
                if (subFolder.Length == 0)
                    subFolder = parent.Name.Replace("\\", "").Replace("/", "");
                return Path.Combine(rootPath, subFolder);
            }
            else
                return Path.Combine(Path.GetTempPath(), pathAttributeNode.Value);
        }


        
        private void initLogLevel(System.Xml.XmlNode appenderNode)
        {
            System.Xml.XmlNode loglevel = appenderNode.Attributes.GetNamedItem("level");
            if (loglevel == null)
            {
                logLevel = _defaultLogLevel;
                return;
            }
            // Matching is case-insensitive through invariant lower-casing, so "Debug" and "DEBUG"
            // both select Debug; any other text, such as "fatal", falls back to Warning.
            switch (loglevel.Value.ToLower(System.Globalization.CultureInfo.InvariantCulture))
            {
                case "debug":		
                    logLevel = NSpring.Logging.Level.Debug;
                    break;
                case "info":		
                    logLevel = NSpring.Logging.Level.Info;
                    break;
                case "warning":		
                    logLevel = NSpring.Logging.Level.Warning;
                    break;
                case "error":		
                    logLevel = NSpring.Logging.Level.Error;
                    break;
                default:			
                    logLevel = _defaultLogLevel;
                    break;
            }
        }

        private void initAppenderType(System.Xml.XmlNode appenderNode)
        {
            System.Xml.XmlNode type = appenderNode.Attributes.GetNamedItem("type");
            // The type is mandatory: unlike the level, a missing or unrecognized value is a
            // configuration error and does not fall back to a default.
            if (type == null)
            {
                throw new ConfigurationErrorsException("An 'Appender' was defined without a 'type' attribute in the configuration file. An 'Appender' must have a type defined.");
            }

            // set the type of the appender
            switch (type.Value.ToLower(System.Globalization.CultureInfo.InvariantCulture))
            {
                case "file":
                    appenderType = AppenderTypes.File;
                    break;
                case "console":
                    appenderType = AppenderTypes.Console;
                    break;
                case "eventlog":
                    appenderType = AppenderTypes.EventLog;
                    break;
                default:
                    throw new ConfigurationErrorsException("The type attribute for an appender must be set to 'File', 'Console' or 'EventLog'.");
            }
        }
        
    }

    /// <summary>
    /// Typed list of Appender objects over CollectionBase; the indexer casts each stored item, and
    /// Add returns the zero-based position of the new item.
    /// </summary>
    internal class AppenderCollection : CollectionBase
    {
        internal AppenderCollection()
        {
        }

        public Appender this[int index]
        {
            get { return (Appender)List[index]; }
        }

        public int Add(Appender value)
        {
            return List.Add(value);
        }

    }
    /// <summary>
    /// Create log settings structure, read from config file
    /// </summary>
    [System.Reflection.Obfuscation(Exclude=true)]
    internal sealed class ConfigurationSectionHandler : IConfigurationSectionHandler
    {
        /// <summary>
        /// Create log settings structure, read from config file
        /// </summary>
        public ConfigurationSectionHandler()
        {
            //no implementation needed
        }

        /// <summary>
        /// Called by the configuration system for this section. parent and configContext are
        /// ignored, and each direct child element named "Logger" becomes a Logger stored in
        /// settings.Loggers with its Name as the key.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        public object Create(object parent, object configContext, XmlNode section)
        {

            LogSettings settings = new LogSettings();

            foreach (XmlNode loggerNode in section.SelectNodes("Logger"))
            {
                Logger tempLogger = new Logger(loggerNode);
                settings.Loggers[tempLogger.Name] = tempLogger;
            }
            return settings;
        }
    }
}
