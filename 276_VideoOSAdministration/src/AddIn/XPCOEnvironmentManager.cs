using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.PlatformAddIn.Environment;
using VideoOS.Administration.Client;
using VideoOS.Administrator.Platform.UI;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.IdentityServer.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Login;
using VideoOS.Platform.Common.Logging;
using VideoOS.Platform.License;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;
using VideoOS.Platform.Data;
using VideoOS.Platform.Common.MessageClient;
using VideoOS.Platform.Log;
using VideoOS.Platform.Messaging.Internal;
using VideoOS.Platform.EventsAndState;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.Common.Telemetry;
using VideoOS.Telemetry;
using System.Globalization;
using VideoOS.Common.Interfaces; // ILocalUserOptions
using VideoOS.Administration.Client;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.Administration.AddIn
{
    // The VideoOS.Configuration namespace would hide the platform's Configuration here.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Defines an MeltaLio client environment, and provides all the necessary functions for interacting with the XPCO environment. It starts with the "Initialize" method, which creates and initializes an instance of the XPCOEnvironmentManager class.
    /// </summary>
    public class XPCOEnvironmentManager : EnvironmentManager
    {
        // The running admin client's application state.
        private static App App => StaticApp.App;

        /// <summary>
        /// Initializes the application
        /// </summary>
        /// <param name="serviceContainer">The service container</param>
        public static void Initialize(VideoOS.Common.Interfaces.IServiceContainer serviceContainer)
        {
            // Only the first call does any work. Later calls return at once, whatever container
            // they pass.
            if (Instance == null)
            {
                // The logger is created before the argument check because LogALine and telemetry
                // use it. A null container still leaves _logger set.
                _logger = Client.App.DebugLoggerFactory.CreateLogger("DRARIVEL");

                if (serviceContainer == null)
                    throw new ArgumentNullException(nameof(serviceContainer));

                // Instance is assigned before Init() runs, so anything Init reaches through
                // Instance already finds this object.
                XPCOEnvironmentManager xpcoEnvironmentManager = new XPCOEnvironmentManager(serviceContainer);
                Instance = xpcoEnvironmentManager;
                xpcoEnvironmentManager.Init();

                Instance.TraceFunctionCalls = true;

                // These options are written after Init(). Code that runs during Init() does not
                // see them yet.
                Instance.EnvironmentOptions["CompanyNameFolder"] = OemResources.Instance.App.CompanyName;
                Instance.EnvironmentOptions["RestApiCallerId"] = "MC";
                Instance.EnvironmentOptions["ApplicationDataFilePath"] = OemResources.Instance.Manager.LocalApplicationDataFolder;
                Instance.EnvironmentOptions["ShortProductName"] = OemResources.Instance.Manager.ApplicationNameSimple;

                // Message ids are registered before the services and handlers that can send or
                // post messages are installed.
                PlatformAddIn.Environment.MessageManager.RegisterMessages();
                var telemetryKeyProvider = new TelemetryKeyProvider();
                var telemetryEnabler = new DRARIVELTelemetryEnabler();
                var telemetryManager = new TelemetryManager(_logger, telemetryKeyProvider, telemetryEnabler);
                // The client name "MC" passed here matches the RestApiCallerId option set above.
                ClientControl.Instance = new XPCOUIControl("MC", telemetryManager);
                InternalCommandService.Instance = new XPCOInternalCommandService();
                InternalMediaService.Instance = new XPCOInternalMediaService();
                EventServerControl.Instance = new XPCOEventServerControl();
                InternalConfigService.Instance = new XPCOInternalConfigService();
                VideoOS.Platform.Log.LogClient.Instance = new VideoOS.Platform.Common.Logging.LogClient();
                VideoOS.Platform.Log.LogClient.Instance.SetCulture(CultureInfo.DefaultThreadCurrentUICulture.ToString());
                // This captures the home site connection info held by App at initialization time.
                RestrictedMediaService.Instance = new MCRestrictedMediaService(App.HomeSiteConnectionInfo);
                InternalMessagesClientFactory.Instance = new SdkMessagesClientFactory();
                // The factory returns a session together with the call that connects it, so the
                // caller starts the session without holding its type.
                EventsAndStateSession.SetEventsAndSessionFactory((uri, tokenCache, messageHandler) =>
                {
                    var session = new VideoOS.Platform.Common.EventsAndState.EventsAndStateSession(
                        new VideoOS.Platform.Common.EventsAndState.GatewayProvider(uri), tokenCache, messageHandler,
                        new VideoOS.Utilities.Telemetry.LegacyILogAdapter(Client.App.Logger));
                    return (session, session.Connect);
                }, null);
                // The cast holds because Instance was set to this class a few lines above.
                Application.ApplicationExit += new EventHandler(((XPCOEnvironmentManager)Instance).ApplicationExitHandler);

                // The UI control is captured only when the first open form is named "FormMain".
                // Otherwise it stays null until the ControlOnUI setter assigns one. GetSiteItem,
                // PostMessage and the exception dialogs all rely on it.
                if (Application.OpenForms.Count > 0 && Application.OpenForms[0].Name == "FormMain")
                {
                    _controlOnUI = Application.OpenForms[0].TopLevelControl;
                }
                Instance.Log(false, "Initialize", "Product version:" + Instance.EnvironmentProduct);

                // Each save on the server manager posts SystemConfigurationChangedIndication
                // rather than sending it. Receivers therefore run later on the UI thread, not
                // inside the save callback.
                App.ServerManager.DataSavedEvent += (sender, args) => { Instance.PostMessage(new Message(MessageId.System.SystemConfigurationChangedIndication)); };
            }
        }
        /// <summary>
        /// This is the control used to marshal calls onto the UI thread and to own the exception
        /// dialogs.
        /// </summary>
        internal static Control ControlOnUI
        {
            get { return _controlOnUI; }
            set { _controlOnUI = value; }
        }
        private VideoOS.Platform.Mode _mode;
        private static Control _controlOnUI;
        private FQID _homeSiteFQID;
        /// <summary>
        /// This list holds the registered message receivers. It is also the lock object for every
        /// access to it.
        /// </summary>
        private List<RegistreredReceiver> _messageFilter = new List<RegistreredReceiver>();
        /// <summary>
        /// The license plug-in id and the license kind share the same Guid. Together with the
        /// registrations object id they locate the license configuration item read in
        /// UserLoggedOnCheck.
        /// </summary>
        private static Guid _licensePluginDefinitionId = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
        private static Guid _licenseKind = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
        private static Guid _registrationsObjectId = new Guid("AD5EFDCE-3B21-47D5-A6A8-657E43A3E638");
        private bool _applicationLoggedOn;
        private bool _pluginInitialized;
        private List<BackgroundPlugin> _allBackgroundPlugins = new List<BackgroundPlugin>();
        private List<ToolsOptionsDialogPlugin> _allToolsOptionsDialogPlugins = new List<ToolsOptionsDialogPlugin>();
        private List<ToolsOptionsDialogUserControl> _allToolsOptionsDialogUserControls = new List<ToolsOptionsDialogUserControl>();
        private List<TabPlugin> _allTabPlugins = new List<TabPlugin>();
        private Dictionary<Guid, PluginDefinition> _tabPlugin2PluginDefinition = new Dictionary<Guid, PluginDefinition>();
        private SystemLicense _systemLicense;
        private static ILogger _logger;
        private readonly VideoOS.Common.Interfaces.IServiceContainer _serviceContainer;

        /// <summary>
        /// HasCapability answers true only for names in this list.
        /// </summary>
        private List<string> _capabilities = new List<string> { "DynamicSecurityActions" };

        private XPCOEnvironmentManager(VideoOS.Common.Interfaces.IServiceContainer serviceContainer)
        {
            _serviceContainer = serviceContainer ?? throw new ArgumentNullException(nameof(serviceContainer));
        }

        /// <summary>
        /// Ensures that the first-time plug-in is initialized
        /// </summary>
        private void FirstTimeInitializationCheck()
        {
            // Plug-in definitions are initialized only once per process, even across several logon
            // and logoff cycles.
            if (!_pluginInitialized)
            {
                // This flag stays true while the definitions' Init and their plug-in lists are
                // being collected.
                PluginInitializationInProgress = true;

                var tmpPlugins = new List<PluginDefinition>();
                // A definition whose Init() throws is reported and left out of tmpPlugins. None of
                // its background, options or tab plug-ins are then collected.
                foreach (PluginDefinition plugin in PluginManager.GetPluginDefinitions())
                {
                    try
                    {
                        CallPlugInFunction(plugin, "PluginDefinition.Init()", null);
                        plugin.Init();
                        tmpPlugins.Add(plugin);
                        Client.App.Logger.LogDebug($"PluginDefinition.Init({plugin.Name})");
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("PluginDefinition.Init()", exception);
                    }
                }

                DRARIVELKindFolder drarivelKindFolder = null;
                try
                {
                    // This needs _homeSiteFQID, which UserLoggedOnCheck sets before calling this
                    // method.
                    drarivelKindFolder = new DRARIVELKindFolder(_homeSiteFQID.ServerId);
                }
                catch (Exception exception)
                {
                    ExceptionHandler("Platform.ConfigurationItems.DRARIVELKindFolder", exception);
                    // If the kind folder cannot be read, nothing is collected and neither flag
                    // below is updated.
                    return;
                }
                var allDrarivelKinds = drarivelKindFolder.DRARIVELKinds;

                // Each of the three lists is read in its own try block. A failure in one still
                // lets the other two be collected for the same plug-in.
                foreach (var plugin in tmpPlugins)
                {
                    try
                    {
                        CallPlugInFunction(plugin, "PluginDefinition.BackgroundPlugins", null);

                        var allBackground = plugin.BackgroundPlugins;
                        if (allBackground != null)
                        {
                            foreach (var backgroundPlugin in allBackground)
                            {
                                // Only background plug-ins that target SmartClient are kept,
                                // matching the EnvironmentType this class reports.
                                if (backgroundPlugin.TargetEnvironments.Contains(EnvironmentType.SmartClient))
                                {
                                    _allBackgroundPlugins.Add(backgroundPlugin);
                                }
                            }
                        }
                        Client.App.Logger.LogDebug($"PluginDefinition.BackgroundPlugins({plugin.Name})");
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("PluginDefinition.BackgroundPlugins", exception);
                    }
                    try
                    {
                        CallPlugInFunction(plugin, "PluginDefinition.ToolsOptionsDialogPlugins", null);

                        var allOptions = plugin.ToolsOptionsDialogPlugins;
                        if (allOptions != null)
                        {
                            foreach (var options in allOptions)
                            {
                                // The options dialog plug-in with
                                // PlatformPluginLoad.LPROptionsDialogPluginId is never added, so
                                // it is never initialized, saved or closed here.
                                if (options.Id != PlatformPluginLoad.LPROptionsDialogPluginId) //#LPR, VMS-16806
                                {
                                    _allToolsOptionsDialogPlugins.Add(options);

                                    // Sets the options PluginId/ item/Kind in configuration 
                                    XPCOConfiguration conf = Configuration.Instance as XPCOConfiguration;
                                    // The options plug-in is recorded in the configuration against
                                    // the kinds read from the folder above.
                                    conf.EnsureDRARIVELKindUpdatedOptions(plugin, options, allDrarivelKinds);

                                }
                            }
                        }
                        Client.App.Logger.LogDebug($"PluginDefinition.ToolsOptionsDialogPlugins({plugin.Name})");
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("PluginDefinition.ToolsOptionsDialogPlugins", exception);
                    }
                    try
                    {
                        CallPlugInFunction(plugin, "PluginDefinition.TabPlugins", null);

                        var allTabs = plugin.TabPlugins;
                        if (allTabs != null)
                        {
                            foreach (var tabPlugin in allTabs)
                            {
                                _allTabPlugins.Add(tabPlugin);
                                // Dictionary.Add throws on a duplicate tab Id. The catch below
                                // then skips the rest of that plug-in's tabs. Tabs already added
                                // to _allTabPlugins, including the duplicate, stay in the list.
                                _tabPlugin2PluginDefinition.Add(tabPlugin.Id, plugin);
                            }
                        }
                        Client.App.Logger.LogDebug($"PluginDefinition.TabPlugins({plugin.Name})");
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("PluginDefinition.TabPlugins", exception);
                    }
                }

                // The flags are cleared and set only when this point is reached.
                PluginInitializationInProgress = false;
                _pluginInitialized = true;
            }
        }

        /// <summary>
        /// Ensures that the user has logged on the plug-ins
        /// </summary>
        public void UserLoggedOnCheck()
        {
            // The guard makes repeated calls no-ops until UserLoggedOff clears
            // _applicationLoggedOn.
            if (!_applicationLoggedOn)
            {
                var info = App.HomeSiteConnectionInfo;

                var serveraddress = info.ServerAddress.Host;
                var serverName = App.VmoClient.ManagementServer.Name;
                // The cast assumes the connection's credentials are a NetworkCredential. Any other
                // type throws InvalidCastException here.
                var _credentialsConnected = (NetworkCredential)info.Credentials;
                var uri = info.ServerAddress;
                var serverId = App.VmoClient.ManagementServer.Id;

                // Settings from an earlier logon are dropped, so the cache holds only the login
                // added below.
                LoginSettingsCache.Clear();

                LoginSettings login = null;
                CredentialCache credentialCache = new CredentialCache();

                // LoginAuthType is stored as the scheme name used in the credential cache.
                // External logons add no credentials and rely on the token cache.
                switch (info.AuthenticationType)
                {
                    case ConnectionAuthenticationType.Basic:
                        EnvironmentManager.Instance.LoginAuthType = "Basic";
                        credentialCache.Add(uri, "Basic", _credentialsConnected);
                        break;
                    case ConnectionAuthenticationType.Windows:
                    case ConnectionAuthenticationType.NegotiateOrNtlm:
                        EnvironmentManager.Instance.LoginAuthType = "Negotiate";
                        credentialCache.Add(uri, "Negotiate", _credentialsConnected);
                        break;
                    case ConnectionAuthenticationType.External:
                        EnvironmentManager.Instance.LoginAuthType = "External";
                        break;
                    default:
                        // Any authentication type not listed aborts the logon before any plug-in
                        // is touched.
                        throw new InvalidOperationException("Authentication type not supported");
                }
                var tokenCache = new DrarivelTokenCacheInternal(_serviceContainer.GetRequiredService<ITokenCacheFactory>().ActiveTokenCache);
                bool? allowInsecureConnections = _serviceContainer.GetRequiredService<ILocalUserOptions>().AllowInsecureConnections;
                // A null option (not set) counts as false, so untrusted certificates are allowed
                // only on an explicit true.
                bool allowUntrustedCertificate = allowInsecureConnections == true;

                login = new XpcoLoginSettings
                    (
                        uri,
                        credentialCache,
                        tokenCache,
                        serverId,
                        serveraddress,
                        "XPCO",
                        allowUntrustedCertificate
                    );
                // The login settings must be cached before the ServerId and Configuration below
                // are built from login.Uri and login.Guid.
                LoginSettingsCache.AddLoginSettings(login);

                ServerId tmpServerId = new ServerId("XPCO", login.Uri.Scheme.ToString(), login.Uri.Host, login.Uri.Port, login.Guid);
                // The home site FQID is set only on the first logon. Later logons keep the first
                // one even if the server changes.
                if (_homeSiteFQID == null)
                    _homeSiteFQID = new FQID(tmpServerId, FolderType.No, VideoOS.Platform.Kind.Server);
                // Configuration.Instance must exist before FirstTimeInitializationCheck and
                // InitItemManagers, which cast it to XPCOConfiguration.
                Configuration.Instance = new XPCOConfiguration(new FQID(tmpServerId, Guid.Empty, login.Guid, FolderType.SystemDefined, VideoOS.Platform.Kind.Server), serverName);
                // The logged-on flag is set before plug-ins are initialized. A failure further
                // down leaves it true, so this block does not run again.
                _applicationLoggedOn = true;

                _systemLicense = new DRARIVELSystemLicense();
                // On the first logon this collects the plug-ins. On later logons it does nothing,
                // and the lists from the first run are initialized again below.
                FirstTimeInitializationCheck();

                // Item managers are initialized before background and tab plug-ins, so those
                // plug-ins find the managers ready.
                InitItemManagers();

                SecurityAccess.DifferentiatedAdministrationRights = new XPCODifferentiatedAdministrationRights();

                var configItem = PlatformConfigurationManager.GetItemConfiguration(_licensePluginDefinitionId, _licenseKind, _registrationsObjectId);

                // A missing configuration item, or one without a "registrations" property, is
                // treated as a first-time setup. The license is then marked dirty and flushed.
                if (configItem == null || configItem.Properties.ContainsKey("registrations") == false)
                {
                    //#license when we create these first time we mark license as dirty and save - 
                    //this might change LicenseManager.Status from NotSet to Activated, 
                    //when this is 'new config' settings up
                    LicenseManager.Dirty = true;
                    PlatformConfigurationManager.FlushPlatformConfiguration();
                }

                // BackgroundPlugin
                foreach (var bg in _allBackgroundPlugins)
                {
                    try
                    {
                        CallPlugInFunction(bg.Name, "BackgroundPlugin.Init()", null);
                        bg.Init();
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("BackgroundPlugin.Init", exception);
                    }
                }
                // TabPlugin
                foreach (var tab in _allTabPlugins)
                {
                    try
                    {
                        CallPlugInFunction(tab.Name, "TabPlugin.Init()", null);
                        tab.Init();
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("TabPlugin.Init", exception);
                    }
                }
                // Message
                Message message = new Message(MessageId.System.ApplicationLoggedOnIndication, null);
                SendMessage(message, null, null);
            }
        }

        /// <summary>
        /// Logs the plug-ins off
        /// </summary>
        public void UserLoggedOff()
        {
            // This does nothing unless a logon has completed.
            if (ApplicationLoggedOn)
            {
                // Message
                Message message = new Message(MessageId.System.ApplicationLoggedOffIndication);
                SendMessage(message);

                // Item managers are closed before the plug-ins, which is the reverse of the logon
                // order.
                CloseItemManagers();

                // Close BackgroundPlugin's
                foreach (var bg in _allBackgroundPlugins)
                {
                    try
                    {
                        CallPlugInFunction(bg.Name, "BackgroundPlugin.Close()", null);
                        bg.Close();
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("BackgroundPlugin.Close", exception);
                    }
                }
                // Close TabPlugin's
                foreach (var tab in _allTabPlugins)
                {
                    try
                    {
                        CallPlugInFunction(tab.Name, "TabPlugin.Close()", null);
                        tab.Close();
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("TabPlugin.Close", exception);
                    }
                }

                // The configuration is flushed before the login settings and configuration are
                // torn down, because the flush still needs them.
                PlatformConfigurationManager.FlushPlatformConfiguration(); //Flush all on logoff

                LoginSettingsCache.Clear();
                XPCOConfiguration.Close();
                // The plug-in lists are kept, so the next UserLoggedOnCheck initializes the same
                // plug-in objects again.
                _applicationLoggedOn = false;
            }
        }

        /// <summary>
        /// Generate User control for plugin
        /// </summary>
        /// <param name="plugin"></param>
        /// <returns></returns>
        public ToolsOptionsDialogUserControl GenerateUserControl(ToolsOptionsDialogPlugin plugin)
        {
            // Null is returned when the plug-in returns no control or when anything throws. The
            // caller must handle null.
            ToolsOptionsDialogUserControl control = null;
            try
            {
                // The null check is inside the try, so a null plug-in is reported through
                // ExceptionHandler and gives null instead of throwing.
                if (plugin == null)
                    throw new ArgumentNullException(nameof(plugin));

                CallPlugInFunction(plugin.Name, "ToolsOptionsDialogPlugin.GenerateUserControl()", null);
                control = plugin.GenerateUserControl();
                if (control != null)
                {
                    CallPlugInFunction(plugin.Name, "ToolsOptionsDialogUserControl.Init()", null);
                    control.Init();

                    // Only controls that initialized without an exception are tracked, and only
                    // those are closed by OptionsDialogUnloaded.
                    _allToolsOptionsDialogUserControls.Add(control);
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler("ToolsOptionsDialogPlugin.GenerateUserControl", exception);
                control = null;
            }

            return control;
        }

        /// <summary>
        /// Fires the options dialog init event
        /// </summary>
        public void OptionsDialogLoaded()
        {
            // Every options plug-in gets Init() each time the dialog loads, paired with Close() in
            // OptionsDialogUnloaded.
            if (_allToolsOptionsDialogPlugins != null)
            {
                foreach (ToolsOptionsDialogPlugin options in _allToolsOptionsDialogPlugins)
                {
                    try
                    {
                        CallPlugInFunction(options.Name, "ToolsOptionsDialogPlugin.Init()", null);
                        options.Init();
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("ToolsOptionsDialogPlugin.Init", exception);
                    }
                }
            }
        }

        /// <summary>
        /// Fires the options dialog control saved event
        /// </summary>
        public Dictionary<string, string> OptionsDialogSettingsApplied()
        {
            // For audit logging of GenericEvent
            ToolsOptionsDialogPlugin genericEventOptionsDialogPlugin = null;
            // This Guid picks out the generic event options plug-in, whose save error string is
            // read below for audit logging.
            Guid genericEventOptionsDialogPluginId = new Guid("2DCC9D9D-688E-468D-AF6F-C2A9ACD623FE");

            // The result maps plug-in name to its last save error, for plug-ins whose SaveChanges
            // returned false. Dictionary.Add throws on a second plug-in with the same name. The
            // catch then reports that through ExceptionHandler instead of adding it.
            Dictionary<string, string> failed = new Dictionary<string, string>();
            if (_allToolsOptionsDialogPlugins != null)
            {
                foreach (ToolsOptionsDialogPlugin options in _allToolsOptionsDialogPlugins)
                {
                    // The generic event plug-in is remembered even if its own save fails or
                    // throws. Its error string is still examined below.
                    if (options.Id == genericEventOptionsDialogPluginId)
                    {
                        genericEventOptionsDialogPlugin = options;
                    }

                    try
                    {
                        CallPlugInFunction(options.Name, "ToolsOptionsDialogPlugin.SaveChanges()", null);
                        if (!options.SaveChanges())
                            failed.Add(options.Name, options.GetLastSaveError());
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("ToolsOptionsDialogPlugin.SaveChanges", exception);
                    }
                }
            }

            // Generic Event
            if (genericEventOptionsDialogPlugin != null)
            {
                // The string is read as fields separated by ';'. At least two fields are needed,
                // and the first must parse as an integer.
                string saveError = genericEventOptionsDialogPlugin.GetLastSaveError(); // "1;1;E;F" etc.
                if (!string.IsNullOrEmpty(saveError))
                {
                    string[] split = saveError.Split(new Char[] { ';' });
                    if (split.Length > 1)
                    {
                        // A first field that is not an integer sends no audit entry.
                        if (int.TryParse(split[0], out int enableOrDisable))
                        {
                            // For example, "1;events.xml" audits activation with file name
                            // "events.xml", while "0;x" audits deactivation. Any value above zero
                            // counts as activation.
                            if (enableOrDisable > 0)
                            {
                                LogEntryAudit logEntryAudit = null;
                                string nameOfFile = split[1];
                                logEntryAudit = LogEntryAuditFactory.AuditGenericEventsActivated(nameOfFile, string.Empty, string.Empty);

                                AuditLogCommand auditLogCommand = new AuditLogCommand(logEntryAudit);
                                App.ServerCommandResponse.SendCommand(auditLogCommand);
                            }
                            else
                            {
                                LogEntryAudit logEntryAudit = null;
                                logEntryAudit = LogEntryAuditFactory.AuditGenericEventsDeactivated(string.Empty, string.Empty);

                                AuditLogCommand auditLogCommand = new AuditLogCommand(logEntryAudit);
                                App.ServerCommandResponse.SendCommand(auditLogCommand);
                            }
                        }
                    }

                }
            }

            return failed;
        }

        /// <summary>
        /// Fires the options dialog closed event
        /// </summary>
        public void OptionsDialogUnloaded()
        {
            // User controls are closed before the options plug-ins, and the list is cleared, so
            // each control is closed only once.
            foreach (ToolsOptionsDialogUserControl control in _allToolsOptionsDialogUserControls)
            {
                try
                {
                    CallPlugInFunction(control.Name, "ToolsOptionsDialogUserControl.Close()", null);
                    control.Close();
                }
                catch (Exception exception)
                {
                    ExceptionHandler("ToolsOptionsDialogPlugin.Close", exception);
                }
            }
            _allToolsOptionsDialogUserControls.Clear();

            // Other Close method called
            if (_allToolsOptionsDialogPlugins != null)
            {
                foreach (ToolsOptionsDialogPlugin options in _allToolsOptionsDialogPlugins)
                {
                    try
                    {
                        CallPlugInFunction(options.Name, "ToolsOptionsDialogPlugin.Close()", null);
                        options.Close();
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("ToolsOptionsDialogPlugin.Close", exception);
                    }
                }
            }
        }

        /// <summary>
        /// Fires the application exit event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ApplicationExitHandler(object sender, EventArgs e)
        {
            try
            {
                // Background plug-ins are closed only if still logged on. After UserLoggedOff they
                // were already closed.
                if (_applicationLoggedOn)
                {
                    // all BackgroundPlugin's
                    foreach (var bg in _allBackgroundPlugins)
                    {
                        try
                        {
                            CallPlugInFunction(bg.Name, "BackgroundPlugin.Close()", null);
                            bg.Close();
                        }
                        catch (Exception exception)
                        {
                            ExceptionHandler("BackgroundPlugin.Close", exception);
                        }
                    }
                }
                // all PluginDefinition's
                foreach (PluginDefinition plugin in PluginManager.GetPluginDefinitions())
                {
                    try
                    {
                        CallPlugInFunction(plugin, "PluginDefinition.Close()", null);
                        plugin.Close();
                    }
                    catch (Exception exception)
                    {
                        ExceptionHandler("PluginDefinition.Close", exception);
                    }
                }
                ((XPCOUIControl)ClientControl.Instance).FireApplicationExit();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// The Mode of the environment manager.
        /// •	Admin - special MeltaLio Corporate administration client. Only 'administrator' is allowed in this mode.
        /// •	SmartClient - MeltaLio Corporate Smart Client
        /// •	EventDevelopmentTool -  MeltaLio Corporate Event Development Tools (Smart Client with Administration permission)
        /// •	SmartClientRecorded - MeltaLio Corporate Smart Client opened for a single recording. Presentation as from e.g. an evidence USB-stick.
        /// </summary>
        public override VideoOS.Platform.Mode Mode
        {
            // Setting Mode is ignored. The value is never assigned in this class, so the getter
            // returns the default Mode.
            get { return _mode; }
            set { }
        }

        /// <summary>
        /// The environment in which the application is currently running.
        /// </summary>
        public override VideoOS.Platform.EnvironmentType EnvironmentType
        {
            // This is always SmartClient, matching the TargetEnvironments filter used for
            // background plug-ins.
            get { return EnvironmentType.SmartClient; }
        }

        /// <summary>
        /// The name of the product with version id.
        /// </summary>
        public override string EnvironmentProduct
        {
            get { return "VideoOS " + BuildInfo.ProductVersion; }
        }

        /// <summary>
        /// An object contains the licensing for the system as a whole including a list of installed third party products. Each of these licenses provide property information. These properties indicate what services are available such as analytics or I/O as well as the number of some of the services available.
        /// </summary>
        public override VideoOS.Platform.License.SystemLicense SystemLicense
        {
            get { return _systemLicense; }
        }

        /// <summary>
        /// Returns true if the capability is supported
        /// </summary>
        /// <param name="capability">Name of capability</param>
        /// <returns>Supported or not</returns>
        public override bool HasCapability(string capability)
        {
            return _capabilities.Contains(capability);
        }

        /// <summary>
        /// The item holds the fqid for the loaded site/servers.
        /// !!! In the bee-hive tree view (admin client) this is the currently selected site.
        /// </summary>
        public override FQID CurrentSite
        {
            // This follows whatever server FQID Configuration.Instance currently holds, so it
            // changes with the configuration. MasterSite stays the FQID fixed at the first logon.
            get { return Configuration.Instance.ServerFQID; }
        }

        /// <summary>
        /// The master site. The same as CurrecntSit for the single recording.
        /// </summary>
        public override FQID MasterSite
        {
            get
            {
                return _homeSiteFQID;
            }
        }

        private delegate Item MethodGuidDelegate(Guid id);
        /// <summary>
        /// Get the Item object for a specific site
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public override Item GetSiteItem(Guid id)
        {
            // Repository and UI objects are read on the UI thread. Calls from other threads are
            // marshalled synchronously through ControlOnUI, which must be set by then.
            if (ControlOnUI.InvokeRequired)
            {
                return (Item)ControlOnUI.Invoke(new MethodGuidDelegate(GetSiteItem), id);
            }
            // The default "Not found" item is returned for ids that match neither the home site
            // nor a child site.
            Item item = new Item(new ServerId("XPCO", "localhost", 80, id), "Not found");
            // This needs a completed logon, because _homeSiteFQID is null before that.
            if (id == _homeSiteFQID.ServerId.Id)
            {
                item = new SiteItem(null); //item with FQID.ObjectIdString==Guid.Empy will get detected as site !
            }
            else
            {
                ChildSite childSite = App.VmoClient.Repositories.GetObjectById<ChildSite>(id);
                if (childSite != null)
                    item = new SiteItem(childSite);
            }
            return item;
        }

        private delegate Item MethodFQIDDelegate(FQID fqid);

        /// <summary>
        /// Get the Item object for a specific site
        /// </summary>
        /// <param name="fqid"></param>
        /// <returns></returns>
        public override Item GetSiteItem(FQID fqid)
        {
            if (fqid == null)
                throw new ArgumentNullException(nameof(fqid));

            if (ControlOnUI.InvokeRequired)
            {
                return (Item)ControlOnUI.Invoke(new MethodFQIDDelegate(GetSiteItem), fqid);
            }
            // The child site is looked up even for the home site id, where the result is not used.
            ChildSite childSite = App.VmoClient.Repositories.GetObjectById<ChildSite>(fqid.ServerId.Id);
            Item item = new Item(fqid, "Not found");
            if (fqid.ServerId.Id == _homeSiteFQID.ServerId.Id)
            {
                item = new SiteItem(null); //item with FQID.ObjectIdString==Guid.Empy will get detected as site !
            }
            else if (childSite != null)
                item = new SiteItem(childSite);
            return item;
        }

        /// <summary>
        /// Returns true if the plug-ins have logged on
        /// </summary>
        public override bool ApplicationLoggedOn
        {
            get { return _applicationLoggedOn; }
        }

        /// <summary>
        /// Gets\sets whether function calls should be traced
        /// </summary>
        public override bool TraceFunctionCalls { get; set; }

        /// <summary>
        /// Log a line
        /// </summary>
        /// <param name="error">Is this an error</param>
        /// <param name="where">Where did it happen</param>
        /// <param name="text">What happened</param>
        public override void Log(bool error, string where, [Localizable(false)] string text, object[] args)
        {
            Log("", error, where, text, args);
        }
        public override void Log(string nameOfClass, bool error, string where, [Localizable(false)] string text, object[] args)
        {
            // For example, where "Init" and class "Foo" give "Init (Foo)". The text is logged as
            // "DRARIVEL: Init (Foo) - text".
            string txt = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", where, nameOfClass);
            // A null args array is treated as empty, so only the main line is logged.
            if (args == null)
                args = new object[] { };

            LogALine(error, "DRARIVEL: " + txt + " - " + text);

            if (args.Length > 0)
            {
                foreach (var o in args)
                {
                    // Exceptions are expanded to their type, message and stack, plus loader
                    // exceptions and one level of inner exception. Deeper inner exceptions are not
                    // logged.
                    System.Exception ex = o as System.Exception;
                    if (ex != null)
                    {
                        string type = ex.GetType().Name;

                        LogALine(error, "......" + type + ":" + ex.Message + ex.StackTrace);

                        if (ex is ReflectionTypeLoadException reflectionException && reflectionException.LoaderExceptions != null)
                        {
                            foreach (System.Exception subEx in reflectionException.LoaderExceptions)
                            {
                                LogALine(error, "......LoaderException:" + subEx.Message + subEx.StackTrace);
                            }
                        }

                        System.Exception innerException = ex.InnerException;
                        if (innerException != null)
                        {
                            type = innerException.GetType().Name;
                            LogALine(error, "......InnerException:" + type + ":" + innerException.Message + innerException.StackTrace);
                        }
                    }
                    // An argument can match several of these type checks. Each match logs its own
                    // line, and arguments of other types are ignored.
                    Item item = o as Item;
                    if (item != null)
                    {
                        LogALine(error, "......Item:" + item.Name);
                    }
                    ItemNode itemNode = o as ItemNode;
                    if (itemNode != null)
                    {
                        LogALine(error, "......ItemNode:" + itemNode.Name);
                    }
                    PluginDefinition pluginDefinition = o as PluginDefinition;
                    if (pluginDefinition != null)
                    {
                        LogALine(error, "......PluginDefinition:" + pluginDefinition.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Every line goes to both the ILogger and System.Diagnostics.Trace. Initialize must have
        /// run first, because _logger is set there.
        /// </summary>
        private static void LogALine(bool error, [Localizable(false)] string text)
        {
            if (error)
                _logger.LogError(text);
            else
                _logger.LogInformation(text);

            Trace.WriteLine(text);
        }

        /// <summary>
        /// Log an exception with the sending function.
        /// </summary>
        /// <param name="where"></param>
        /// <param name="exception"></param>
        public override void ExceptionHandler(string where, System.Exception exception)
        {
            // A null exception throws before anything is logged or shown.
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));
            Log(true, where, exception.Message, new object[] { exception });
            // Every handled exception both logs and opens a dialog owned by ControlOnUI.
            ExceptionDialog(where, exception);
        }

        /// <summary>
        /// Log an exception with the sending function and class.
        /// </summary>
        /// <param name="nameOfClass"></param>
        /// <param name="where"></param>
        /// <param name="exception"></param>
        public override void ExceptionHandler(string nameOfClass, string where, System.Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException(nameof(exception));
            Log(nameOfClass, true, where, exception.Message, new object[] { exception });

            ExceptionDialog(nameOfClass, where, exception);
        }

        /// <summary>
        /// Displays an exception dialog.
        /// </summary>
        /// <param name="where">Function where exception occurred</param>
        /// <param name="exception">Exception</param>
        public override void ExceptionDialog(string where, System.Exception exception)
        {
            // The caption ends in empty parentheses, for example "Init ()", to match the format of
            // the overload that takes a class name.
            string txt = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", where, string.Empty);

            ExceptionDialog ed = new ExceptionDialog(exception, ExceptionDialogButtons.OK)
            {
                Caption = txt,
                MessageLevelDefault = 1
            };

            ed.Show(ControlOnUI);
        }

        /// <summary>
        /// Displays an exception dialog.
        /// </summary>
        /// <param name="nameOfClass">Name of class</param>
        /// <param name="where">Function where exception occurred</param>
        /// <param name="exception">Exception</param>
        public override void ExceptionDialog(string nameOfClass, string where, System.Exception exception)
        {
            string txt = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", where, nameOfClass);

            ExceptionDialog ed = new ExceptionDialog(exception, ExceptionDialogButtons.OK)
            {
                Caption = txt,
                MessageLevelDefault = 1
            };

            ed.Show(ControlOnUI);
        }

        /// <summary>
        /// Registers a MessageReceiver
        /// </summary>
        /// <param name="messageReceiver">The MessageReceiver function</param>
        /// <param name="messageFilter">MessageFilter. Use null if the receiver is to receive all messages.</param>
        /// <returns>Object references for the object registered, save this for the 'UnRegisterReceiver' function.</returns>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            // The returned object is the key for UnRegisterReceiver. Each call adds a new entry,
            // even for the same receiver.
            RegistreredReceiver rr = new RegistreredReceiver(messageReceiver, messageFilter);
            lock (_messageFilter)
            {
                this._messageFilter.Add(rr);
            }
            return rr;
        }

        /// <summary>
        /// UnRegisters a MessageReceiver
        /// </summary>
        /// <param name="registeredReceiver">The object reference returned from the 'RegisterReceiver' function.</param>
        public override void UnRegisterReceiver(object registeredReceiver)
        {
            // A wrong type, a null, or an entry that is already removed all end in the log line
            // below rather than an exception.
            RegistreredReceiver rr = registeredReceiver as RegistreredReceiver;
            if (rr != null)
            {
                lock (_messageFilter)
                {
                    if (this._messageFilter.Remove(rr))
                    {
                        return;
                    }
                }
            }
            Log(false, "UnRegisterReceiver", "Unable to find object to UnRegister");
        }

        /// <summary>
        /// Sends a message
        /// </summary>
        /// <param name="message">Message to send</param>
        /// <param name="destination">The destination. Use null if message is to all.</param>
        /// <param name="sender">The sender of the message.</param>
        /// <returns>A collection of the objects returned by the plug-ins.</returns>
        public override Collection<object> SendMessage(Message message, FQID destination, FQID sender)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            // Null results from receivers are dropped, so the collection holds only non-null
            // replies.
            Collection<Object> results = new Collection<object>();
            List<RegistreredReceiver> rrSend = new List<RegistreredReceiver>();

            // Matching is done under the lock into a snapshot. Receivers then run outside it, so
            // they can register or unregister without deadlocking or changing the loop.
            lock (_messageFilter)
            {
                foreach (RegistreredReceiver rr in _messageFilter)
                {
                    if (rr.MessageFilter == null || rr.MessageFilter.Match(message, destination, sender))
                    {
                        rrSend.Add(rr);
                    }
                }
            }
            foreach (RegistreredReceiver rr in rrSend)
            {
                MessageReceiver mr = rr.MessageReceiver;
                if (mr != null)
                {
                    if (TraceFunctionCalls)
                        Log(false, "SendMessage", message.MessageId + " to " + mr.Method.DeclaringType.Name + "." + mr.Method.Name);
                    // Receivers run synchronously on the caller's thread, in registration order.
                    // An exception stops the remaining receivers and reaches the caller.
                    var res = mr(message, destination, sender);
                    if (res != null)
                        results.Add(res);
                }
            }

            return results;
        }

        /// <summary>
        /// Sends a message
        /// </summary>
        /// <param name="message">Message to send/param>
        /// <param name="destination">The destination. Use null if message is to all.</param>
        public override Collection<object> SendMessage(Message message, FQID destination)
        {
            return SendMessage(message, destination, null);
        }

        /// <summary>
        /// Sends a message
        /// </summary>
        /// <param name="message">Message to send</param>
        public override Collection<object> SendMessage(Message message)
        {
            return SendMessage(message, null, null);
        }

        /// <summary>
        /// Posts a message. This is different from SendMessage, in that it will
        /// put the message in the in the message queue for the program, and return immediatly. This also guarantees that all receivers get the message on the main UI thread.
        /// </summary>
        /// <param name="message">Message to post</param>
        /// <param name="destination">The destination. Use null if message is to all.</param>
        /// <param name="sender">The sender of the message.</param>
        public override void PostMessage(Message message, FQID destination, FQID sender)
        {
            if (message == null)
                throw new ArgumentNullException(nameof(message));

            // Matching happens now, so receivers registered after this call do not get the
            // message, even though delivery comes later.
            List<RegistreredReceiver> rrSend = new List<RegistreredReceiver>();
            lock (_messageFilter)
            {
                foreach (var rr in _messageFilter)
                {
                    if (rr.MessageFilter == null || rr.MessageFilter.Match(message, destination, sender))
                    {
                        rrSend.Add(rr);
                    }
                }
            }
            foreach (var rr in rrSend)
            {
                if (TraceFunctionCalls)
                    Log(false, "PostMessage", message.MessageId + " to " + rr.MessageReceiver.Method.DeclaringType.Name + "." + rr.MessageReceiver.Method.Name);

                // Each receiver is queued on the UI thread and this method returns without
                // waiting. Return values are discarded. This needs _controlOnUI to be set.
                _controlOnUI.BeginInvoke(rr.MessageReceiver, message, destination, sender);
            }
        }

        /// <summary>
        /// A list of MessageId's that are available
        /// </summary>
        public override List<string> MessageIdList
        {
            get
            {
                List<string> ids = new List<string>();
                // Plug-in defined ids come first, followed by the built-in MessageId names.
                foreach (PluginDefinition pluginDefinition in PluginManager.GetPluginDefinitions())
                {
                    List<string> l = pluginDefinition.PluginDefinedMessageIds;
                    if (l != null)
                    {
                        ids.AddRange(l);
                    }
                }
                ids.AddRange(FindMessageIds(typeof(MessageId).GetNestedTypes(), ""));
                return ids;
            }
        }

        /// <summary>
        /// Retrieves the plugin definition for a given tab
        /// </summary>
        /// <param name="pluginId">Id of plugin</param>
        /// <returns>Plugin definition</returns>
        public PluginDefinition GetPluginDefinitionForTabPlugin(Guid pluginId)
        {
            // Null is returned for ids not collected during first-time initialization.
            if (_tabPlugin2PluginDefinition.ContainsKey(pluginId))
            {
                return _tabPlugin2PluginDefinition[pluginId];
            }
            return null;
        }

        /// <summary>
        /// Adds an entry to the log file saying where in the code a call to function in PluginDefinition is made.
        /// </summary>
        /// <param name="itemNode">The ItemNode</param>
        /// <param name="function">Function</param>
        /// <param name="item">Item</param>
        public void CallPlugInFunction(ItemNode itemNode, string function, Item item)
        {
            // The null check runs only while tracing, so with tracing off a null node is ignored.
            if (TraceFunctionCalls)
            {
                if (itemNode == null)
                    throw new ArgumentNullException(nameof(itemNode));

                Log(itemNode.Name, false, "Calling:" + function, item?.Name);
            }
        }

        /// <summary>
        /// Adds an entry to the log file saying where in the code a call to function in PluginDefinition is made.
        /// </summary>
        /// <param name="plugInDefinition">The plugin definition that the item belongs to</param>
        /// <param name="function">Function</param>
        /// <param name="item">Item</param>
        public void CallPlugInFunction(PluginDefinition plugInDefinition, string function, Item item)
        {
            if (TraceFunctionCalls)
            {
                if (plugInDefinition == null)
                    throw new ArgumentNullException(nameof(plugInDefinition));

                Log(plugInDefinition.Name, false, "Calling:" + function, item?.Name);
            }
        }

        /// <summary>
        /// Adds an entry to the log file saying where in the code a call to function in PluginDefinition is made.
        /// </summary>
        /// <param name="name">Name of class/plugin</param>
        /// <param name="function">Function</param>
        /// <param name="item">Item</param>
        public void CallPlugInFunction(string name, string function, Item item)
        {
            if (TraceFunctionCalls)
            {
                Log(name, false, "Calling:" + function, item?.Name);
            }
        }

        /// <summary>
        /// This builds dotted names from nested types and public fields. For example, a field
        /// ApplicationLoggedOnIndication inside System gives
        /// "System.ApplicationLoggedOnIndication".
        /// </summary>
        private List<string> FindMessageIds(Type[] types, string preName)
        {
            List<string> ids = new List<string>();
            foreach (Type t in types)
            {
                string preNameT = preName + t.Name + ".";
                Type[] subTypes = t.GetNestedTypes();
                if (subTypes != null)
                {
                    ids.AddRange(FindMessageIds(subTypes, preNameT));
                }
                FieldInfo[] fieldInfos = t.GetFields();
                foreach (FieldInfo fi in fieldInfos)
                {
                    ids.Add(preNameT + fi.Name);
                }
            }
            return ids;
        }

        private void InitItemManagers()
        {
            Client.App.Logger.LogDebug("InitItemManagers start");

            // This needs _homeSiteFQID, set in UserLoggedOnCheck.
            DRARIVELKindFolder folder = new DRARIVELKindFolder(_homeSiteFQID.ServerId);
            var allDrarivelKinds = folder.DRARIVELKinds;

            bool isAdmin = App.HasApplicationPermission("ADMIN_SECURITY");
            bool unableToUpdate = false;

            // Ensures license is on configuration
            XPCOConfiguration conf = Configuration.Instance as XPCOConfiguration;
            // The license kind must exist in the configuration before the activated license is
            // reloaded.
            conf.EnsureLicenseDRARIVELKindCreated(_homeSiteFQID.ServerId, isAdmin);

            EnvironmentManager.Instance.LicenseManager.ReloadActivatedLicense();

            // The dirty flag is cleared after the reload. UserLoggedOnCheck may set it again for a
            // first-time setup.
            EnvironmentManager.Instance.LicenseManager.Dirty = false;

            foreach (PluginDefinition plugin in PluginManager.GetPluginDefinitions())
            {
                List<ItemNode> itemNodes = plugin.ItemNodes;
                if (itemNodes != null)
                {
                    // The flags are combined with OR, so any one node that cannot be updated
                    // triggers the single message box below.
                    unableToUpdate |= InitAllItemManagers(itemNodes, plugin, allDrarivelKinds, isAdmin);
                }
                Client.App.Logger.LogDebug($"InitAllItemManagers({plugin.Name})");
            }

            Client.App.Logger.LogDebug("InitItemManagers complete");

            if (unableToUpdate)
            {
                // The message box appears once, after every item manager has been initialized.
                MessageBox.Show(Administration.Client.Properties.ClientResources.UnableToUpgrade, Administration.Client.Properties.ClientResources.UnableToUpgradeTitle, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Closes all ItemManagers (each ItemNode in the Admin tree) defined in the tasks/ITask'en
        /// Is called when changing login, i.e. also when closing...
        /// </summary>
        private void CloseItemManagers()
        {
            foreach (PluginDefinition plugin in PluginManager.GetPluginDefinitions())
            {
                List<ItemNode> itemNodes = plugin.ItemNodes;
                if (itemNodes != null)
                {
                    // Managers are closed for all plug-in definitions, not only those that
                    // initialized.
                    CloseAllItemManagers(itemNodes);
                }
            }
        }

        /// <summary>
        /// Go recursive through the ItemNode tree and initialize the ItemManagers
        /// </summary>
        /// <param name="itemNodes">Item nodes</param>
        /// <param name="pluginDefinition"></param>
        /// <param name="allDrarivelKinds">All DRARIVEL kinds</param>
        /// <param name="isAdmin"></param>
        private bool InitAllItemManagers(List<ItemNode> itemNodes, PluginDefinition pluginDefinition, ICollection<DRARIVELKind> allDrarivelKinds, bool isAdmin)
        {
            bool unableToUpdate = false;

            foreach (var itemNode in itemNodes)
            {
                try
                {
                    if (itemNode.ItemManager != null)
                    {
                        // Update the XML if need be
                        var config = Configuration.Instance as XPCOConfiguration;

                        // The configuration is updated before the manager's Init, so Init sees the
                        // current kind settings.
                        unableToUpdate |= config.EnsureDRARIVELKindUpdated(itemNode, pluginDefinition, allDrarivelKinds, isAdmin);

                        CallPlugInFunction(itemNode, "ItemManager.Init()", null);
                        itemNode.ItemManager.Init();

                    }
                    // Sub nodes
                    if (itemNode.ItemNodes != null)
                    {
                        // Child nodes are initialized even when the parent has no manager. An
                        // exception in a parent skips its child nodes.
                        unableToUpdate |= InitAllItemManagers(itemNode.ItemNodes, pluginDefinition, allDrarivelKinds, isAdmin);
                    }
                }
                catch (Exception exception)
                {
                    // A failing node is reported and the loop moves on. Its update flag from
                    // EnsureDRARIVELKindUpdated is not combined, because the assignment did not
                    // complete.
                    ExceptionHandler(itemNode.Name, "ItemManager.Init", exception);
                }
            }

            return unableToUpdate;
        }

        /// <summary>
        /// Go recursive through the ItemNode tree and close the ItemManagers
        /// </summary>
        /// <param name="itemNodes">Item nodes</param>
        private void CloseAllItemManagers(List<ItemNode> itemNodes)
        {
            foreach (var itemNode in itemNodes)
            {
                try
                {
                    // Child nodes are closed only when their parent has a manager, and only if the
                    // parent's Close did not throw.
                    if (itemNode.ItemManager != null)
                    {
                        CallPlugInFunction(itemNode, "ItemManager.Close()", null);
                        itemNode.ItemManager.Close();

                        // Sub nodes
                        if (itemNode.ItemNodes != null)
                        {
                            CloseAllItemManagers(itemNode.ItemNodes);
                        }
                    }
                }
                catch (Exception exception)
                {
                    ExceptionHandler(itemNode.Name, "ItemManager.Close", exception);
                }
            }
        }

        /// <summary>
        /// Returns all tab plug-ins
        /// </summary>
        public ICollection<TabPlugin> TabPlugins()
        {
            // A copy is returned, so callers cannot change the internal list.
            List<TabPlugin> allTabPlugins = new List<TabPlugin>();
            if (_allTabPlugins != null)
            {
                foreach (TabPlugin plugin in _allTabPlugins)
                {
                    allTabPlugins.Add(plugin);
                }
            }
            return allTabPlugins;
        }

    }
}
