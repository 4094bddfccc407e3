/*
 * Connects the plugin to one LPR server and owns a recognition collector and a status collector
 * built from the same server info and command client manager. Init starts both collectors,
 * forwards their status changes through StatusChangeEvent, registers for system and plugin
 * configuration change messages, and pushes the server's current video sources to the recognition
 * collector. Close undoes the registrations and closes the collectors. A system configuration
 * change is relayed to the LPR server on a thread-pool thread, and a video source configuration
 * change re-reads the video sources.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using static VideoOS.Platform.Configuration;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;

namespace VideoOS.LPR.Plugin.Background
{
    /// <summary>
    /// Implementation of IDisposable is detailed on https://msdn.microsoft.com/en-us/library/b1yfkh5e(v=vs.110).aspx
    /// </summary>
    public class LPRServerManager : IDisposable
    {
        /// <summary>
        /// Raised with this manager as sender for each status change reported by the status
        /// collector, once Init has subscribed.
        /// </summary>
        public event EventHandler<StatusReceivedEventArgs> StatusChangeEvent;

        private LPRRecognitionCollector _recognitionCollector;
        private LPRStatusCollector _statusCollector;
        private ServerCommandClientManager _commandClientManager;
        private object _systemChangedReceiver;
        private object _pluginChangedReceiver;
        private ServiceURIInfo _lprServerInfo;

        public LPRServerManager(ServiceURIInfo lprServerInfo, ServerCommandClientManager commandClientManager, DBLicensePlateLists dbHandler)
        {
            _commandClientManager = commandClientManager;
            _lprServerInfo = lprServerInfo;
            _recognitionCollector = new LPRRecognitionCollector(lprServerInfo, commandClientManager, dbHandler);
            _statusCollector = new LPRStatusCollector(lprServerInfo, commandClientManager);
        }

        public void Init()
        {
            _recognitionCollector.Init();
            _statusCollector.Init();
            _statusCollector.StatusChangeEvent += OnStatusChangeEvent;
            // The returned receiver objects are kept so Close can unregister them.
            _systemChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(SystemConfigChangedHandler, new MessageIdFilter(MessageId.System.SystemConfigurationChangedIndication));
            _pluginChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(PluginConfigChangedHandler, new MessageIdFilter("Server.ConfigurationChangedIndication"));

            // Get the currently configured video sources for callback and set the Unregistered Plates list video sources
            SetVideoSources();
        }

        /// <summary>
        /// Receivers are unregistered first, so no further configuration-change callbacks start
        /// while the collectors are being closed.
        /// </summary>
        public void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_pluginChangedReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_systemChangedReceiver);
            _statusCollector.StatusChangeEvent -= OnStatusChangeEvent;
            _recognitionCollector.Close();
            _statusCollector.Close();
        }

        private void OnStatusChangeEvent(object sender, StatusReceivedEventArgs args)
        {
            if (StatusChangeEvent != null)
            {
                StatusChangeEvent(this, args);
            }
        }

        private object SystemConfigChangedHandler(Message message, FQID dest, FQID sender)
        {
            // The work is queued to the thread pool so the message handler returns at once instead
            // of waiting on the remote call.
            System.Threading.ThreadPool.QueueUserWorkItem(OnSystemConfigChange);
            return null;
        }
        private void OnSystemConfigChange(Object state)
        {
            // When there is no client for this server, the change is not relayed.
            var client = _commandClientManager.GetClient(_lprServerInfo);
            if (client != null)
            {
                // Info for LPR server about whether configuration has changed
                try
                {
                    var parameters = new SystemConfigurationHasChangedParams();
                    parameters.ManagementServerId = EnvironmentManager.Instance.MasterSite.ServerId.Id;
                    // Tells the LPR server which management server's configuration changed; a
                    // ServiceFaultException from the call is logged rather than propagated, and
                    // other exceptions are not caught here.
                    client.CallWithRetry(delegate (ServerCommandClient wcfClient, string _) { return wcfClient.SystemConfigurationHasChanged(string.Empty, parameters); });
                }
                catch (ServiceFaultException)
                {
                    EnvironmentManager.Instance.Log(true, nameof(LPRServerManager), string.Format(CultureInfo.InvariantCulture, "Failed to call SystemConfigurationHasChanged on LPR server:  name = {0}, URI = {1}, Id = {2} ", _lprServerInfo.Name, _lprServerInfo.UriArray[0], _lprServerInfo.Instance));
                }
            }
        }

        private object PluginConfigChangedHandler(Message message, FQID dest, FQID sender)
        {
            // Update the callback handler with the new vide source if this is a video source (camera) config update
            if (message.RelatedFQID != null && message.RelatedFQID.Kind == VideoOS.LPR.Common.Constants.LPRVideoSourceKind)
            {
                SetVideoSources();
            }
            return null;
        }

        /// <summary>
        /// Finds this server's item by an FQID whose ObjectId is the server instance, then passes
        /// its child video source items to the recognition collector. If the item is not found, the
        /// collector keeps its previous sources.
        /// </summary>
        private void SetVideoSources()
        {
            ItemNode serverItemRoot = PluginManager.GetItemNode(VideoOS.LPR.Common.Constants.LPRServerKind);
            Item thisServer = serverItemRoot.ItemManager.GetItem(new FQID(new ServerId("LPRServer", string.Empty, 80, Guid.Empty), Guid.Empty, _lprServerInfo.Instance, FolderType.No, VideoOS.LPR.Common.Constants.LPRServerKind));

            if (thisServer != null)
            {
                ItemNode rootItem = PluginManager.GetItemNode(VideoOS.LPR.Common.Constants.LPRVideoSourceKind);
                var videoSourceItems = rootItem.ItemManager.GetItems(thisServer);
                _recognitionCollector.SetVideoSources(new Collection<Item>(videoSourceItems));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the recognition collector is disposed here; unregistering receivers and closing the
        /// collectors is done separately by Close.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _recognitionCollector != null)
            {
                _recognitionCollector.Dispose();
            }
        }
    }
}
