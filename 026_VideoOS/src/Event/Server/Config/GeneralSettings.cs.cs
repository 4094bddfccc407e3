using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Xml;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Events.Domain.Retention;

namespace VideoOS.Event.Server.Config
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// General retention and trace settings are kept in the "generalSettings" XML node. Event
    /// retention is not held here; it is stored in the injected IEventRetentionConfig.
    /// </summary>
    internal class GeneralSettings : IConfigurable
    {
        private readonly IEventRetentionConfig _eventRetentionConfig;

        private const int DefaultDaysToKeepClosedAlarms = 1;
        private const int DefaultDaysToKeepAllOtherAlarms = 30;
        private const int DefaultDaysToKeepLog = 30;
        private const bool DefaultTrace = false;

        private int _daysToKeepClosedAlarms = DefaultDaysToKeepClosedAlarms;
        private int _daysToKeepAllOtherAlarms = DefaultDaysToKeepAllOtherAlarms;
        private int _daysToKeepLog = DefaultDaysToKeepLog;
        private bool _trace = DefaultTrace;

        public GeneralSettings(IEventRetentionConfig eventRetentionConfig)
        {
            _eventRetentionConfig = eventRetentionConfig;
        }

        public int DaysToKeepClosedAlarms
        {
            get { return _daysToKeepClosedAlarms; }
            set
            {
                _daysToKeepClosedAlarms = value;
                // Any assignment marks the settings as changed, even when the value is the same;
                // loading does not, because it writes to the fields directly.
                ShouldSave = true;
            }
        }

        public int DaysToKeepAllOtherAlarms
        {
            get { return _daysToKeepAllOtherAlarms; }
            set
            {
                _daysToKeepAllOtherAlarms = value;
                ShouldSave = true;
            }
        }
        public int DaysToKeepLog
        {
            get { return _daysToKeepLog; }
            set
            {
                _daysToKeepLog = value;
                ShouldSave = true;
            }
        }

        public bool Trace
        {
            get { return _trace; }
            set
            {
                _trace = value;
                ShouldSave = true;
            }
        }

        #region IConfigurable Members

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            _daysToKeepClosedAlarms = DefaultDaysToKeepClosedAlarms;
            _daysToKeepAllOtherAlarms = DefaultDaysToKeepAllOtherAlarms;
            _daysToKeepLog = DefaultDaysToKeepLog;
            _trace = DefaultTrace;
            ShouldSave = true;
        }

        /// <summary>
        /// Gets the name of the configuration.
        /// </summary>
        /// <value>The name of the configuration</value>
        public string ConfigurationName
        {
            get { return "generalSettings"; }
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <param name="configurationNode">An <see cref="XmlNode"/> containing the configuration.</param>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            try
            {
                // Does the configuration node contain any data?
                if (configurationNode != null)
                {
                    // Number of days to keep closed alarms in the Event server.
                    int daysToKeepClosedAlarms;
                    XmlElement tempNode = configurationNode["closedDays"];
                    // An element that is missing, empty or not an integer leaves the current value
                    // as it is. Values are not range-checked, so zero or negative day counts are
                    // accepted.
                    if (tempNode != null && tempNode.HasChildNodes && int.TryParse(tempNode.InnerText, out daysToKeepClosedAlarms))
                    {
                        _daysToKeepClosedAlarms = daysToKeepClosedAlarms;
                    }

                    // Number of days to keep events in the Event server.
                    int daysToKeepEvents;
                    tempNode = configurationNode["eventDays"];
                    if (tempNode != null && tempNode.HasChildNodes && int.TryParse(tempNode.InnerText, out daysToKeepEvents))
                    {
                        // The event retention value is read here but SaveConfiguration never
                        // writes eventDays, so it does not come back from a save and load of this
                        // class.
                        _eventRetentionConfig.DefaultRetention = daysToKeepEvents;
                    }

                    // Number of days to keep log entries in the Event server.
                    int daysToKeepLog;
                    tempNode = configurationNode["logDays"];
                    if (tempNode != null && tempNode.HasChildNodes && int.TryParse(tempNode.InnerText, out daysToKeepLog))
                    {
                        _daysToKeepLog = daysToKeepLog;
                    }

                    // Number of days to keep active alarms in the Event server.
                    int daysToKeepAllOtherAlarms;
                    tempNode = configurationNode["alarmDays"];
                    if (tempNode != null && tempNode.HasChildNodes && int.TryParse(tempNode.InnerText, out daysToKeepAllOtherAlarms))
                    {
                        _daysToKeepAllOtherAlarms = daysToKeepAllOtherAlarms;
                    }

                    tempNode = configurationNode["trace"];
                    if (tempNode != null && tempNode.HasChildNodes)
                    {
                        // Only the text "true" in any letter case turns tracing on; any other
                        // non-empty text turns it off.
                        _trace = tempNode.InnerText.ToLower(CultureInfo.InvariantCulture).Equals("true");
                    }
                    // Delete the old logs
                    Log.DeleteLog(_daysToKeepLog);
                    Log.Instance().SetTraceFlag(Trace);
                }
            }
            catch (Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error loading general settings configuration with message: {0}", e.Message), e);
            }
        }

        /// <summary>
        /// Creates the default configuration.
        /// </summary>
        public void CreateDefaultConfiguration()
        {
        }

        /// <summary>
        /// Saves the configuration.
        /// </summary>
        /// <returns>The new <see cref="Configuration"/>.</returns>
        public Configuration SaveConfiguration()
        {
            StringBuilder sb = new StringBuilder();

            // Create a writer for the XmlDocument that we will store the configuration in.
            using (XmlWriter xmlWriter = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                // Write the node name to the XmlDocument.
                xmlWriter.WriteStartElement("generalSettings");

                // Number of days to keep closed alarms in the Event server.
                xmlWriter.WriteElementString("closedDays", DaysToKeepClosedAlarms.ToString(CultureInfo.InvariantCulture));

                // Number of days to keep log entries in the Event server.
                xmlWriter.WriteElementString("logDays", DaysToKeepLog.ToString(CultureInfo.InvariantCulture));

                // Number of days to keep active alarms in the Event server.
                xmlWriter.WriteElementString("alarmDays", DaysToKeepAllOtherAlarms.ToString(CultureInfo.InvariantCulture));

                // Flag for data logging
                xmlWriter.WriteElementString("trace", Trace.ToString());

                // Write the end of the node to the XmlDocument.
                xmlWriter.WriteEndElement();
            }

            // The changes are marked as saved once the XML is produced, before the caller has
            // stored it.
            ShouldSave = false;

            return new Configuration(sb.ToString());
        }

        /// <summary>
        /// Indicates that the configuration have been saved.
        /// </summary>
        public void ConfigurationSaved()
        {
        }

        /// <summary>
        /// Sets the configuration data cache.
        /// </summary>
        /// <param name="configurationDataCache">An instance of the <see cref="ConfigurationDataCache"/> class.</param>
        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
        }

        /// <summary>
        /// <c>true</c> if this configuration contains changes to the configuration that needs to be saved, <c>false</c> otherwise.
        /// </summary>
        public bool ShouldSave { get; private set; }

        #endregion IConfigurable Members
    }
}
