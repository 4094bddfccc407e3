using System;
using System.Globalization;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Xml;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Diagnostics.Logging;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Utilities.Help;
using VideoOS.Utilities.Telemetry;
using VideoOS.Utilities.Validation;

namespace VideoOS.Event.Server.TrayController.KeyManagement.Help
{
    /// <summary>
    /// Responsible for showing the correct help topic for the event server tray controller KeyManager dialog.
    /// </summary>
    internal class EventServerTrayControllerHelp :ITrayControllerHelp, IDisposable
    {
        [NotNull]
        private readonly ILog _logger;

        private bool _disposed;
        /// <summary>
        /// Slots: server, port, locale, topic.
        /// </summary>
        private const string HelpUrlFormatTopic = @"http://{0}:{1}/htmlhelp/managementclient/{2}/default.htm#cshid={3}";
        /// <summary>
        /// Fallback topic when the mapping has no usable entry.
        /// </summary>
        private const int IndexPageTopicId = 83024;
        private const string HelpTopicsFilename = "Topics.xml";
        private const string HelpTopicsResourceName = "VideoOS.Event.Server.TrayController.KeyManagement.Help.Topics.xml";

        private const string DefaultServerName = "localhost";
        private const int DefaultServerPort = 80;
        private const string DefaultCultureName = "en-US";

        private readonly HelpManager _helpManager = new HelpManager(HelpDisplayer.Instance.Value, HelpUriChecker.Instance.Value);

        /// <summary>
        /// Create an instance to show help topics when called from the KeyManager dialog.
        /// </summary>
        /// <param name="logger">The log interface.</param>
        public EventServerTrayControllerHelp([NotNull] ILog logger)
        {
            logger.NullCheck();
            _logger = logger;
        }

        /// <summary>
        /// Initialize the help manager. After calling this <see cref="ShowHelpTopic"/> can be called.
        /// </summary>
        public void Initialize()
        {
            var helpUrlFormat = string.Format(CultureInfo.InvariantCulture, HelpUrlFormatTopic,
                DefaultServerName, DefaultServerPort, "{locale}", "{topic}");
            // The product version text is passed on with all spaces removed.
            string productVersion = OemResources.ProductVersionText.Replace(" ", string.Empty);

            // Closing first allows Initialize to be called again to re-initialize the manager.
            _helpManager.Close();
            _helpManager.Initialize(OemResources.ManagerApplicationHelpUrl, helpUrlFormat, productVersion,
                DefaultCultureName, false, new LegacyLogWrapper(_logger));
        }

        /// <summary>
        /// Shows the help topic for the specified internal topic ID.
        /// This method can only be called after calling <see cref="Initialize"/>.
        /// </summary>
        /// <param name="internalTopicId">The internal help topic ID.</param>
        public void ShowHelpTopic(string internalTopicId)
        {
            try
            {
                // The topics XML is read and parsed again on every call.
                var helpTopicsXml = ReadTopicsXml();
                var document = new XmlDocument();
                document.LoadXml(helpTopicsXml);

                // Search for external topic ID in help topics XML 
                var xpath = @"//topic[@id='{0}']";
                // Selects the topic element whose id attribute equals the internal ID. That
                // element's text is the external topic ID.
                xpath = string.Format(CultureInfo.InvariantCulture, xpath, internalTopicId);

                var node = document.SelectSingleNode(xpath);

                // A missing or blank mapping opens the index page.
                if (node == null || node.InnerText.Trim().Length == 0)
                {
                    ShowHelp(IndexPageTopicId);
                    return;
                }

                // Text that is not an integer also falls back to the index page.
                if (!int.TryParse(node.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var externalTopicId))
                {
                    externalTopicId = IndexPageTopicId;
                }

                ShowHelp(externalTopicId);
            }
            catch (Exception ex)
            {
                // Any failure, including a HelpException from ShowHelp, is logged and not rethrown
                // to the caller.
                _logger.LogError($"Error when showing help topic: {ex.Message}");
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification="Stream can safely be disposed multiple times")]
        private static string ReadTopicsXml()
        {
            // Check first for file outside assembly, this is for testing purposes only, to allow testers to use a test
            // file without rebuilding the assembly.
            string xmlPath = Path.Combine(
                Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), HelpTopicsFilename);
            // A Topics.xml next to the entry assembly overrides the embedded resource.
            if (File.Exists(xmlPath))
            {
                return File.ReadAllText(xmlPath);
            }

            // Continue with resource stream
            Stream resourceStream = null;
            try
            {
                resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(HelpTopicsResourceName);
                using (var reader = new StreamReader(resourceStream))
                {
                    return reader.ReadToEnd();
                }
            }
            finally
            {
                resourceStream?.Dispose();
            }
        }

        private void ShowHelp(int topicId)
        {
            try
            {
                _helpManager.ShowHelp(topicId);
            }
            catch (HelpManagerException e)
            {
                // Callers see help failures as HelpException, with the original error kept as the
                // inner exception.
                throw new HelpException("An error occurred when opening the help", e);
            }
        }

        /// <summary>
        /// Closes the CHM file if it has been opened and frees up any resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases allocated resources maintained by this class.
        /// </summary>
        /// <param name="disposing">Whether managed resources should be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first call with disposing set does any work.
            if (_disposed || !disposing)
            {
                return;
            }

            _helpManager?.Dispose();

            _disposed = true;
        }
    }
}
