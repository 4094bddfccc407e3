/*
 * Holds the alarm retention settings and the trace flag, reads them from a configuration XML node
 * and writes them back as a generalSettings element. The public setters and Reset set ShouldSave.
 * LoadConfiguration writes the fields directly, so loading alone never asks for a save, and
 * SaveConfiguration clears the flag again. Loading also passes the trace value to the event server
 * log, so tracing follows the stored configuration.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Config.Data;
using VideoOS.EventServer.Common.Domain.Configuration;
using VideoOS.EventServer.Common.Domain.Logging;

namespace VideoOS.EventServer.Alarms.Domain.AlarmSettings
{
    public class AlarmSettingsConfig : IConfigurable
    {
        private readonly ILogger _logger;

        private readonly IEventServerLog _eventServerLog;
        /// <summary>
        /// Default retention in days. These values apply until a loaded or set value replaces them,
        /// and Reset restores them.
        /// </summary>
        private const int DefaultDaysToKeepClosedAlarms = 1;
        private const int DefaultDaysToKeepAllOtherAlarms = 30;
        private const bool DefaultTrace = false;
        private bool _trace;
        private int _daysToKeepClosedAlarms = DefaultDaysToKeepClosedAlarms;
        private int _daysToKeepAllOtherAlarms = DefaultDaysToKeepAllOtherAlarms;

        public AlarmSettingsConfig(ILogger logger, IEventServerLog eventServerLog)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventServerLog = eventServerLog ?? throw new ArgumentNullException(nameof(eventServerLog));
        }

        public int DaysToKeepClosedAlarms
        {
            get => _daysToKeepClosedAlarms;
            // Each setter marks the settings for saving even when the value has not changed, so
            // the next save writes them.
            set
            {
                _daysToKeepClosedAlarms = value;
                ShouldSave = true;
            }
        }
        public int DaysToKeepAllOtherAlarms
        {
            get => _daysToKeepAllOtherAlarms;
            set
            {
                _daysToKeepAllOtherAlarms = value;
                ShouldSave = true;
            }
        }
        public bool Trace
        {
            get => _trace;
            set
            {
                _trace = value;
                ShouldSave = true;
            }
        }

        /// <summary>
        /// Restores all three defaults and marks the settings for saving. Unlike LoadConfiguration,
        /// it does not update the trace flag of the event server log.
        /// </summary>
        public void Reset()
        {
            _daysToKeepClosedAlarms = DefaultDaysToKeepClosedAlarms;
            _daysToKeepAllOtherAlarms = DefaultDaysToKeepAllOtherAlarms;
            _trace = DefaultTrace;
            ShouldSave = true;
        }

        /// <summary>
        /// Same name as the root element that SaveConfiguration writes.
        /// </summary>
        public string ConfigurationName => "generalSettings";

        public void LoadConfiguration(XmlNode configurationNode)
        {
            try
            {
                // A null node keeps all current values and leaves the log's trace flag untouched.
                if (configurationNode != null)
                {
                    var arPrefEl = configurationNode["closedDays"];
                    if (arPrefEl != null)
                    {
                        // An empty element such as <closedDays/> has no child nodes and is
                        // skipped. Non-numeric text fails TryParse and also keeps the previous
                        // value, so 'abc' leaves the default of 1.
                        if (arPrefEl.HasChildNodes)
                        {
                            if (int.TryParse(arPrefEl.InnerText, out var ar))
                            {
                                _daysToKeepClosedAlarms = ar;
                            }
                        }
                    }

                    arPrefEl = configurationNode["alarmDays"];
                    if (arPrefEl != null)
                    {
                        if (arPrefEl.HasChildNodes)
                        {
                            if (int.TryParse(arPrefEl.InnerText, out var ar))
                            {
                                _daysToKeepAllOtherAlarms = ar;
                            }
                        }
                    }

                    arPrefEl = configurationNode["trace"];
                    if (arPrefEl != null)
                    {
                        if (arPrefEl.HasChildNodes)
                        {
                            // Only the text 'true', in any letter case, turns tracing on. 'True'
                            // enables it, while 'yes' or '1' turn it off.
                            _trace = arPrefEl.InnerText.Equals("true", StringComparison.OrdinalIgnoreCase);
                        }
                    }

                    _eventServerLog.SetTraceFlag(Trace);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so any values assigned before the failure stay
                // in effect.
                _logger.LogError("Error loading general settings configuration with message: "+ ex.Message);
            }
        }

        public void CreateDefaultConfiguration()
        {
        }

        public VideoOS.EventServer.Common.Domain.Configuration.Configuration SaveConfiguration()
        {
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("generalSettings");

                writer.WriteElementString("closedDays", DaysToKeepClosedAlarms.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("alarmDays", DaysToKeepAllOtherAlarms.ToString(CultureInfo.InvariantCulture));

                // bool.ToString writes 'True' or 'False', and the case-insensitive comparison in
                // LoadConfiguration reads either back as written.
                writer.WriteElementString("trace", Trace.ToString());

                writer.WriteEndElement();
            }
            // The flag is cleared as soon as the XML is built, whether or not the caller goes on
            // to store it.
            ShouldSave = false;
            return new VideoOS.EventServer.Common.Domain.Configuration.Configuration(sb.ToString());
        }

        public void ConfigurationSaved()
        {
        }

        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
        }

        public bool ShouldSave { get; private set; }
    }
}
