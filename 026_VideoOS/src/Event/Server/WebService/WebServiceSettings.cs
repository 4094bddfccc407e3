/*
 * Reads the web service port, maximum concurrent calls and receive timeout from appSettings on
 * first use, falls back to built-in defaults for missing or invalid values, and keeps the result
 * for the rest of the process. Each property has its own read flag, so changes to the config file
 * after the first read are not picked up.
 */
using System.Configuration;
using System.Globalization;
using System.Linq;
using VideoOS.Event.Server.Utils.Loggers;

namespace VideoOS.Event.Server.WebService
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    /// <summary>
    /// Settings for the mapping WebServices
    /// </summary>
    public static class WebServiceSettings
    {
        /// <summary>
        /// Default used when WebServicePort is absent or invalid.
        /// </summary>
        private static int _webServicePort = 22331;
        private static bool _webServicePortRead = false;

        /// <summary>
        /// Get the port number for the Map and Status WebServices
        /// </summary>
        public static int WebServicePort
        {
            get
            {
                // The check and the assignments are not synchronised, so concurrent first callers
                // may each read the setting.
                if (!_webServicePortRead)
                {
                    string port = ConfigurationManager.AppSettings["WebServicePort"];
                    int webServicePort;
                    // Accepts only 1 to 65535; for example "0", "70000" or "abc" keep the default
                    // 22331.
                    if (!string.IsNullOrEmpty(port) &&
                        int.TryParse(port, out webServicePort) &&
                        webServicePort > 0 &&
                        webServicePort <= 65535)
                    {
                        _webServicePortRead = true;
                        _webServicePort = webServicePort;
                    }
                    // A missing key is silent; a key that is present but empty or invalid is
                    // logged at debug level together with the default in use.
                    if (port != null && !_webServicePortRead)
                        Log.Debug("MapWebService", string.Format(CultureInfo.InvariantCulture, "Error reading WebServicePort from app.config, using default: {0}", _webServicePort));
                    // Set on both paths, so a bad value is not read and logged again on every
                    // access.
                    _webServicePortRead = true;
                }
                return _webServicePort;
            }
        }

        /// <summary>
        /// Default used when WebServiceMaxConcurrentCalls is absent, empty or not a positive
        /// integer.
        /// </summary>
        private static int _concurrentConnections = 100;
        private static bool _concurrentConnectionsRead = false;

        /// <summary>
        /// Get the number of allowed cuncurrent connections to the web service
        /// </summary>
        public static int ConcurrentConnections
        {
            get
            {
                if (!_concurrentConnectionsRead)
                {
                    string concurrentConnections = ConfigurationManager.AppSettings["WebServiceMaxConcurrentCalls"];
                    int webServiceConcurrentConnections;
                    // Any positive integer is accepted; there is no upper bound.
                    if (!string.IsNullOrEmpty(concurrentConnections) &&
                        int.TryParse(concurrentConnections, out webServiceConcurrentConnections) &&
                        webServiceConcurrentConnections > 0)
                    {
                        _concurrentConnectionsRead = true;
                        _concurrentConnections = webServiceConcurrentConnections;
                    }
                    if (concurrentConnections != null && !_concurrentConnectionsRead)
                        Log.Debug("MapWebService", string.Format(CultureInfo.InvariantCulture, "Error reading WebServiceMaxConcurrentCalls from app.config, using default: {0}", _concurrentConnections));
                    _concurrentConnectionsRead = true;
                }
                return _concurrentConnections;
            }
        }

        /// <summary>
        /// 120000 ms is two minutes; EventServerService turns the value into a TimeSpan for its
        /// bindings.
        /// </summary>
        private static int _receiveTimeout = 120000;
        private static bool _receiveTimeoutRead = false;

        /// <summary>
        /// Get the receive timeout of the web service in milliseconds
        /// </summary>
        public static int ReceiveTimeout
        {
            get
            {
                if (!_receiveTimeoutRead)
                {
                    string receiveTimeout = ConfigurationManager.AppSettings["WebServiceReceiveTimeout"];
                    int webServiceReceiveTimeout;
                    // Zero, negative or unparsable values fall back to the default.
                    if (!string.IsNullOrEmpty(receiveTimeout) &&
                        int.TryParse(receiveTimeout, out webServiceReceiveTimeout) &&
                        webServiceReceiveTimeout > 0)
                    {
                        _receiveTimeoutRead = true;
                        _receiveTimeout = webServiceReceiveTimeout;
                    }
                    if (receiveTimeout != null && !_receiveTimeoutRead)
                        Log.Debug("MapWebService", string.Format(CultureInfo.InvariantCulture, "Error reading WebServiceReceiveTimeout from app.config, using default: {0}", _receiveTimeout));
                    _receiveTimeoutRead = true;
                }
                return _receiveTimeout;
            }
        }

    }
}
