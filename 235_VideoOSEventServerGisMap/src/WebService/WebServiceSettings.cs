/*
 * Reads three web service settings from the application's appSettings lazily. The first get of
 * each property parses its key and keeps the parsed value if it is a positive integer (for the
 * port, also at most 65535); otherwise it keeps a built-in default. Each property has its own
 * value field and read flag. Once the flag is set the key is not read again, so later changes to
 * the configuration are not picked up by the running process. A key that is present but rejected
 * produces a debug log entry; a missing key does not.
 */
using System.Configuration;
using System.Globalization;
using VideoOS.EventServer.GisMap.Interface;

namespace VideoOS.EventServer.GisMap.WebService
{
    /// <summary>
    /// Provides convenient access to the app.config settings
    /// </summary>
    public static class WebServiceSettings
    {
        #region Private fields
        /// <summary>
        /// Default port 22331, used when WebServicePort is missing, empty, not a number or out of
        /// range.
        /// </summary>
        private const int _defaultPort = 22331;
        private static int _webServicePort = _defaultPort;
        /// <summary>
        /// Set after the first get whether or not parsing succeeded, so later gets return the
        /// cached value without reading the configuration.
        /// </summary>
        private static bool _webServicePortRead = false;

        private const int _defaultConnections = 100;
        private static int _concurrentConnections = _defaultConnections;
        private static bool _concurrentConnectionsRead = false;

        private const int _defaultReceiveTimeout = 120000; // 2 minutes
        private static int _receiveTimeout = _defaultReceiveTimeout;
        private static bool _receiveTimeoutRead = false;
        #endregion

        #region Public configuration settings
        /// <summary>
        /// The port used for the main web service host.
        /// </summary>
        public static int WebServicePort
        {
            get
            {
                if (!_webServicePortRead)
                {
                    string webServicePortString = ConfigurationManager.AppSettings["WebServicePort"];
                    if (!string.IsNullOrEmpty(webServicePortString))
                    {
                        int webServicePort;
                        // Accepts 1 to 65535, for example "8080"; values such as "0", "70000" or
                        // "abc" are rejected and the default remains.
                        if (int.TryParse(webServicePortString, out webServicePort) && webServicePort > 0 && webServicePort <= 0xffff)
                        {
                            _webServicePortRead = true;
                            _webServicePort = webServicePort;
                        }
                    }

                    // Logs only when the key exists but was rejected. An empty value counts as
                    // existing, so an empty entry is logged while an absent key is silently
                    // replaced by the default.
                    if (webServicePortString != null && !_webServicePortRead)
                    {
                        FileLogger.Instance.Debug(nameof(WebServiceSettings), string.Format(CultureInfo.InvariantCulture, "Error reading WebServicePort from app.config, using default: {0}", _webServicePort));
                    }

                    // Marks the setting as read even on failure, so a bad value is logged once and
                    // not parsed again on each access.
                    _webServicePortRead = true;
                }
                
                return _webServicePort;
            }
        }

        /// <summary>
        /// The number of connections to serve at once.
        /// </summary>
        public static int ConcurrentConnections
        {
            get
            {
                if (!_concurrentConnectionsRead)
                {
                    string webServiceConnectionsString = ConfigurationManager.AppSettings["WebServiceMaxConcurrentCalls"];
                    if (!string.IsNullOrEmpty(webServiceConnectionsString))
                    {
                        int webServiceConnections;
                        // No upper bound here: any positive integer is accepted, for example
                        // "500", while zero or negative values fall back to 100.
                        if (int.TryParse(webServiceConnectionsString, out webServiceConnections) && webServiceConnections > 0)
                        {
                            _concurrentConnectionsRead = true;
                            _concurrentConnections = webServiceConnections;
                        }
                    }
                    
                    if (webServiceConnectionsString != null && !_concurrentConnectionsRead)
                    {
                        FileLogger.Instance.Debug(nameof(WebServiceSettings), string.Format(CultureInfo.InvariantCulture, "Error reading WebServiceMaxConcurrentCalls from app.config, using default: {0}", _concurrentConnections));
                    }

                    _concurrentConnectionsRead = true;
                }
                
                return _concurrentConnections;
            }
        }

        /// <summary>
        /// The timeout used on the service when no data is received from a client (in milliseconds).
        /// </summary>
        public static int ReceiveTimeout
        {
            get
            {
                if (!_receiveTimeoutRead)
                {
                    string receiveTimeoutString = ConfigurationManager.AppSettings["WebServiceReceiveTimeout"];
                    if (!string.IsNullOrEmpty(receiveTimeoutString))
                    {
                        int receiveTimeout;
                        // The value is in milliseconds, so "30000" gives 30 seconds, while "0" or
                        // "-1" keeps the 120000 default.
                        if (int.TryParse(receiveTimeoutString, out receiveTimeout) && receiveTimeout > 0)
                        {
                            _receiveTimeoutRead = true;
                            _receiveTimeout = receiveTimeout;
                        }
                    }
                    
                    // Same rule as for the port: only a present but rejected entry is logged.
                    if (receiveTimeoutString != null && !_receiveTimeoutRead)
                    {
                        FileLogger.Instance.Debug(nameof(WebServiceSettings), string.Format(CultureInfo.InvariantCulture, "Error reading WebServiceReceiveTimeout from app.config, using default: {0}", _receiveTimeout));
                    }

                    _receiveTimeoutRead = true;
                }
                
                return _receiveTimeout;
            }
        }
        #endregion
    }
}
