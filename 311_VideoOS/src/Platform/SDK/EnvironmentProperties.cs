using System;
using System.Xml;
using VideoOS.Platform.SDK.Util;

namespace VideoOS.Platform.SDK
{
    using Config;

    /// <summary>
    /// Class that set propeties for the environment for the sdk.
    /// </summary>
    public class EnvironmentProperties : IEnvironmentProperties
    {
        /// <summary>
        /// Initialize properties based on configuration files
        /// </summary>
        /// <param name="queryConfigChanges"></param>
        internal EnvironmentProperties(IQueryConfigurationChanges queryConfigChanges)
        {
            _queryConfigChanges = queryConfigChanges;
            // This routes through the setter to _queryConfigChanges, so a null argument throws
            // here, outside the try block.
            ConfigurationRefreshIntervalInMs = 5000;

            try
            {
                UriBuilder uri = new UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // The settings file is looked for next to this assembly. Unescaping the URI path
                // restores characters such as spaces that UriBuilder encodes.
                string assemblyFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Uri.UnescapeDataString(uri.Path)), "DRARIVELSettings.xml");
                if (System.IO.File.Exists(assemblyFile))
                {
                    // Each setting keeps its default when its node is missing or does not parse.
                    XmlDocument xmlDocument = VideoOS.Utilities.Xml.SafeXmlDocument.Load(assemblyFile);
                    ServerTrace.TraceServerCommunication = GetBoolSetting(xmlDocument, "Settings/LoginTrace", false);
                    KeepLoginServerUriScheme = GetBoolSetting(xmlDocument, "Settings/KeepLoginServerUriScheme", false);
                    LoginServerSvcTimeoutInSeconds = GetIntSetting(xmlDocument, "Settings/LoginServerSvcTimeoutInSeconds", 0);
                }
            }
            catch (System.Exception)
            {
                // Any failure in reading or parsing turns tracing off. Settings assigned before
                // the failure keep their values.
                ServerTrace.TraceServerCommunication = false;
                // ignore the exception
                // most likely we don't have rights to read the file - that is ok
            }
        }

        private static bool GetBoolSetting(XmlDocument doc, string nodePath, bool defaultResult)
        {
            bool result = defaultResult;
            XmlNode nodeSetting = doc.SelectSingleNode(nodePath);
            if (nodeSetting != null)
            {
                // TryParse sets result to false on failure, not to defaultResult, so an unparsable
                // value yields false whatever the default.
                Boolean.TryParse(nodeSetting.InnerText, out result);
            }
            return result;
        }
        private static int GetIntSetting(XmlDocument doc, string nodePath, int defaultResult)
        {
            int result = defaultResult;
            XmlNode nodeSetting = doc.SelectSingleNode(nodePath);
            if (nodeSetting != null)
            {
                // On failure TryParse sets result to 0, not to defaultResult. For example, "abc"
                // gives 0.
                int.TryParse(nodeSetting.InnerText, out result);
            }
            return result;
        }

        private VideoOS.Platform.SDK.Config.IQueryConfigurationChanges _queryConfigChanges;

        VideoOS.Platform.SDK.Config.IQueryConfigurationChanges IEnvironmentProperties.QueryConfigurationChanges
        {
            get { return _queryConfigChanges; }
        }


        /// <summary>
        /// Set a property to get login status traced.
        /// </summary>
        public bool TraceLogin { get; set; }

        /// <summary>
        /// If true, a MessageReceiver will be initialized that will query the server for Configuration changes on a regular base
        /// </summary>
        public bool EnableConfigurationRefresh
        {
            get { return _queryConfigChanges.Enabled; }
            set
            {
                // If we are to change the property, we start or stop the task
                if (_queryConfigChanges.Enabled != value)
                {
                    _queryConfigChanges.Enabled = value;
                    
                    if (value)
                    {
                        // start the task immediately so that future getters don't have to wait for trigger read
                        _queryConfigChanges.StartQuery(false);
                    }
                    else
                    {
                        // when we disable it, we also need to stop current task
                        _queryConfigChanges.StopQuery(false);
                    }
                }
            }
        }

        /// <summary>Indicates if sub-sites should be loaded after initial login to master site</summary>
        [Obsolete("Deprecated. Use masterOnly property passed in SDK calls to control if sub-sites should be loaded after the initial logon.")]
        public bool LoadSubSitesAfterwards { get; set; }

        /// <summary>
        /// If true, try to test configuraiton changes on this frequency (in ms).
        /// The navigation classes will then try to make sure they are updated when the server notifies the SDK that something has changed.
        /// Will have to be disabled (set to false) if the SDK.Services connection can not connect to the ConfigurationAPIService.
        /// </summary>
        public int ConfigurationRefreshIntervalInMs
        {
            get { return _queryConfigChanges.ConfigurationRefreshIntervalInMs; }
            set { _queryConfigChanges.ConfigurationRefreshIntervalInMs = value; }
        }

        /// <summary>
        /// True if scheme e.g. http should be kept if provided on loginserver uri.
        /// If false the scheme will be changed to : http => net.tcp (MI Core and management server 3.5) and http => https (MI Core and management server 4.0 and later)
        /// </summary>
        /// <value>True if scheme e.g. http should be kept if provided on loginserver uri.</value>
        public bool KeepLoginServerUriScheme { get; set; }

        /// <summary>
        /// Number of seconds between call to server to check if a long running login should be alive.
        /// 0 (zero): keep the original implementation.
        /// 1 (one): disable ping.
        /// Any other number: actual ping interval.
        /// </summary>
        public int LoginServerSvcTimeoutInSeconds { get; set; }
    }
}
