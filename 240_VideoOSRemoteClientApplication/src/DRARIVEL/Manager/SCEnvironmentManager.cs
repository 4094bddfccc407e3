/*
 * Acts as the client's process-wide environment manager: it installs itself as the platform
 * singleton, points the platform service singletons at the application's controller manager, and
 * loads and runs plugins around log-on and log-off. Callers go Initialize,
 * SmartClientLoggedOnStep1, SmartClientLoggedOnStep2, then SmartClientLoggedOff before the next
 * log-on; DeInitialize tears the services down. At log-on, each plugin definition passing
 * CheckFeatureFlag adds its sub-plugins to per-kind lists, and each is Init'd and timed; log-off
 * Closes and clears them. Messages go through a locked receiver list that ExecuteMessage snapshots
 * and calls.
 */
using System.Collections.Generic;
using System.Diagnostics;
using VideoOS.Platform.Common.Logging;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.EventsAndState;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Client.Hid;
using VideoOS.Platform.Data;
using VideoOS.Platform.Log;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager.resources;
using VideoOS.Common.Definition;
using VideoOS.Common.Login;
using VideoOS.RemoteClient.Common.Plugin;
using VideoOS.UI.Common.WPF.Frontpage;
using VideoOS.UI.Common.WPF.Frontpage.Common;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using VideoOS.Shared.MulticastClient;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using PluginDefinition = VideoOS.Platform.PluginDefinition;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    // The namespace VideoOS.Configuration would hide the platform's Configuration class here.
    using Configuration = global::VideoOS.Platform.Configuration;
    /// <summary>
    /// The implementation of the EnvironmentManager interface - including Handling DRARIVEL Plugin loading
    /// </summary>
    public class SCEnvironmentManager : VideoOS.Platform.EnvironmentManager
    {
        /// <summary>
        /// Logger behind the Log overrides. Every line written through it is a debug entry; the
        /// error flag only changes the text prefix.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance
            .CreateLogger("DRARIVEL");

        /// <summary>
        /// Registered receivers with their filters. Every read or write takes a lock on this list,
        /// because receivers can register and unregister from any thread while a message is being
        /// delivered.
        /// </summary>
        private List<RegistreredReceiver> _messageFilters = new List<RegistreredReceiver>();

        /// <summary>
        /// Per-kind plugin lists. They are filled during the log-on steps from every definition
        /// that passes CheckFeatureFlag, Init'd in that order, and Closed and cleared during
        /// log-off, so they only hold content while a user is logged on.
        /// </summary>
        private List<ViewItemPlugin> _allViewItemPlugins = new List<ViewItemPlugin>();
        private List<BackgroundPlugin> _allBackgroundPlugins = new List<BackgroundPlugin>();
        private List<HidPlugin> _allHidPlugins = new List<HidPlugin>();
        private List<SidePanelPlugin> _allSidePanelPlugins = new List<SidePanelPlugin>();
        private List<WorkSpacePlugin> _allWorkSpacePlugins = new List<WorkSpacePlugin>();
        private List<ViewItemToolbarPlugin> _allViewItemToolbarPlugins = new List<ViewItemToolbarPlugin>();
        private List<WorkSpaceToolbarPlugin> _allWorkSpaceToolbarPlugins = new List<WorkSpaceToolbarPlugin>();
        private List<LoginPlugin> _allLoginPlugins = new List<LoginPlugin>();
        private List<VideoOS.Platform.Search.SearchAgentPlugin> _allSearchAgentPlugins = new List<VideoOS.Platform.Search.SearchAgentPlugin>();
        private List<VideoOS.Platform.Search.SearchUserControlsPlugin> _allSearchUserControlsPlugins = new List<VideoOS.Platform.Search.SearchUserControlsPlugin>();
        private List<VideoOS.Platform.Search.SearchToolbarPlugin> _allSearchToolbarPlugins = new List<VideoOS.Platform.Search.SearchToolbarPlugin>();
        private List<ClientAction> _allClientActions = new List<ClientAction>();

        // Dictionary to store Stopwatch objects for each plugin
        private Dictionary<string, Stopwatch> _pluginInitTimeStopwatches = new Dictionary<string, Stopwatch>();

        /// <summary>
        /// Gets or sets a value indicating whether function calls needs to be traced.
        /// </summary>
        /// <value><c>True</c> if trace function calls; otherwise, <c>false</c>.</value>
        public override bool TraceFunctionCalls { get; set; } = ClientApplicationConfiguration.DRARIVELPluginTrace;

        /// <summary>
        /// Feature-parameter id used by CheckSearchAgentLicense for search agents that are unsigned
        /// or carry a public key other than this assembly's.
        /// </summary>
        private readonly Guid _thirdPartyId = new Guid("72443CEB-5A71-41B8-95AB-160A11F7E8F6");

        /// <summary>
        /// Agent ids that stay allowed when the server lacks the SearchCategories option but
        /// reports a version below 13.3.
        /// </summary>
        private readonly Guid[] _pre133SearchAgents =
        {
            new Guid("50F8A616-C795-49C4-A8EE-CAAB5C782CB8"), //Alarms
            new Guid("A33FB5B5-5F9E-49DD-BD1C-1ABB813AF961"), //Locations
            new Guid("0BE9585D-ECFE-4142-BE82-A962157F7090") //Logical Cameras
    };

        /// <summary>
        /// View items created before log-on step 2. They are initialized and the list is cleared in
        /// HandleApplicationStateChangedLoginStep2, after the view item plugins have been Init'd.
        /// </summary>
        private List<PlatformViewItem> _uninitializedPlatformViewItems = new List<PlatformViewItem>();
        /// <summary>
        /// View items waiting for the end of a configuration reload.
        /// SmartClientConfigurationReloadEndHandler calls ConfigCompleteInit on each and then
        /// empties the list.
        /// </summary>
        private List<PlatformViewItem> _platformViewItemsNeedingConfigCompleteInit = new List<PlatformViewItem>();

        /// <summary>
        /// Set once in InitializeContent and used by almost every method, so nothing else here
        /// works before Initialize has run.
        /// </summary>
        private IControllerManager _controllerManager;
        private ApplicationMessageManager _applicationMessageManager;
        /// <summary>
        /// Backs ApplicationLoggedOn. It turns true at the start of log-on step 1 and false at the
        /// start of log-off.
        /// </summary>
        private Boolean _applicationLoggedOn;

        /// <summary>
        /// Initializes the EnvironmentManager.
        /// </summary>
        public static void Initialize()
        {
            // Creates and fills the singleton only on the first call; later calls do nothing, so
            // the services are never built twice.
            if (EnvironmentManager.Instance == null)
            {
                // Instance is assigned before InitializeContent runs, because the content setup
                // and the services it creates read EnvironmentManager.Instance.
                EnvironmentManager.Instance = new SCEnvironmentManager();
                ((SCEnvironmentManager)EnvironmentManager.Instance).InitializeContent();
            }
        }

        /// <summary>
        /// De initializes the EnvironmentManager.
        /// </summary>
        public static void DeInitialize()
        {
            // After DeInitialize, Instance is null, so the static SmartClient* entry points below
            // would throw until Initialize is called again.
            if (EnvironmentManager.Instance != null)
            {
                ((SCEnvironmentManager)EnvironmentManager.Instance).DeInitializeContent();
                EnvironmentManager.Instance = null;
            }
        }

        /// <summary>
        /// Folder name used to build the offline plugin path in InitializeContent and to group
        /// plugin timings in GetPluginInitTimeStopwatch.
        /// </summary>
        public static string QuadaRoRootFolderName { get; } = "QuadaRo";

        /// <summary>
        /// Static entry points for the application's log-on, log-off and reload events. Each casts
        /// Instance, so Initialize must have run. Step 1 must precede step 2, because step 2 relies
        /// on the login plugins, credentials and default receivers that step 1 sets up.
        /// </summary>
        public static void SmartClientLoggedOnStep1()
        {
            ((SCEnvironmentManager)Instance).SmartClientLoggedOnStep1Handler();
        }

        public static void SmartClientLoggedOnStep2()
        {
            ((SCEnvironmentManager)Instance).SmartClientLoggedOnStep2Handler();
        }

        public static void SmartClientLoggedOff()
        {
            ((SCEnvironmentManager)Instance).SmartClientLoggedOffHandler();
        }

        public static void SmartClientConfigurationReloadEnd()
        {
            ((SCEnvironmentManager)Instance).SmartClientConfigurationReloadEndHandler();
        }

        /// <summary>
        /// Runs the deferred ConfigCompleteInit calls queued through
        /// AddPlatformViewItemNeedingConfigCompleteInit and then empties the queue, so each item is
        /// completed once per registration.
        /// </summary>
        private void SmartClientConfigurationReloadEndHandler()
        {
            foreach (var item in _platformViewItemsNeedingConfigCompleteInit)
            {
                item.ConfigCompleteInit();
            }
            _platformViewItemsNeedingConfigCompleteInit.Clear();
        }

        /// <summary>
        /// Order matters here. Init runs first, then every platform service singleton is bound to
        /// the controller manager, then offline mode is read, because the plugin loading further
        /// down branches on SmartClientInOfflineMode.
        /// </summary>
        private void InitializeContent()
        {
            Init();

            //Initialize the AutomationPeerJsonSerializer, used for AutomationId resolving
            AutomationPeerJsonSerializer.Initialize();

            // Each platform service is replaced with an application implementation that wraps the
            // same controller manager; DeInitializeContent later disposes, closes or nulls several
            // of them.
            _controllerManager = Application.ControllerManager;
            Configuration.Instance = new SCConfiguration(_controllerManager);
            ClientControl.Instance = new SCClientControl(_controllerManager);
            InternalCommandService.Instance = new SCInternalCommandService(_controllerManager);
            InternalMediaService.Instance = new SCInternalMediaService(_controllerManager);
            InternalConfigService.Instance = new SCInternalConfigService(_controllerManager);
            VideoOS.Platform.Messaging.Internal.InternalMessagesClientFactory.Instance = new VideoOS.Platform.Common.MessageClient.SdkMessagesClientFactory();
            BookmarkService.Instance = new SCBookmarkService(_controllerManager);
            RestrictedMediaService.Instance = new SCRestrictedMediaService(_controllerManager);

            VideoOS.Platform.Log.LogClient.Instance = new VideoOS.Platform.Common.Logging.LogClient();
            // The log client takes its culture from the UI culture of the thread running
            // InitializeContent.
            VideoOS.Platform.Log.LogClient.Instance.SetCulture(System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());

            // Installs a factory for event-and-state sessions. It builds a session from the given
            // URI, token cache and receiver, and returns it together with its Connect method, so
            // nothing connects here; the caller decides when to start it.
            VideoOS.Platform.EventsAndState.EventsAndStateSession.SetEventsAndSessionFactory((uri, drarivelTokenCache, eventReceiver) =>
            {
                var session = new VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.EventsAndStateSession(new GatewayProvider(uri), drarivelTokenCache,
                    eventReceiver,new Logger("EventsAndStateSession"));

                Action start = session.Connect;
                return (session, start);
            });

            // Must run before the plugin manager is set up, because it sets
            // SmartClientInOfflineMode and SmartClientOfflineDirectory, which the code below
            // reads.
            HandleOfflineMode();

            // The message manager is created here but only wires its default receivers in log-on
            // step 1.
            _applicationMessageManager = new ApplicationMessageManager(_controllerManager);
            EnvironmentOptions["CompanyNameFolder"] = OemResourceController.Instance.CompanyNameString;
            EnvironmentOptions["Manufacturer"] = OemResourceController.Instance.Manufacturer;

            // Load DRARIVEL plugins from QuadaRo folder under SmartClient deploy folder
            global::VideoOS.Platform.Util.PluginManager.Initialize(!ControllerManager.ApplicationController.IsOffline);
            // In offline mode, plugins are also loaded from a folder next to the offline data.
            // Example: the data directory "D:\Export\Data" is cut at its last backslash to
            // "D:\Export" and becomes "D:\Export\Client\QuadaRo".
            if (SmartClientInOfflineMode)
            {
                string offlineDirectory = _controllerManager.ApplicationController.OfflineManager.DataDirectory;
                // A directory with no backslash, or an empty one, is skipped, since LastIndexOf
                // would return -1 and Substring would throw.
                if (!string.IsNullOrEmpty(offlineDirectory) && offlineDirectory.Contains("\\"))
                {
                    offlineDirectory = offlineDirectory.Substring(0, offlineDirectory.LastIndexOf('\\'));
                    offlineDirectory = System.IO.Path.Combine(offlineDirectory, "Client", QuadaRoRootFolderName);
                    global::VideoOS.Platform.Util.PluginManager.InitializeMore(offlineDirectory);
                }
            }
            // mark this environment as using experimental fork


            EnvironmentOptions["ToolkitFork"] = "Yes";
            // Option strings that plugins can read through EnvironmentOptions; each is set to a
            // fixed "Yes" or caller id value.
            EnvironmentOptions["DualItemHierarchy"] = "Yes";
            EnvironmentOptions["SupportTelemetry"] = "Yes";
            EnvironmentOptions["ViewControlSupportChangeLayout"] = "Yes";
            EnvironmentOptions["RestApiCallerId"] = "SC";
            EnvironmentOptions["ApplicationDataFilePath"] = VideoOS.RemoteClient.Application.Common.ApplicationDataPath.BuildApplicationDataFilePath(string.Empty);
            EnvironmentOptions["ShortProductName"] = OemResourceController.Instance.ProductNameString;
        }

        /// <summary>
        /// Shuts down in roughly the reverse order of InitializeContent. The message manager and
        /// log client close first, and the configuration singleton is cleared last. The media and
        /// command services are disposed only if they implement IDisposable.
        /// </summary>
        private void DeInitializeContent()
        {
            _applicationMessageManager.Close();
            VideoOS.Platform.Log.LogClient.Instance.Close();
            BookmarkService.Instance = null;
            InternalConfigService.Instance = null;
            (InternalMediaService.Instance as IDisposable)?.Dispose();
            (InternalCommandService.Instance as IDisposable)?.Dispose();
            ClientControl.Instance.Close();
            Configuration.Instance = null;
        }

        public IControllerManager ControllerManager
        {
            get
            {
                return _controllerManager;
            }
        }

        /// <summary>
        /// The mode follows the selected workroom: Setup state gives ClientSetup, otherwise a live
        /// workspace gives ClientLive. Everything else, including having no workroom at all, counts
        /// as ClientPlayback.
        /// </summary>
        public override Mode Mode
        {
            get
            {
                var workroom = GetSelectedWorkroom();
                if (workroom != null)
                {
                    if (workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                        return Mode.ClientSetup;
                    if (workroom.WorkSpaceController.IsLive)
                        return Mode.ClientLive;
                }

                return Mode.ClientPlayback;
            }
        }

        /// <summary>
        /// Returns null when the main window manager is not there yet or no workrooms exist. Only
        /// then is SelectedWorkroom read, so Mode can be queried early in start-up.
        /// </summary>
        private VideoOS.RemoteClient.Application.Controllers.Workroom.ITabWorkroom GetSelectedWorkroom()
        {
            VideoOS.RemoteClient.Application.Controllers.Workroom.ITabWorkroom workroom = null;
            var workrooms = _controllerManager.MultiWindowController
                .MainUIWindowManager?.WorkroomController.Workrooms;

            if (workrooms != null && workrooms.Any())
            {
                workroom = _controllerManager.MultiWindowController.MainUIWindowManager
                    .WorkroomController.SelectedWorkroom;
            }

            return workroom;
        }

        public override bool ApplicationLoggedOn
        {
            get
            {
                return _applicationLoggedOn;
            }
        }

        public override EnvironmentType EnvironmentType
        {
            get
            {
                return EnvironmentType.SmartClient;
            }
        }

        public override string EnvironmentProduct
        {
            get
            {
                // The company and product names are joined with the invariant culture, and the
                // version with the current culture. Example: major 13, minor 2 and revision letter
                // "a" add " 13.2a".
                string product = String.Format(CultureInfo.InvariantCulture, "{0} {1}", OemResourceController.Instance.CompanyNameString, OemResourceController.Instance.ProductNameString);
                product += String.Format(CultureInfo.CurrentCulture, " {0}.{1}{2}", Application.Version.Major, Application.Version.Minor, Application.Version.RevisionLetter);
                return product;
            }
        }

        /// <summary>
        /// CurrentSite and MasterSite both return the configured server's FQID.
        /// </summary>
        public override FQID CurrentSite
        {
            get
            {
                return Configuration.Instance.ServerFQID;
            }
        }

        public override FQID MasterSite
        {
            get
            {
                return Configuration.Instance.ServerFQID;
            }
        }

        /// <summary>
        /// Both overloads look the site up by server id in the asynchronous configuration; the FQID
        /// overload returns null for a null FQID instead of throwing.
        /// </summary>
        public override Item GetSiteItem(System.Guid id)
        {
            return ((SCConfiguration)Configuration.Instance).ConfigurationAsync.FindSiteItem(id);
        }

        public override Item GetSiteItem(FQID fqid)
        {
            if (fqid == null)
                return null;

            return ((SCConfiguration)Configuration.Instance).ConfigurationAsync.FindSiteItem(fqid.ServerId.Id);
        }

        /// <summary>
        /// Called for view items created before plugins are ready; the item waits in the list until
        /// log-on step 2 initializes it.
        /// </summary>
        internal void AddUninitializedPlatformViewItem(PlatformViewItem platformViewItem)
        {
            _uninitializedPlatformViewItems.Add(platformViewItem);
        }

        internal void AddPlatformViewItemNeedingConfigCompleteInit(PlatformViewItem platformViewItem)
        {
            _platformViewItemsNeedingConfigCompleteInit.Add(platformViewItem);
        }

        /// <summary>
        /// Non-null exactly while the configuration change service is running; the getter below
        /// reports that state.
        /// </summary>
        ConfigurationChangedService _configurationChangedService = null;
        public override bool EnableConfigurationChangedService
        {
            get
            {
                return _configurationChangedService != null;
            }
            set
            {
                // Enabling an already enabled service does nothing, and so does disabling a
                // disabled one. A new service is created, set to a 60-second interval and started
                // only on the first enable.
                if (value)
                {
                    if (_configurationChangedService == null)
                    {
                        _configurationChangedService = new ConfigurationChangedService();
                        _configurationChangedService.CheckInterval = 60; //Check every minute
                        _configurationChangedService.Init();
                    }
                }
                else
                {
                    if (_configurationChangedService != null)
                    {
                        // Closing and dropping the instance means the next enable builds a fresh
                        // service; log-off disables it this way.
                        _configurationChangedService.Close();
                        _configurationChangedService = null;
                    }
                }
            }
        }

        /// <summary>
        /// Forwards with an empty class name, so the text shows "()" where the class would be.
        /// </summary>
        public override void Log(bool error, string where, string text, object[] args)
        {
            Log("", error, where, text, args);
        }

        public override void Log(string nameOfClass, bool error, string where, string text, object[] args)
        {
            // Builds the prefix. Example: error true, where "Init" and class "Foo" give "Error:
            // Init (Foo)", and the line becomes "Error: Init (Foo):" followed by the text.
            string formattedWhere = string.Format(CultureInfo.InvariantCulture, "{0}: {1} ({2})",
                error ? "Error" : "Debug", where, nameOfClass);

            if (args == null)
                args = new object[0];

            string logTextLine = formattedWhere + ":" + text;

            if (args != null)
            {
                // Exceptions, items and plugin definitions in args are each logged as their own
                // debug entry. Any other argument is appended to the main line after ", " using
                // ToString, and the main line is written last.
                foreach (var o in args)
                {
                    // Exception
                    var exception = o as Exception;
                    if (exception != null)
                    {
                        _logger.LogDebug(exception, "......Exception:{ExceptionMessage}", exception.Message);
                    }

                    // Item
                    var item = o as Item;
                    if (item != null)
                    {
                        _logger.LogDebug("......Item: {ItemName}", item.Name ?? "no name for Item");
                    }

                    // PluginDefinition
                    var pluginDefinition = o as PluginDefinition;
                    if (pluginDefinition != null)
                    {
                        _logger.LogDebug("......pluginDefinition: {PluginDefinition}",
                            pluginDefinition.Name);
                    }

                    if (exception == null && item == null && pluginDefinition == null)
                        logTextLine = logTextLine + ", " + o.ToString();
                }
            }

            _logger.LogDebug("{LogLine}", logTextLine);
        }

        /// <summary>
        /// Writes the exception through Log, then to Trace, then shows a dialog. The dialog is
        /// skipped quietly when the main window is not loaded.
        /// </summary>
        public override void ExceptionHandler(string where, Exception exception)
        {
            string longWhere = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", where, "");
            // ExceptionToString lists inner exceptions before the outer one, so the log reads from
            // the root cause outwards.
            Log(true, where, ExceptionToString(exception));
            Trace.WriteLine(where + longWhere + exception.Message + exception.StackTrace);
            ExceptionDialog(where, exception);
        }

        public override void ExceptionHandler(string nameOfClass, string where, Exception exception)
        {
            string longWhere = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", where, nameOfClass);
            Log(nameOfClass, true, where, ExceptionToString(exception));
            Trace.WriteLine(where + longWhere + exception.Message + exception.StackTrace);
            ExceptionDialog(nameOfClass, where, exception);
        }

        /// <summary>
        /// Dispatcher.Invoke runs the lambda on the UI thread and waits for it to finish. The empty
        /// catch below stops failures, such as a missing Application.Current during shutdown, from
        /// reaching the caller.
        /// </summary>
        public override void ExceptionDialog(string where, Exception exception)
        {
            // ExceptionDialog catched all exceptions - allow that during shutdown
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(
                        () =>
                        {
                            // No dialog while the main window is not loaded, so errors during
                            // start-up or shutdown are only logged.
                            if (!System.Windows.Application.Current.MainWindow.IsLoaded)
                                return;

                            string message = string.Format(CultureInfo.CurrentCulture, Strings.ExceptionDialogMessage, where, exception.Message);

                            WpfMessageBox.Show(
                                System.Windows.Application.Current.MainWindow,
                                message,
                                Strings.ExceptionDialogCaption,
                                exception);
                        }
                        ));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as the other overload, except that the class name is added in brackets after the
        /// location in the message.
        /// </summary>
        public override void ExceptionDialog(string nameOfClass, string where, Exception exception)
        {
            // ExceptionDialog catched all exceptions - allow that during shutdown
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        if (!System.Windows.Application.Current.MainWindow.IsLoaded)
                            return;

                        string message = string.Format(CultureInfo.CurrentCulture, Strings.ExceptionDialogMessage,
                            where + " (" + nameOfClass + ")", exception.Message);

                        WpfMessageBox.Show(
                            System.Windows.Application.Current.MainWindow,
                            message,
                            Strings.ExceptionDialogCaption,
                            exception);
                    }
                    ));
            }
            catch
            {
            }
        }

        /// <summary>
        /// The returned RegistreredReceiver is the token callers hand back to UnRegisterReceiver.
        /// The same receiver can be registered more than once and then gets each message once per
        /// registration.
        /// </summary>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            lock (_messageFilters)
            {
                RegistreredReceiver registreredReceiver = new RegistreredReceiver(messageReceiver, messageFilter);
                _messageFilters.Add(registreredReceiver);
                return registreredReceiver;
            }
        }


        /// <summary>
        /// Setting Unregistered matters because ExecuteMessage may already hold a copy containing
        /// this receiver; the flag makes that copy skip it. An unknown or foreign token is only
        /// logged.
        /// </summary>
        public override void UnRegisterReceiver(object registeredReceiver)
        {
            lock (_messageFilters)
            {
                RegistreredReceiver registreredReceiver = registeredReceiver as RegistreredReceiver;
                if (registreredReceiver != null && _messageFilters.Contains(registreredReceiver))
                {
                    registreredReceiver.Unregistered = true;
                    _messageFilters.Remove(registreredReceiver);
                    return;
                }
                Log(false, "UnRegisterReceiver", "Unable to find object to UnRegister");
            }
        }

        /// <summary>
        /// Ids ending in "Command" or "Request" are run directly on the calling thread. All other
        /// messages go through the dispatcher's InvokeOrCall helper, and the boxed result is cast
        /// back to the collection of receiver answers.
        /// </summary>
        public override System.Collections.ObjectModel.Collection<object> SendMessage(Message message, FQID destination, FQID sender)
        {
            System.Collections.ObjectModel.Collection<object> collection = null;

            if (message.MessageId.EndsWith("Command", StringComparison.Ordinal) || message.MessageId.EndsWith("Request", StringComparison.Ordinal))
            {
                collection = ExecuteMessage(message, destination, sender, "SendMessage") as System.Collections.ObjectModel.Collection<object>;
            }
            else
            {
                collection = System.Windows.Application.Current.Dispatcher.InvokeOrCall(new Func<Message, FQID, FQID, string, object>(ExecuteMessage), message, destination, sender, "SendMessage") as System.Collections.ObjectModel.Collection<object>;
            }
            return collection;
        }

        /// <summary>
        /// Ids starting with "Control." run synchronously on the caller's thread. Every other
        /// message is queued with InvokeAsync and the method returns at once, so receivers' answers
        /// are dropped.
        /// </summary>
        public override void PostMessage(Message message, FQID destination, FQID sender)
        {
            if (message.MessageId.StartsWith("Control.", StringComparison.Ordinal))
            {
                ExecuteMessage(message, destination, sender, "PostMessage");
            }
            else
            {
                System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    return ExecuteMessage(message, destination, sender, "PostMessage");
                });
            }
        }

        /// <summary>
        /// Collects the matching receivers under the lock, then calls them outside it. A receiver
        /// can therefore register or unregister, even itself, during delivery without changing the
        /// list being walked or blocking other threads.
        /// </summary>
        private object ExecuteMessage(Message message, FQID destination, FQID sender, string logMessage)
        {
            System.Collections.ObjectModel.Collection<object> res = new System.Collections.ObjectModel.Collection<object>();
            //Copy the list to allow receivers to unregister themselves
            List<RegistreredReceiver> copyList = new List<RegistreredReceiver>();
            lock (_messageFilters)
            {
                foreach (RegistreredReceiver registreredReceiver in _messageFilters)
                {
                    // A receiver registered with a null filter matches every message.
                    if (registreredReceiver.MessageFilter == null || registreredReceiver.MessageFilter.Match(message, destination, sender))
                    {
                        copyList.Add(registreredReceiver);
                    }
                }
            }

            foreach (RegistreredReceiver registreredReceiver in copyList)
            {
                // Each receiver has its own try block, so one that throws is reported through
                // ExceptionHandler and the remaining receivers still get the message.
                try
                {
                    //Check registered
                    if (registreredReceiver.Unregistered == false)
                    {
                        if (TraceFunctionCalls)
                            Log(false, logMessage, message.MessageId + " to " + registreredReceiver.MessageReceiver.Method.DeclaringType.Name + "." + registreredReceiver.MessageReceiver.Method.Name);

                        object o = registreredReceiver.MessageReceiver(message, destination, sender);
                        // Only non-null answers are collected; an empty collection means either no
                        // match or no answers.
                        if (o != null)
                            res.Add(o);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler(logMessage, ex);
                }
            }
            return res;
        }

        /// <summary>
        /// Built on every read. It holds the ids declared by all loaded plugin definitions, then
        /// the built-in ids found by reflection over the nested classes of MessageId. A definition
        /// returning null adds nothing.
        /// </summary>
        public override List<string> MessageIdList
        {
            get
            {
                List<string> messageIds = new List<string>();
                ArrayList pluginDefinitions = PluginManager.GetPluginDefinitions();
                foreach (PluginDefinition pluginDefinition in pluginDefinitions)
                {
                    List<string> ids = pluginDefinition.PluginDefinedMessageIds;
                    if (ids != null)
                        messageIds.AddRange(ids);
                }

                //Extract built in message ids
                MessageId msg = new MessageId();
                Type msgType = msg.GetType();
                Type[] types = msgType.GetNestedTypes();
                messageIds.AddRange(FindMessageIds(types, ""));

                return messageIds;
            }
        }

        /// <summary>
        /// Asks every login plugin for a custom login control on each read, wrapping the non-null
        /// ones. A plugin that throws is logged and left out. The list is empty until log-on step 1
        /// has filled _allLoginPlugins.
        /// </summary>
        public IList<ISubViewModel> SubViewModels
        {
            get
            {
                List<ISubViewModel> result = new List<ISubViewModel>();
                foreach (LoginPlugin loginPlugin in _allLoginPlugins)
                {
                    string logMessage = "LoginPlugin.GenerateCustomLoginUserControl()";
                    try
                    {
                        LoginUserControl loginUserControl = loginPlugin.GenerateCustomLoginUserControl();
                        if (loginUserControl != null)
                            result.Add(new PluginLoginSubViewModel(loginUserControl));
                    }
                    catch (Exception ex)
                    {
                        Log(true, logMessage, ex.Message, ex);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Includes only login plugins whose IncludeInLoginFlow is true; a plugin that throws when
        /// asked is logged and left out.
        /// </summary>
        public IList<VideoOS.RemoteClient.Application.Common.ILoginTask> LoginTasks
        {
            get
            {
                List<VideoOS.RemoteClient.Application.Common.ILoginTask> result = new List<VideoOS.RemoteClient.Application.Common.ILoginTask>();
                foreach (LoginPlugin loginPlugin in _allLoginPlugins)
                {
                    string logMessage = "LoginPlugin.IncludeInLoginFlow";
                    try
                    {
                        if (loginPlugin.IncludeInLoginFlow)
                            result.Add(new PluginLoginTask(loginPlugin));
                    }
                    catch (Exception ex)
                    {
                        Log(true, logMessage, ex.Message, ex);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Exposes the live list, not a copy. Log-on step 2 fills it, search code reads it, and
        /// log-off clears it.
        /// </summary>
        public List<VideoOS.Platform.Search.SearchAgentPlugin> AllSearchAgentPlugins
        {
            get
            {
                return _allSearchAgentPlugins;
            }
        }

        /// <summary>
        /// Writes a debug line before a plugin call, but only while TraceFunctionCalls is set.
        /// </summary>
        internal void TraceCallToPlugin(ViewItemPlugin viewItemPlugin, string function)
        {
            if (TraceFunctionCalls)
                Log(false, "Calling:" + viewItemPlugin.Name, function);
        }

        internal void TraceCallToPlugin(string method, string function)
        {
            if (TraceFunctionCalls)
                Log(false, "Calling:" + method, function);
        }

        /// <summary>
        /// Re-reads offline mode, since it can change between start-up and log-on, and marks the
        /// application as logged on. It then publishes the login credentials and authentication
        /// type for plugins before any plugin is Init'd.
        /// </summary>
        private void SmartClientLoggedOnStep1Handler()
        {
            HandleOfflineMode();
            _applicationLoggedOn = true;

            NetworkCredential networkCredential = null;
            // "Negotiate" stays only if no credentials exist and the client is online. External
            // identity-provider logins report "External", other logins use their own AuthType, and
            // offline without credentials gives an empty type.
            EnvironmentManager.Instance.LoginAuthType = "Negotiate";

            IClientCredentials clientCredentials = _controllerManager.ServerCommandController.Credentials;
            if (clientCredentials != null)
            {
                networkCredential = clientCredentials.NetworkCredential;

                if (clientCredentials.AuthenticationType != RemoteClient.Common.Login.AuthenticationType.ExternalIDP)
                {
                    EnvironmentManager.Instance.LoginAuthType = clientCredentials.AuthType;
                }
                else
                {
                    EnvironmentManager.Instance.LoginAuthType = "External";
                }
            }
            else if(_controllerManager.ApplicationController.IsOffline)
            {
                EnvironmentManager.Instance.LoginAuthType = String.Empty;
            }

            EnvironmentManager.Instance.LoginNetworkCredential = networkCredential;
            ((SCConfiguration)Configuration.Instance).UserLoggedIn();

            FillLoginServerProductInfo();

            // Default receivers and ClientControl are set up before the login plugins run, so
            // those plugins can already send messages.
            _applicationMessageManager.SetupDefaultMessageReceivers();
            ClientControl.Instance.Init();

            HandleApplicationStateChangedLoginStep1();
        }

        private void SmartClientLoggedOnStep2Handler()
        {
            // All plugins are Init'd first, and only then is the logged-on indication sent, so
            // receivers registered during plugin Init receive it.
            HandleApplicationStateChangedLoginStep2();

            Message msg = new Message(Platform.Messaging.MessageId.System.ApplicationLoggedOnIndication);
            SendMessage(msg);

            // Register DRARIVEL plugin integrations
            // Do this at the end of the login process, so all other information is known
            if (!SmartClientInOfflineMode && _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().IntegrationRegistrations)
            {
                // Integration registration runs last, only when online and when the master
                // server's options enable it.
                RegisterQuadaRo();
            }
        }

        /// <summary>
        /// Registers every loaded definition not excluded by the plugin manager, on a pool thread,
        /// without waiting for the result. The Where query is deferred, so Any evaluates it here
        /// and the task evaluates it again.
        /// </summary>
        private void RegisterQuadaRo()
        {
            ArrayList pluginDefinitions = PluginManager.GetPluginDefinitions();
            var integrationsToRegister = pluginDefinitions.OfType<PluginDefinition>().Where(p => !PluginManager.ShouldBeExcludedFromRegistration(p.Id));

            if (integrationsToRegister.Any())
            {
                Task.Run(() => _controllerManager.ServerCommandController.RegisterPluginIntegrations(integrationsToRegister, true));
            }
        }

        /// <summary>
        /// The logged-off indication goes out before the plugins are closed, so plugin receivers
        /// are still registered to see it. Security and configuration state are cleared after that.
        /// </summary>
        private void SmartClientLoggedOffHandler()
        {
            _applicationLoggedOn = false;
            Message msg = new Message(Platform.Messaging.MessageId.System.ApplicationLoggedOffIndication);
            SendMessage(msg);
            HandleApplicationStateChangedLogoff();
            SecurityAccess.Logoff();
            ((SCConfiguration)Configuration.Instance).UserLoggedOut();
        }

        /// <summary>
        /// Recursive. Each level writes its inner exception first between the inner and outer
        /// headers. A null Source or TargetSite is replaced by the exception message, and the stack
        /// trace is added only when present.
        /// </summary>
        private string ExceptionToString(Exception e)
        {
            StringBuilder sb = new StringBuilder();
            if (e.InnerException != null)
            {
                sb.Append(Strings.InnerException);
                sb.Append(Environment.NewLine);
                sb.Append(ExceptionToString(e.InnerException));
                sb.Append(Environment.NewLine);
                sb.Append(Strings.OuterException);
                sb.Append(Environment.NewLine);
            }
            sb.Append(Strings.ExceptionSource);
            sb.Append(e.Source == null ? e.Message : e.Source);
            sb.Append(Environment.NewLine);
            sb.Append(Strings.ExceptionType);
            sb.Append(e.GetType().FullName);
            sb.Append(Environment.NewLine);
            sb.Append(Strings.ExceptionMessage);
            sb.Append(e.Message);
            sb.Append(Environment.NewLine);
            sb.Append(Strings.ExceptionTargetSite);
            sb.Append(e.TargetSite == null ? e.Message : e.TargetSite.Name);
            sb.Append(Environment.NewLine);
            if (e.StackTrace != null)
            {
                string str = e.StackTrace.ToString();
                sb.Append(str);
            }
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }

        /// <summary>
        /// Depth-first walk over nested types, building dotted names. Example: the nested type
        /// System with the field ApplicationLoggedOnIndication gives
        /// "System.ApplicationLoggedOnIndication". A type's nested names are added before its own
        /// fields.
        /// </summary>
        private List<string> FindMessageIds(Type[] types, string preName)
        {
            List<string> names = new List<string>();
            foreach (Type type in types)
            {
                string name = preName + type.Name + ".";
                Type[] subTypes = type.GetNestedTypes();
                if (subTypes != null)
                    names.AddRange(FindMessageIds(subTypes, name));

                // GetFields with no arguments returns public fields, which includes public
                // constants.
                System.Reflection.FieldInfo[] fieldInfos = type.GetFields();
                foreach (System.Reflection.FieldInfo fieldInfo in fieldInfos)
                {
                    names.Add(name + fieldInfo.Name);
                }
            }

            return names;
        }

        /// <summary>
        /// Refreshes the base class's offline flags. The offline directory is only set when offline
        /// and is kept from earlier calls otherwise.
        /// </summary>
        private void HandleOfflineMode()
        {
            SmartClientInOfflineMode = _controllerManager.ApplicationController.IsOffline;
            if (SmartClientInOfflineMode)
            {
                SmartClientOfflineDirectory = _controllerManager.ApplicationController.OfflineManager.DataDirectory;
            }
        }

        /// <summary>
        /// Clears the timing dictionary so the report at the end of step 2 covers only this log-on.
        /// </summary>
        private void HandleApplicationStateChangedLoginStep1()
        {
            // Reset plugin initialization timers
            _pluginInitTimeStopwatches.Clear();

            // Adds the login plugins of each definition passing CheckFeatureFlag. A definition
            // that throws while listing is logged and skipped, so the others still load.
            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildLoginPluginList";
                try
                {
                    List<LoginPlugin> loginPlugins = pluginDefinition.LoginPlugins;
                    if (loginPlugins != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            foreach (LoginPlugin loginPlugin in loginPlugins)
                            {
                                _allLoginPlugins.Add(loginPlugin);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            // Inits each login plugin with the current domain and user name; failures are logged
            // and the loop continues. The stopwatch stops in finally, so time spent in a failing
            // Init is still counted.
            foreach (LoginPlugin loginPlugin in _allLoginPlugins)
            {
                string logMessage = "LoginPlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(loginPlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(loginPlugin.Name, logMessage);
                    loginPlugin.Init(_controllerManager.ServerCommandController.VMODomainAndUser);
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }
        }

        /// <summary>
        /// Each plugin kind goes through the same two passes: collect from every definition that
        /// passes CheckFeatureFlag, then Init each collected plugin with its own try and timing.
        /// This pass Inits the definitions themselves before any of their sub-plugins.
        /// </summary>
        private void HandleApplicationStateChangedLoginStep2()
        {
            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "PluginDefinition.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(pluginDefinition);
                // The stopwatch also runs for definitions rejected by the feature check, which add
                // almost no time.
                timeStopwatch.Start();
                try
                {
                    if (CheckFeatureFlag(pluginDefinition))
                    {
                        TraceCallToPlugin(pluginDefinition.Name, logMessage);
                        pluginDefinition.Init();
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildViewItemPluginList";
                try
                {
                    List<ViewItemPlugin> viewItemPlugins = pluginDefinition.ViewItemPlugins;
                    if (viewItemPlugins != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            foreach (ViewItemPlugin viewItemPlugin in viewItemPlugins)
                            {
                                _allViewItemPlugins.Add(viewItemPlugin);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (ViewItemPlugin viewItemPlugin in _allViewItemPlugins)
            {
                string logMessage = "ViewItemPlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(viewItemPlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(viewItemPlugin.Name, logMessage);
                    viewItemPlugin.Init();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }


            // Pending view items are initialized only after the view item plugins above have been
            // Init'd, then the queue is emptied so later items go through
            // AddUninitializedPlatformViewItem again.
            foreach (PlatformViewItem platformViewItem in _uninitializedPlatformViewItems)
            {
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(platformViewItem);
                timeStopwatch.Start();
                platformViewItem.Initialize();
                timeStopwatch.Stop();
            }
            _uninitializedPlatformViewItems.Clear();

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildBackgroundPluginList";
                try
                {
                    List<BackgroundPlugin> backgroundPlugins = pluginDefinition.BackgroundPlugins;
                    if (backgroundPlugins != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            foreach (BackgroundPlugin backgroundPlugin in backgroundPlugins)
                            {
                                // Background plugins are kept only when SmartClient is among their
                                // TargetEnvironments.
                                if (backgroundPlugin.TargetEnvironments.Contains(EnvironmentType.SmartClient))
                                {
                                    _allBackgroundPlugins.Add(backgroundPlugin);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (BackgroundPlugin backgroundPlugin in _allBackgroundPlugins)
            {
                string logMessage = "BackgroundPlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(backgroundPlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(backgroundPlugin.Name, logMessage);
                    backgroundPlugin.Init();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildHidPluginList";
                try
                {
                    if (CheckFeatureFlag(pluginDefinition))
                    {
                        // A definition with no HID plugins is treated as an empty list.
                        var hidPlugins = pluginDefinition.HidPlugins ?? new List<HidPlugin>();
                        foreach (var hidPlugin in hidPlugins)
                        {
                            _allHidPlugins.Add(hidPlugin);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (HidPlugin hidPlugin in _allHidPlugins)
            {
                string logMessage = "HidPlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(hidPlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(hidPlugin.Name, logMessage);
                    hidPlugin.Init();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildWorkSpacePluginList";
                try
                {
                    List<WorkSpacePlugin> workSpacePlugins = pluginDefinition.WorkSpacePlugins;
                    if (workSpacePlugins != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            foreach (WorkSpacePlugin workSpacePlugin in workSpacePlugins)
                            {
                                _allWorkSpacePlugins.Add(workSpacePlugin);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (WorkSpacePlugin workSpacePlugin in _allWorkSpacePlugins)
            {
                string logMessage = "WorkSpacePlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(workSpacePlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(workSpacePlugin.Name, logMessage);
                    workSpacePlugin.Init();
                    // Per-view-item properties are restored right after each workspace plugin's
                    // Init; a failing Init skips this for that plugin.
                    LoadWorkspaceViewItemProperties(workSpacePlugin);
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildWorkSpaceToolbarPluginList";
                try
                {
                    List<WorkSpaceToolbarPlugin> workSpaceToolbarPlugins = pluginDefinition.WorkSpaceToolbarPlugins;
                    if (workSpaceToolbarPlugins != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            foreach (WorkSpaceToolbarPlugin workSpaceToolbarPlugin in workSpaceToolbarPlugins)
                            {
                                _allWorkSpaceToolbarPlugins.Add(workSpaceToolbarPlugin);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (WorkSpaceToolbarPlugin workSpaceToolbarPlugin in _allWorkSpaceToolbarPlugins)
            {
                string logMessage = "WorkSpaceToolbarPlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(workSpaceToolbarPlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(workSpaceToolbarPlugin.Name, logMessage);
                    workSpaceToolbarPlugin.Init();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildViewItemToolbarPluginList";
                try
                {
                    List<ViewItemToolbarPlugin> viewItemToolbarPlugins = pluginDefinition.ViewItemToolbarPlugins;
                    if (viewItemToolbarPlugins != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            foreach (ViewItemToolbarPlugin viewItemToolbarPlugin in viewItemToolbarPlugins)
                            {
                                _allViewItemToolbarPlugins.Add(viewItemToolbarPlugin);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (ViewItemToolbarPlugin viewItemToolbarPlugin in _allViewItemToolbarPlugins)
            {
                string logMessage = "ViewItemToolbarPlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(viewItemToolbarPlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(viewItemToolbarPlugin.Name, logMessage);
                    viewItemToolbarPlugin.Init();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildSidePanelPluginList";
                try
                {
                    List<SidePanelPlugin> sidePanelPlugins = pluginDefinition.SidePanelPlugins;
                    if (sidePanelPlugins != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            foreach (SidePanelPlugin sidePanelPlugin in sidePanelPlugins)
                            {
                                _allSidePanelPlugins.Add(sidePanelPlugin);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (SidePanelPlugin sidePanelPlugin in _allSidePanelPlugins)
            {
                string logMessage = "SidePanelPlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(sidePanelPlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(sidePanelPlugin.Name, logMessage);
                    sidePanelPlugin.Init();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            // Public key of this assembly, passed to CheckSearchAgentLicense to tell agents signed
            // with the same key from all others.
            byte[] currentKey = GetType().Assembly.GetName().GetPublicKey();
            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildSearchAgentPluginList";
                try
                {
                    var searchAgentPlugins = pluginDefinition.SearchAgentPlugins;
                    if (searchAgentPlugins != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            // Null agents are dropped, and each agent must pass
                            // CheckSearchAgentLicense before it is added.
                            AllSearchAgentPlugins.AddRange(searchAgentPlugins.Where(x => x != null && CheckSearchAgentLicense(x, currentKey)));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (VideoOS.Platform.Search.SearchAgentPlugin searchAgentPlugin in AllSearchAgentPlugins)
            {
                string logMessage = "SearchAgentPlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(searchAgentPlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(searchAgentPlugin.Name, logMessage);
                    searchAgentPlugin.Init();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildSearchUserControlsPluginList";
                try
                {
                    var searchUserControlsPlugins = pluginDefinition.SearchUserControlsPlugins;
                    if (searchUserControlsPlugins != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            // Null entries are dropped, with no licence check for this kind or for
                            // search toolbars.
                            _allSearchUserControlsPlugins.AddRange(searchUserControlsPlugins.Where(x => x != null));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (VideoOS.Platform.Search.SearchUserControlsPlugin searchUserControlsPlugin in _allSearchUserControlsPlugins)
            {
                string logMessage = "SearchUserControlsPlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(searchUserControlsPlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(searchUserControlsPlugin.Name, logMessage);
                    searchUserControlsPlugin.Init();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildSearchToolbarPluginList";
                try
                {
                    var searchToolbarPlugins = pluginDefinition.SearchToolbarPlugins;
                    if (searchToolbarPlugins != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            _allSearchToolbarPlugins.AddRange(searchToolbarPlugins.Where(x => x != null));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (VideoOS.Platform.Search.SearchToolbarPlugin searchToolbarPlugin in _allSearchToolbarPlugins)
            {
                string logMessage = "SearchToolbarPlugin.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(searchToolbarPlugin);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(searchToolbarPlugin.Name, logMessage);
                    searchToolbarPlugin.Init();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "BuildClientActionList";
                try
                {
                    var clientActionGroups = pluginDefinition.ClientActionGroups;
                    if (clientActionGroups != null)
                    {
                        if (CheckFeatureFlag(pluginDefinition))
                        {
                            // Actions are flattened out of nested groups, and a definition's
                            // actions are added only after all its groups were walked without an
                            // exception.
                            List<ClientAction> allActions = new List<ClientAction>();
                            foreach (ClientActionGroup group in clientActionGroups)
                                FindAllClientActions(group, allActions);

                            _allClientActions.AddRange(allActions);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (ClientAction clientAction in _allClientActions)
            {
                string logMessage = "ClientAction.Init()";
                Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(clientAction);
                timeStopwatch.Start();
                try
                {
                    TraceCallToPlugin(clientAction.Name, logMessage);
                    clientAction.Init();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
                finally
                {
                    timeStopwatch.Stop();
                }
            }

            // Item managers are Init'd last, recursively through each definition's item node tree.
            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                if (CheckFeatureFlag(pluginDefinition))
                {
                    Stopwatch timeStopwatch = GetPluginInitTimeStopwatch(pluginDefinition);
                    timeStopwatch.Start();
                    InitAllItemManagers(pluginDefinition.ItemNodes);
                    timeStopwatch.Stop();
                }
            }
            // Logs the total of all stopwatches and then each plugin key from slowest to fastest,
            // in whole milliseconds.
            Application.Logger?.LogInformation("******************************************** ParallelGroup:3 ***");
            Application.Logger?.LogInformation("*** DRARIVEL Plugins initialization time - {TotalTimeMs} ms",
                _pluginInitTimeStopwatches.Sum(x => x.Value.ElapsedMilliseconds));

            Application.Logger?.LogInformation("*** ------------------------------------------------------------");
            foreach (var timeItem in _pluginInitTimeStopwatches.OrderByDescending(x => x.Value.ElapsedMilliseconds))
            {
                Application.Logger?.LogInformation("*** Plugin: {PluginName} - {ElapsedMs} ms",
                    timeItem.Key, timeItem.Value.ElapsedMilliseconds);

            }
            Application.Logger?.LogInformation("****************************************************************");
        }

        /// <summary>
        /// Depth-first: a group's own actions come before those of its subgroups. Null groups,
        /// action lists and subgroup lists are skipped.
        /// </summary>
        private static void FindAllClientActions(ClientActionGroup group, List<ClientAction> actionsDest)
        {
            if (group != null)
            {
                if (group.Actions != null)
                    actionsDest.AddRange(group.Actions);
                if (group.Groups != null)
                    foreach (ClientActionGroup subGroup in group.Groups)
                        FindAllClientActions(subGroup, actionsDest);
            }
        }

        /// <summary>
        /// Groups timings by plugin folder, so all objects from one plugin add up in one stopwatch.
        /// Example: "...\QuadaRo\Foo\Foo.dll" gives the key "Foo", because 11 is the length of
        /// "QuadaRo\". A path without that folder, or without a backslash after the folder name,
        /// uses the file name as the key.
        /// </summary>
        private Stopwatch GetPluginInitTimeStopwatch(object pluginObject)
        {
            // The key comes from the file path of the assembly that defines the object's type, so
            // objects from one plugin assembly share a stopwatch.
            string assemblyLocation = pluginObject.GetType().Assembly.Location;
            string pluginKey = string.Empty;

            // Holds -1 when the path has no "QuadaRo\" segment. The match is ordinal, so it is
            // case-sensitive.
            int quadaRoEnd = assemblyLocation.IndexOf("QuadaRo\\", StringComparison.Ordinal);
            if (quadaRoEnd >= 0)
            {
                //Found in QuadaRo folder, find next \ after that - is PluginName
                quadaRoEnd = quadaRoEnd + 11;
                int end = assemblyLocation.IndexOf('\\', quadaRoEnd);
                if (end >= 0)
                {
                    pluginKey =
                        assemblyLocation.Substring(quadaRoEnd, end - quadaRoEnd);
                }
            }

            // A path with no backslash gives LastIndexOf -1, and adding 1 starts at 0, so the
            // whole path becomes the key.
            if (string.IsNullOrWhiteSpace(pluginKey))
            {
                // Fallback: Use the assembly file name as the key
                pluginKey = assemblyLocation.Substring(assemblyLocation.LastIndexOf("\\", StringComparison.Ordinal) + 1);
            }

            // Stopwatches are reused for the same key, so repeated Start and Stop pairs add up
            // across all objects of one plugin.
            if (!_pluginInitTimeStopwatches.TryGetValue(pluginKey, out var stopwatch))
            {
                stopwatch = new Stopwatch();
                _pluginInitTimeStopwatches[pluginKey] = stopwatch;
            }
            return stopwatch;
        }

        /// <summary>
        /// Runs after Init. Keys shaped "ViewItemProperty_&lt;index&gt;_&lt;name&gt;" are copied
        /// onto the view item at that index. If loading fails or throws, nothing is copied.
        /// </summary>
        private void LoadWorkspaceViewItemProperties(WorkSpacePlugin workspacePlugin)
        {
            // Load and copy 'per viewitem' properties - WorkSpacePlugin properties are loaded in subsequent call
            try
            {
                if (!workspacePlugin.LoadProperties(true))
                    return;
            }
            catch
            {
                return;
            }

            ConfigurationItemList viewItems = ((SCViewAndLayoutItem)workspacePlugin.ViewAndLayoutItem).View.ViewItems;
            ICollection propertyKeys = workspacePlugin.GetPropertyKeys();
            foreach (object propertykey in propertyKeys)
            {
                string propertyKey = propertykey as string;
                if (propertyKey != null)
                {
                    // Example: "ViewItemProperty_2_a_b" gives index 2 and name "a_b", because only
                    // digits may come before the second underscore. An index too large for an int
                    // fails TryParse and is skipped.
                    Match match = Regex.Match(propertyKey, @"^ViewItemProperty_(\d+)_(.+)");
                    if (match.Success && match.Groups.Count == 3)
                    {
                        int index;

                        if (int.TryParse(match.Groups[1].Value, out index))
                        {
                            // Indexes past the end of the view are ignored, as are view items that
                            // are not PlatformViewItem.
                            if (index < viewItems.Count)
                            {
                                PlatformViewItem platformViewItem = viewItems[index] as PlatformViewItem;
                                if (platformViewItem != null)
                                    platformViewItem.SetProperty(match.Groups[2].Value, workspacePlugin.GetProperty(propertyKey));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inverse of LoadWorkspaceViewItemProperties, run at log-off. Old prefixed keys are
        /// cleared first, so properties of removed view items do not survive.
        /// </summary>
        private void SaveWorkspaceViewItemProperties(WorkSpacePlugin workspacePlugin)
        {
            // Clear existing properties
            ClearWorkspaceViewItemProperties(workspacePlugin);

            //Copy from all viewitems
            int viewitemIndex = 0;
            foreach (object viewItem in ((SCViewAndLayoutItem)workspacePlugin.ViewAndLayoutItem).View.ViewItems)
            {
                PlatformViewItem platformViewItem = viewItem as PlatformViewItem;
                if (platformViewItem != null)
                {
                    foreach (string key in platformViewItem.GetPropertyKeys())
                    {
                        string value = platformViewItem.GetProperty(key);
                        if (value != null)
                        {
                            string newKey = string.Format(CultureInfo.InvariantCulture, "ViewItemProperty_{0}_{1}",
                                viewitemIndex, key);

                            workspacePlugin.SetProperty(newKey, value);
                        }
                    }
                }
                // The index counts every view item, including non-platform ones, so saved indexes
                // match the positions LoadWorkspaceViewItemProperties reads back.
                viewitemIndex++;
            }

            // Now, save overwrites the properties taken from view items, but that is OK
            try
            {
                // A failing save is dropped without logging.
                workspacePlugin.SaveProperties(true);
            }
            catch
            {
                return;
            }
        }

        private void ClearWorkspaceViewItemProperties(WorkSpacePlugin workspacePlugin)
        {
            // Keys are collected first and cleared afterwards, so the property collection is not
            // changed while it is being enumerated; setting a value to null is how a key is
            // cleared here.
            List<string> removeKeys = new List<string>();

            ICollection propertyKeys = workspacePlugin.GetPropertyKeys();
            foreach (object propertykey in propertyKeys)
            {
                string propertyKey = propertykey as string;
                if (propertyKey != null)
                {
                    if (propertyKey.StartsWith("ViewItemProperty_"))
                    {
                        removeKeys.Add(propertyKey);
                    }
                }
            }

            foreach (string key in removeKeys)
            {
                workspacePlugin.SetProperty(key, null);
            }
        }

        /// <summary>
        /// Disables config change polling and closes ClientControl, then closes plugins kind by
        /// kind, each with its own try so one failure does not stop the rest. Workspace properties
        /// are saved before their plugins close.
        /// </summary>
        private void HandleApplicationStateChangedLogoff()
        {
            EnableConfigurationChangedService = false;

            ClientControl.Instance.Close();

            foreach (BackgroundPlugin backgroundPlugin in _allBackgroundPlugins)
            {
                string logMessage = "BackgroundPlugin.Close()";
                try
                {
                    TraceCallToPlugin(backgroundPlugin.Name, logMessage);
                    backgroundPlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (HidPlugin hidPlugin in _allHidPlugins)
            {
                string logMessage = "HidPlugin.Close()";
                try
                {
                    TraceCallToPlugin(hidPlugin.Name, logMessage);
                    hidPlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (ViewItemToolbarPlugin viewItemToolbarPlugin in _allViewItemToolbarPlugins)
            {
                string logMessage = "ViewItemToolbarPlugin.Close()";
                try
                {
                    TraceCallToPlugin(viewItemToolbarPlugin.Name, logMessage);
                    viewItemToolbarPlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (LoginPlugin loginPlugin in _allLoginPlugins)
            {
                string logMessage = "LoginPlugin.Close()";
                try
                {
                    TraceCallToPlugin(loginPlugin.Name, logMessage);
                    loginPlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (SidePanelPlugin sidePanelPlugin in _allSidePanelPlugins)
            {
                string logMessage = "SidePanelPlugin.Close()";
                try
                {
                    TraceCallToPlugin(sidePanelPlugin.Name, logMessage);
                    sidePanelPlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }
            _allSidePanelPlugins.Clear();

            // Item managers and definitions are closed for every loaded definition, with no
            // feature-flag check.
            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                CloseAllItemManagers(pluginDefinition.ItemNodes);
            }

            foreach (ViewItemPlugin viewItemPlugin in _allViewItemPlugins)
            {
                string logMessage = "ViewItemPlugin.Close()";
                try
                {
                    TraceCallToPlugin(viewItemPlugin.Name, logMessage);
                    viewItemPlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }
            _allViewItemPlugins.Clear();

            foreach (WorkSpacePlugin workSpacePlugin in _allWorkSpacePlugins)
            {
                string logMessage = "WorkSpacePlugin.Close()";
                try
                {
                    TraceCallToPlugin(workSpacePlugin.Name, logMessage);
                    SaveWorkspaceViewItemProperties(workSpacePlugin);
                    workSpacePlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (WorkSpaceToolbarPlugin workSpaceToolbarPlugin in _allWorkSpaceToolbarPlugins)
            {
                string logMessage = "WorkSpaceToolbarPlugin.Close()";
                try
                {
                    TraceCallToPlugin(workSpaceToolbarPlugin.Name, logMessage);
                    workSpaceToolbarPlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (VideoOS.Platform.Search.SearchAgentPlugin searchAgentPlugin in AllSearchAgentPlugins)
            {
                string logMessage = "SearchAgentPlugin.Close()";
                try
                {
                    TraceCallToPlugin(searchAgentPlugin.Name, logMessage);
                    searchAgentPlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (VideoOS.Platform.Search.SearchUserControlsPlugin searchUserControlsPlugin in _allSearchUserControlsPlugins)
            {
                string logMessage = "SearchUserControlsPlugin.Close()";
                try
                {
                    TraceCallToPlugin(searchUserControlsPlugin.Name, logMessage);
                    searchUserControlsPlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (VideoOS.Platform.Search.SearchToolbarPlugin searchToolbarPlugin in _allSearchToolbarPlugins)
            {
                string logMessage = "SearchToolbarPlugin.Close()";
                try
                {
                    TraceCallToPlugin(searchToolbarPlugin.Name, logMessage);
                    searchToolbarPlugin.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (ClientAction clientAction in _allClientActions)
            {
                string logMessage = "ClientAction.Close()";
                try
                {
                    TraceCallToPlugin(clientAction.Name, logMessage);
                    clientAction.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
            {
                string logMessage = "PluginDefinition.Close()";
                try
                {
                    TraceCallToPlugin(pluginDefinition.Name, logMessage);
                    pluginDefinition.Close();
                }
                catch (Exception ex)
                {
                    Log(true, logMessage, ex.Message, ex);
                }
            }

            // All lists are emptied so the next log-on rebuilds them without duplicates. The
            // receiver list is cleared too, which is why step 1 sets up the default receivers
            // again.
            _allLoginPlugins.Clear();
            _allBackgroundPlugins.Clear();
            _allHidPlugins.Clear();
            _allViewItemToolbarPlugins.Clear();
            _allWorkSpacePlugins.Clear();
            _allWorkSpaceToolbarPlugins.Clear();
            AllSearchAgentPlugins.Clear();
            _allSearchToolbarPlugins.Clear();
            _allSearchUserControlsPlugins.Clear();
            _allClientActions.Clear();

            lock (_messageFilters)
            {
                _messageFilters.Clear();
            }

            _uninitializedPlatformViewItems.Clear();

            ((SCClientControl)ClientControl.Instance).ReleaseAllPlaybackControllers();
            ((SCClientControl)ClientControl.Instance).ReleaseAllVideoControls();
            ((SCClientControl)ClientControl.Instance).ReleaseAllViewControls();
            ((SCClientControl)ClientControl.Instance).ReleaseAllImageViewerWpfControls();
        }

        /// <summary>
        /// Recursive over the item node tree. An exception at a node is logged and also skips that
        /// node's children, because the recursive call sits inside the same try.
        /// </summary>
        private void InitAllItemManagers(List<VideoOS.Platform.Admin.ItemNode> itemNodes)
        {
            if (itemNodes != null)
            {
                string logMessage = "ItemNode.ItemManager.Init()";
                foreach (VideoOS.Platform.Admin.ItemNode itemNode in itemNodes)
                {
                    try
                    {
                        VideoOS.Platform.Admin.ItemManager itemManager = itemNode.ItemManager;
                        if (itemManager != null)
                        {
                            TraceCallToPlugin(itemNode.Name, logMessage);
                            itemManager.Init();
                        }
                        InitAllItemManagers(itemNode.ItemNodes);
                    }
                    catch (Exception ex)
                    {
                        Log(true, logMessage, ex.Message, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors InitAllItemManagers; a node whose Close throws is logged and its children are
        /// not closed.
        /// </summary>
        private void CloseAllItemManagers(List<VideoOS.Platform.Admin.ItemNode> itemNodes)
        {
            if (itemNodes != null)
            {
                string logMessage = "ItemNode.ItemManager.Close()";
                foreach (VideoOS.Platform.Admin.ItemNode itemNode in itemNodes)
                {
                    try
                    {
                        VideoOS.Platform.Admin.ItemManager itemManager = itemNode.ItemManager;
                        if (itemManager != null)
                        {
                            TraceCallToPlugin(itemNode.Name, logMessage);
                            itemManager.Close();
                        }
                        CloseAllItemManagers(itemNode.ItemNodes);
                    }
                    catch (Exception ex)
                    {
                        Log(true, logMessage, ex.Message, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Copies six product fields from the master server into the cached login settings; nothing
        /// changes when either the cached settings or the server info is null.
        /// </summary>
        private void FillLoginServerProductInfo()
        {
            VideoOS.Platform.Login.LoginSettings loginSettings = LoginSettingsCache.GetLoginSettings(MasterSite);
            if (loginSettings != null)
            {
                ServerProductInfo productInfo = _controllerManager.ServerCommandController.MasterServerInfo.ServerProductInfo;
                if (productInfo != null)
                {
                    loginSettings.ServerProductInfo.ProductName = productInfo.ProductName;
                    loginSettings.ServerProductInfo.ProductVersion = productInfo.ProductVersion;
                    loginSettings.ServerProductInfo.MajorVersion = productInfo.MajorVersion;
                    loginSettings.ServerProductInfo.MinorVersion = productInfo.MinorVersion;
                    loginSettings.ServerProductInfo.ServerSubType = productInfo.ServerSubType;
                    loginSettings.ServerProductInfo.ServiceVersion = productInfo.ServiceVersion;
                }
            }
        }

        /// <summary>
        /// Plugin SharedNodeId compared in CheckFeatureFlag.
        /// </summary>
        static System.Guid AlarmSharedId = new Guid("0f899924-ed87-47a4-a303-bb313eb2a195");
        /// <summary>
        /// Check if the current plugin is allowed to run.
        /// </summary>
        /// <param name="plugin">Plugin to check for features</param>
        /// <returns><c>True</c> if the plugin is allowed to run</returns>
        internal bool CheckFeatureFlag(PluginDefinition plugin)
        {
            try
            {
                // A plugin whose SharedNodeId equals AlarmSharedId may run when either feature is
                // enabled. Any other plugin needs "DRARIVELUseExternally". If the licence query fails,
                // the plugin is treated as not allowed.
                if (SystemLicense.IsFeatureEnabled("DRARIVELUseInternally") && plugin.SharedNodeId == AlarmSharedId)
                    return true;
                if (SystemLicense.IsFeatureEnabled("DRARIVELUseExternally"))
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                Log(true, nameof(CheckFeatureFlag), $"Unable to validate flags{ex.Message}", ex);
                return false;
            }
        }

        /// <summary>
        /// Decides whether a search agent may load. Offline, the export licence decides. Online, a
        /// server without the SearchCategories option allows only the fixed older agents, and
        /// otherwise the server is asked per agent or by the shared id.
        /// </summary>
        private bool CheckSearchAgentLicense(VideoOS.Platform.Search.SearchAgentPlugin plugin, byte[] validPublicKey)
        {
            // offline check
            if (_controllerManager.ApplicationController.IsOffline)
            {
                var exportLicenseFeature = ((FileManagerOffline)_controllerManager.ApplicationController.FileManager).ExportLicenseInfo.Features.FirstOrDefault(f =>
                    f.Name == "SearchCategories");

                // If the export licence has no SearchCategories feature, every agent is allowed;
                // otherwise only agents whose id is among its parameters.
                return exportLicenseFeature == null || exportLicenseFeature.Parameters.Any(p => p.Id == plugin.Id);
            }

            // online check
            var config = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration;

            // check if this plugin requires the new feature
            if (!config.GetMasterServerOptions().SearchCategories)
            {
                // if not the new feature, the agents needs to be one of the first three enhanced search agents
                int major = 0;
                // A server version that fails to parse gives false. Example: 13.2 or 12.9 allows
                // the fixed agents, and 13.3 allows none.
                int minor = 0;
                if (int.TryParse(config.ServerProductInfo.MajorVersion, out major) && int.TryParse(config.ServerProductInfo.MinorVersion, out minor))
                {
                    if (major < 13 || (major == 13 && minor < 3))
                    {
                        if (_pre133SearchAgents.Contains(plugin.Id))
                            return true;
                    }
                }

                return false;
            }

            Type type = plugin.GetType();
            byte[] publicKey = type.Assembly.GetName().GetPublicKey();

            // Gets the runtime's strong-name interface through the two identifiers, to check the
            // agent assembly's signature on disk.
            NativeMethods.IClrStrongName iClrStrongName =
                    (NativeMethods.IClrStrongName)RuntimeEnvironment.GetRuntimeInterfaceAsObject(new Guid("B79B0ACD-F5CD-409b-B5A5-A16244610B92"),
                        new Guid("9FD93CCF-3280-4391-B3A9-96E1CDE77C8D"));

            bool wasVerified;
            int result = iClrStrongName.StrongNameSignatureVerificationEx(type.Assembly.Location, true, out wasVerified);
            // An agent counts as verified only when the call returns 0 and the out flag is true.
            bool verified = ((result == 0) & wasVerified);

            // let non-signed agents go through the validation process
            if (verified && publicKey.SequenceEqual(validPublicKey))
            {
                // the Metadata Search is a special case, because it needs to be searchable (also) in connections to older servers
                if (plugin.GetType().FullName == "VideoOS.SearchAgents.MetadataAgent.MetadataAgentPlugin")
                    return true;

                // for agents signed with the application's own key the license validation is done online
                return _controllerManager.ServerCommandController.GetFeatureParameterValue("SearchCategories", plugin.Id.ToString("D", CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture), true) == "1";
            }

            // for all other agents always do the license validation on the default
            return _controllerManager.ServerCommandController.GetFeatureParameterValue("SearchCategories", _thirdPartyId.ToString("D", CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture), true) == "1";
        }
    }
}
