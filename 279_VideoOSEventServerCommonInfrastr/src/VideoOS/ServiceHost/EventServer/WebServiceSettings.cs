using System.Configuration;
using System.Globalization;
using VideoOS.ServiceHost.Common;

namespace VideoOS.ServiceHost.EventServer
{
    /// <summary>
    /// The event server's web service settings from app.config: a setting that is missing or
    /// invalid gives its default, and only an invalid one is logged.
    /// </summary>
    public sealed class WebServiceSettings : IWebServiceSettings
    {
        private readonly ICommunicationServiceHostLog _communicationServiceHostLog;

        public WebServiceSettings(ICommunicationServiceHostLog communicationServiceHostLog)
        {
            _communicationServiceHostLog = communicationServiceHostLog;
            WebServicePort = ReadSetting("WebServicePort", 22331, 65535);
            ConcurrentConnections = ReadSetting("WebServiceMaxConcurrentCalls", 100, int.MaxValue);
            // In milliseconds: 120000 is 2 minutes.
            ReceiveTimeout = ReadSetting("WebServiceReceiveTimeout", 120000, int.MaxValue);
        }

        /// <summary>
        /// Serves on the given port instead of the configured one.
        /// </summary>
        public WebServiceSettings(ICommunicationServiceHostLog communicationServiceHostLog, int port) : this(communicationServiceHostLog)
        {
            WebServicePort = port;
        }

        public int WebServicePort { get; }

        public int ConcurrentConnections { get; }

        public int ReceiveTimeout { get; }

        private int ReadSetting(string key, int defaultValue, int maxValue)
        {
            string setting = ConfigurationManager.AppSettings[key];
            int value;
            if (!string.IsNullOrEmpty(setting) && int.TryParse(setting, out value) && value > 0 && value <= maxValue)
            {
                return value;
            }
            if (setting != null)
            {
                _communicationServiceHostLog.Debug(nameof(WebServiceSettings), string.Format(CultureInfo.InvariantCulture, "Error reading {0} from app.config, using default: {1}", key, defaultValue));
            }
            return defaultValue;
        }
    }
}
