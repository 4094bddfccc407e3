/*
 * Holds logging settings that start from constructor defaults. Initialize overrides only the two
 * Idp bundle values, reading them from child elements of an optional XML element. The other bundle
 * values, the cache file path and the Logs map keep whatever the constructor or a caller sets. A
 * null element, a missing child, empty text or text that is not an invariant-culture integer each
 * leave the current value unchanged, so Initialize does not throw for bad values.
 */
using System;
using System.Globalization;
using System.Xml;
using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    internal sealed class LogConfig : ILogConfig
    {
        public string CacheFile { get; set; }

        public int BundleMaxCount { get; private set; }
        public TimeSpan BundleInterval { get; private set; }

        public int IdpBundleMaxCount { get; private set; }
        public TimeSpan IdpBundleInterval { get; private set; }

        /// <summary>
        /// Starts empty, and nothing in this class adds entries.
        /// </summary>
        public System.Collections.Generic.Dictionary<LogType, LogDefinition> Logs { get; private set; }

        public LogConfig()
        {
            Logs = new System.Collections.Generic.Dictionary<LogType, LogDefinition>();
            CacheFile = ".\\Logs.dat";
            BundleMaxCount = 500;
            BundleInterval = TimeSpan.FromMilliseconds(250.0);
            IdpBundleMaxCount = 500;
            IdpBundleInterval = TimeSpan.FromSeconds(10.0);
        }

        public void Initialize(XmlElement logElement)
        {
            if (logElement != null)
            {
                var idpBundleMaxCountElement = logElement["IdpBundleMaxCount"];
                if (idpBundleMaxCountElement != null && !string.IsNullOrEmpty(idpBundleMaxCountElement.InnerText) &&
                    Int32.TryParse(idpBundleMaxCountElement.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var bundleMaxCount))
                {
                    IdpBundleMaxCount = bundleMaxCount;
                }

                var idpBundleIntervalElement = logElement["IdpBundleIntervalSeconds"];
                if (idpBundleIntervalElement != null && !string.IsNullOrEmpty(idpBundleIntervalElement.InnerText) &&
                    Int32.TryParse(idpBundleIntervalElement.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var bundleIntervalSeconds))
                {
                    // The element holds whole seconds, so "30" becomes a 30-second interval; "1.5"
                    // fails the integer parse and keeps the 10-second default.
                    IdpBundleInterval = TimeSpan.FromSeconds(bundleIntervalSeconds);
                }
            }
        }
    }
}
