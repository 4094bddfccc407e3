/*
 * Builds the WCF binding timeouts for the LogConfiguration, LogReader and LogWriter service
 * clients from application settings. Each value falls back on its own to the matching default of a
 * parameterless LogServiceClientBindingParameters. Each property builds a new object on every
 * read, so it reflects the AppSettings that ConfigurationManager returns at that moment.
 */
using System;
using System.Configuration;
using VideoOS.LogServer.Communication.CommunicationFactory;

namespace VideoOS.LogServer.Communication
{
    internal class ConfigSettings
    {
        /// <summary>
        /// Service client parameters as configured by user with app configs for LogConfiguration (write) services. 
        /// </summary>
        public static LogServiceClientBindingParameters LogConfigurationServiceClientBindingParameters
        {
            // The keys ending in Open, Close, Send and ReceiveTimeoutSeconds feed the four
            // constructor arguments in that order; a key that is missing or not an integer keeps
            // only its own default.
            get
            {
                return new LogServiceClientBindingParameters
                (
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogConfiguration.BindingOpenTimeoutSeconds", DefaultLogServiceClientBindingParameters.OpenTimeout),
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogConfiguration.BindingCloseTimeoutSeconds", DefaultLogServiceClientBindingParameters.CloseTimeout),
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogConfiguration.BindingSendTimeoutSeconds", DefaultLogServiceClientBindingParameters.SendTimeout),
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogConfiguration.BindingReceiveTimeoutSeconds", DefaultLogServiceClientBindingParameters.ReceiveTimeout)
                );
            }
        }

        /// <summary>
        /// Service client parameters as configured by user with app configs for LogReader (read) services. 
        /// </summary>
        public static LogServiceClientBindingParameters LogReaderServiceClientBindingParameters
        {
            // The same four keys under the LogReader prefix; a reader setting never affects the
            // writer or configuration clients.
            get
            {
                return new LogServiceClientBindingParameters
                (
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogReader.BindingOpenTimeoutSeconds", DefaultLogServiceClientBindingParameters.OpenTimeout),
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogReader.BindingCloseTimeoutSeconds", DefaultLogServiceClientBindingParameters.CloseTimeout),
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogReader.BindingSendTimeoutSeconds", DefaultLogServiceClientBindingParameters.SendTimeout),
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogReader.BindingReceiveTimeoutSeconds", DefaultLogServiceClientBindingParameters.ReceiveTimeout)
                );
            }
        }

        /// <summary>
        /// Service client parameters as configured by user with app configs for LogWriter (write) services. 
        /// </summary>
        public static LogServiceClientBindingParameters LogWriterServiceClientBindingParameters
        {
            // The same scheme under the LogWriter prefix, read independently of the other two
            // services.
            get
            {
                return new LogServiceClientBindingParameters
                (
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogWriter.BindingOpenTimeoutSeconds", DefaultLogServiceClientBindingParameters.OpenTimeout),
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogWriter.BindingCloseTimeoutSeconds", DefaultLogServiceClientBindingParameters.CloseTimeout),
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogWriter.BindingSendTimeoutSeconds", DefaultLogServiceClientBindingParameters.SendTimeout),
                    SecondsTimeSpanFromAppSettings("VideoOS.LogServer.Communication.LogWriter.BindingReceiveTimeoutSeconds", DefaultLogServiceClientBindingParameters.ReceiveTimeout)
                );
            }
        }

        /// <summary>
        /// Created once and only read for its timeout properties, which supply the defaults for all
        /// three services.
        /// </summary>
        private static readonly LogServiceClientBindingParameters DefaultLogServiceClientBindingParameters = new LogServiceClientBindingParameters();

        /// <summary>
        /// Reads a whole number of seconds. A missing key gives null, which fails to parse and
        /// returns defaultValue. "30" gives 30 seconds. "1.5" or "abc" fail to parse and return
        /// defaultValue. "-5" parses and gives minus five seconds.
        /// </summary>
        private static TimeSpan SecondsTimeSpanFromAppSettings(string appConfigKey, TimeSpan defaultValue)
        {
            if (!int.TryParse(ConfigurationManager.AppSettings[appConfigKey], out var newValue))
            {
                return defaultValue;
            }
            return TimeSpan.FromSeconds(newValue);
        }
    }
}
