using System;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Utilities.Help;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Product neutral help handler
    /// </summary>
    public class CorporateHelp : ICorporateHelp
    {
        private static volatile CorporateHelp instance;

        /// <summary>
        /// The format of the help url. 
        /// {0} - one of Webserver "http" or secure webserver "https"
        /// {1} - Management server name
        /// {2} - Management server http or https port (80 default 443 for Management server name)
        /// {3} - The locale (like "en-us" or "da-dk")
        /// {4} - The topic to be displayed
        /// </summary>
        private const string HELP_URL_FORMAT_TOPIC = "{0}://{1}:{2}/htmlhelp/managementclient/{3}/default.htm#cshid={4}";

        /// <summary>
        /// The internal topic identification that is used to specify the index page
        /// </summary>
        private const int IndexPageTopicID = 90001;

        /// <summary>
        /// The internal topic identification that is used to specify the welcome page
        /// </summary>
        private const int WelcomePageTopicID = 2000;

        /// <summary>
        /// Name of the topics xml file
        /// </summary>
        private const string HELP_TOPICS_FILENAME = "Topics.xml";

        /// <summary>
        /// Name of the topics xml resource name
        /// </summary>
        private const string HELP_TOPICS_RESOURCE_NAME = "VideoOS.Common.Controls.Help.Topics.xml";

        /// <summary>
        /// Default server name
        /// </summary>
        private const string _defaultServerName = "localhost";

        /// <summary>
        /// Default server port
        /// </summary>
        private const int _defaultServerPort = 80;

        /// <summary>
        /// Default culture name
        /// </summary>
        private const string _defaultCultureName = "en-US";

		ILog Logger = LogManager.GetLogger("MainApplication");
		private readonly HelpManager _helpManager = new HelpManager(HelpDisplayer.Instance.Value, HelpUriChecker.Instance.Value);

        private static object sync = new object();

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static CorporateHelp Instance
        {
            [DebuggerStepThrough]
            get
            {
                // Double-checked locking. The field is volatile so that the unlocked check sees a
                // fully constructed instance.
                if (instance == null)
                {
                    lock (sync)
                    {
                        if (instance == null)
                        {
                            instance = new CorporateHelp();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="currentCulture">The current culture string.</param>
        public void Initialize(string currentCulture)
        {
            Initialize(_defaultServerName, _defaultServerPort, currentCulture);
        }

        /// <summary>
        /// Initializes the specified management server name.
        /// </summary>
        /// <param name="managementServerName">Name of the management server.</param>
        /// <param name="managementServerPort">The management server HTTP port - (80 default 443 for Management server name).</param>
        public void Initialize(string managementServerName, int managementServerPort)
        {
            Initialize(managementServerName, managementServerPort, _defaultCultureName);
        }

        /// <summary>
        /// Initializes the specified management server name.
        /// </summary>
        /// <param name="managementServerName">Name of the management server.</param>
        /// <param name="managementServerPort">The management server port (80 default 443 for Management server name).</param>
        /// <param name="currentCulture">The current culture string.</param>
        public void Initialize(string managementServerName, int managementServerPort, string currentCulture)
        {
            // With a null or empty server name the format stays empty.
            string urlFormat = string.Empty;
            if (!string.IsNullOrEmpty(managementServerName))
            {
                // Only port 443 selects https. Any other port, for example 8443, produces an http
                // address.
                string scheme = managementServerPort == 443 ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
                urlFormat = string.Format(CultureInfo.InvariantCulture, HELP_URL_FORMAT_TOPIC, scheme, managementServerName, managementServerPort, "{locale}", "{topic}");
            }

            // Get the version number of the platform from resources
            string version = OemResources.Instance.Manager.ProductVersion.Replace(" ", string.Empty);

            // Initialize can be called more than once, so the manager is closed before each
            // re-initialization.
            _helpManager.Close();

            // Initialize help
            _helpManager.Initialize(OemResources.Instance.Manager.ApplicationHelpUrl, urlFormat, version, currentCulture,
                                    !UseOnlineHelp, new VideoOS.Utilities.Telemetry.LegacyLogWrapper(Logger));
        }

        /// <summary>
        /// Shows the contents page (default help page)
        /// </summary>
        public void ShowContentHelp()
        {
            // This uses the int overload, so 2000 goes straight to the help manager without a
            // table lookup.
            ShowHelpTopic(WelcomePageTopicID);
        }

        #region IHelp Members

        /// <summary>
        /// Shows the welcome page.
        /// </summary>
        public void ShowFindHelp()
        {
            ShowHelp(WelcomePageTopicID);
        }

        /// <summary>
        /// Shows the help topic.
        /// </summary>
        public void ShowHelpTopic(string internalTopicId)
        {
            // Lookup virtual path of help topic in table. Path specifies which file to display in the help user interface
            string topicXmlContent = ReadTopicsXml();
            // The topic table is read and parsed again on every call, so a changed external
            // Topics.xml takes effect without a restart.
            XmlDocument topics = new XmlDocument();
            topics.LoadXml(topicXmlContent);
            string xpath = @"//topic[@id='{0}']";
            xpath = string.Format(CultureInfo.InvariantCulture, xpath, internalTopicId);
            XmlNode node = topics.SelectSingleNode(xpath);
            // A missing entry or an entry with blank text falls back to the index page, 90001.
            if (node == null || node.InnerText.Trim().Length == 0)
            {
                ShowHelp(IndexPageTopicID);
            }
            else
            {
                int id;
                // NumberStyles.Integer accepts surrounding whitespace and a sign, so " 42 " gives
                // 42. Any text that is not an integer falls back to the index page.
                if (!int.TryParse(node.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                    id = IndexPageTopicID;
                ShowHelp(id);
            }
        }

        /// <summary>
        /// First look for an external Topics.xml, then use the embedded default
        /// </summary>
        /// <returns></returns>
        private static string ReadTopicsXml()
        {
            // A Topics.xml placed next to the entry executable takes precedence over the embedded
            // table.
            string applicationDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string topicsFilename = Path.Combine(applicationDirectory, HELP_TOPICS_FILENAME);
            if (File.Exists(topicsFilename))
            {
                return File.ReadAllText(topicsFilename);
            }
            // This name must match the namespace-qualified name of the embedded resource.
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(HELP_TOPICS_RESOURCE_NAME))
            using (StreamReader streamReader = new StreamReader(stream))
            {
                return streamReader.ReadToEnd();
            }
        }
        #endregion

        /// <summary>
        /// Shows the help for the internal topic identification.
        /// </summary>
        public void ShowHelpTopic(int id)
        {
            ShowHelp(id);
        }

        /// <summary>
        /// Shows the specified topic ID.
        /// </summary>
        /// <param name="topicId">The topic id.</param>
        private void ShowHelp(int topicId)
        {
            try
            {
                _helpManager.ShowHelp(topicId);
            }
            catch (HelpManagerException ex)
            {
                // Only HelpManagerException is wrapped. Any other exception propagates unchanged.
                throw new HelpException("An error occurred when opening the help", ex);
            }
        }

        /// <summary>
        /// Defaults to true when the setting is missing, empty or unparsable. Only a value that
        /// Boolean.TryParse reads as false, in any letter case, turns online help off.
        /// </summary>
        public static bool UseOnlineHelp
        {
            get
            {
                bool defaultOnlineHelp = true;
                bool isOnlineHelp = defaultOnlineHelp;
                string useOnlineHelp = ConfigurationManager.AppSettings["UseOnlineHelp"];
                // When TryParse fails it writes false into isOnlineHelp, so the value has to be
                // reset to the default inside this branch.
                if (!String.IsNullOrEmpty(useOnlineHelp) && !Boolean.TryParse(useOnlineHelp, out isOnlineHelp))
                {
                    // value did not parse, use default value
                    isOnlineHelp = defaultOnlineHelp;
                }

                return isOnlineHelp;
            }
        }
    }
}
