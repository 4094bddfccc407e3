/*
 * Opens context help for the management client by mapping internal topic identifiers to numeric
 * help topics and passing them to a help manager. Initialize must run before ShowHelpTopic. It
 * builds an online help template from fixed defaults and configures the manager with the product's
 * help location, the version without spaces and a default culture. When the manager reports that
 * help is not available, the offline dialog shows the online address instead; other failures are
 * logged and rethrown. Disposing the controller disposes the help manager if it is disposable.
 */
using System;
using System.Globalization;
using VideoOS.Common.Help.UI;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.IM.Plugin.WPFControls.CommonCode.OEM;
using VideoOS.IM.Plugin.WPFControls.ManagementClient.Topics;
using VideoOS.Platform;
using VideoOS.Utilities.Validation;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.Help
{
    internal class HelpController : IHelpController, IDisposable
    {
        #region Constants

        private const string HelpUrlFormatTopic =
            "http://{0}:{1}/htmlhelp/managementclient/{2}/default.htm#cshid={3}";

        private const string DefaultServerName = "localhost";
        private const int DefaultServerPort = 80;
        private const string DefaultCultureName = "en-US";

        #endregion Constants

        #region Class members

        [NotNull]
        private readonly IHelpManager _helpManager;

        [NotNull]
        private readonly IOemResourcesController _oemResourcesController;

        [NotNull]
        private readonly ITopicProvider _topicProvider;

        [NotNull]
        private readonly IOfflineHelpDialog _offlineHelpDialog;

        private bool _disposed;

        #endregion Class members

        #region Public methods

        /// <summary>
        /// Rejects any null dependency at once through NullCheck, so the fields marked NotNull hold
        /// from construction on.
        /// </summary>
        public HelpController([NotNull] IHelpManager helpManager, [NotNull] IOemResourcesController oemResourcesController,
            [NotNull] ITopicProvider topicProvider, [NotNull] IOfflineHelpDialog offlineHelpDialog)
        {
            helpManager.NullCheck(nameof(helpManager));
            oemResourcesController.NullCheck(nameof(oemResourcesController));
            topicProvider.NullCheck(nameof(topicProvider));
            offlineHelpDialog.NullCheck(nameof(offlineHelpDialog));

            _helpManager = helpManager;
            _oemResourcesController = oemResourcesController;
            _topicProvider = topicProvider;
            _offlineHelpDialog = offlineHelpDialog;
        }

        public void Initialize()
        {
            // Fills host and port with the defaults and writes the literal tokens {locale} and
            // {topic} into the last two slots. The result is a template, not a finished address.
            var onlineHelpUriString =
                string.Format(CultureInfo.InvariantCulture, HelpUrlFormatTopic, DefaultServerName, DefaultServerPort, "{locale}", "{topic}");

            // Spaces are removed from the version text, so a version "A B" becomes "AB".
            string productVersion = _oemResourcesController.ProductVersion.Replace(" ", string.Empty);

            // The manager is closed before it is initialized, so a repeated Initialize call starts
            // from a closed manager.
            _helpManager.Close();
            _helpManager.Initialize(_oemResourcesController.ManagerApplicationHelpUrl,
                onlineHelpUriString, productVersion,
                DefaultCultureName);
        }

        public void ShowHelpTopic([NotNull] string internalTopicId)
        {
            internalTopicId.NullCheck(nameof(internalTopicId));
            try
            {
                int topicId = _topicProvider.GetTopicByInternalTopicId(internalTopicId);
                _helpManager.ShowHelp(topicId);
            }
            catch (HelpManagerHelpNotAvailableException e)
            {
                // Help being unavailable is handled here by showing the online address carried by
                // the exception, and the exception is not rethrown.
                _offlineHelpDialog.ShowDialog(e.OnlineUri);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "HelpController",
                    "Error when showing help topic: " + e.Message);
                // Rethrows with the original stack after logging, so callers still see the
                // failure.
                throw;
            }
        }
        #endregion Public methods

        #region IDisposable implementation
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// A second call returns at once. A call with disposing false returns without touching the
        /// manager and leaves the controller unmarked.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (!disposing)
            {
                return;
            }

            (_helpManager as IDisposable)?.Dispose();

            _disposed = true;
        }

        #endregion IDisposable implementation
    }
}
