extern alias Integration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.ServiceProcess;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;
using Integration::VideoOS.Common.ServerLog;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.DRARIVEL.Plugins;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Authorization;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.UserValidation;
using VideoOS.EventServer.Events.Domain.Configuration;
using VideoOS.EventServer.Messages.Domain;
using VideoOS.EventServer.Server;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Platform;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.EventsAndState;
using VideoOS.Platform.Log;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.Util;
using VideoOS.ServiceHost.Common;
using VideoOS.ServiceHost.EventServer;
using VideoOS.Telemetry;
using VideoOS.Utilities.Telemetry;
using Message = VideoOS.Platform.Messaging.Message;
using MessageReceiver = VideoOS.Platform.MessageReceiver;
using Mode = VideoOS.Platform.Mode;
using WebServiceSettings = VideoOS.ServiceHost.EventServer.WebServiceSettings;
using VideoOS.EventServer.DRARIVEL.Plugins;

namespace VideoOS.Event.Server.DRARIVEL.Environment
{
    using Configuration = VideoOS.Platform.Configuration;
    /// <summary>
    /// The main Environmentmanager used by DRARIVEL initialization.
    /// It holds the basic information about the system, as servername, or login credentials but client certificate, that is used for verification.
    /// </summary>
    public class ESEnvironmentManager : EnvironmentManager
    {
        private readonly ESMessageManager _messageManager;
        private bool _applicationReady;
        private ConfigurationChangedService _configurationChangedService;
        private readonly IServerController _serverController;

        private System.Timers.Timer _tokenRefreshTimer;
        private volatile bool _tokenRefreshTimerRunning;
        private volatile bool _alreadyStarted;
        private volatile bool _traceIt;
        private XQueue _configQueue;
        private int _recipientId;

        internal const int DRARIVEL_PRE_ITEM_FETCHER = 0;
        internal const int DRARIVEL_FIRST_POST_ITEM = 1000;
        internal const int DRARIVEL_POST_ITEM_FETCHER = 1000;
        internal const int DRARIVEL_AUTHORIZATION_FETCHER = 2000;
        private readonly IMessageBroker _messageBroker;
        private readonly IVmsTokenProvider _vmsTokenProvider;
        private readonly IVmsAddressResolver _vmsAddressResolver;
        private readonly IDrarivelStatusEventSender _drarivelStatusNotifier;
        private readonly IPluginHandler _pluginHandler;
        private readonly IDrarivelMessageHandler _drarivelMessageHandler;
        private readonly IConfigurationChangedHandler _esConfigurationChangedHandler;
        private readonly EsConfiguration _esConfiguration;
        private readonly IPacketHandlerProvider _packetHandlerProvider;
        private readonly string _rootPath;
        private readonly ILocalizedLogger _auditAndSystemLogger;

        /// <summary>
        /// Get ClientControl instance
        /// </summary>
        public static ClientControl ClientControl => ClientControl.Instance;

        /// <summary>
        /// Initialize Drarivel environment
        /// </summary>
        public void Initialize()
        {
            var serverConfig = ServerConfigManager.Instance.GetConfigHost(ServerConfigManager.Instance.DefaultHostGuid);

            _configQueue = _packetHandlerProvider.GetPacketHandler(serverConfig.Type).Queue;
            // Registers for Configuration messages only. The token timer later dequeues these
            // messages to decide when plug-ins may start.
            _recipientId = _configQueue.RegisterRecipient(new List<MessageType>() { MessageType.ConfigurationChanged });
            _esConfiguration.Initialized = false;
            Configuration.Instance = _esConfiguration;
            DRARIVELLoggerSettings settings = VideoOS.EventServer.Common.Infrastructure.Logging.Log.GetDRARIVELLoggerSettings();
            if (settings != null)
            {
                // Function-call tracing is switched on only when the DRARIVEL log level is DEBUG,
                // compared case-insensitively. If there are no settings, tracing stays off.
                _traceIt = settings.Level.Equals("DEBUG", StringComparison.InvariantCultureIgnoreCase);
            }

            LoginNetworkCredential = CredentialCache.DefaultNetworkCredentials;
            _messageManager.Initialize();
            ItemRepository.getInstance().ItemStateChangedEvent += OnItemStateChangedEvent;
            EnvironmentOptions["CompanyNameFolder"] = OemResources.CompanyNameShort;
            EnvironmentOptions["ApplicationDataFilePath"] = _rootPath;
            EnvironmentOptions["ShortProductName"] = OemResources.EventServerApplicationNameShort;
            // First plug-in phase. It runs after EnvironmentOptions are filled in, so plug-ins can
            // read the folder, path and product name, but before telemetry and logging clients
            // exist.
            _pluginHandler.InitializePlugins(TraceFunctionCalls);

            EnvironmentOptions["RestApiCallerId"] = "EVS";

            var systemLicense = EnvironmentManager.Instance.SystemLicense;

            var telemetryKeyProvider = new VideoOS.Platform.Common.Telemetry.TelemetryKeyProvider();
            var telemetryEnabler = new VideoOS.Platform.Common.Telemetry.DRARIVELTelemetryEnabler();
            var telemetryManager = new TelemetryManager(new LogWrapper("TelemetryManager"), telemetryKeyProvider, telemetryEnabler);
            // Replaces the platform ClientControl instance. Close later uses its TelemetryClient
            // for the final flush.
            VideoOS.Platform.ClientControl.Instance = new VideoOS.Platform.Common.Telemetry.TelemetryClientControl("EVS", telemetryManager);

            Init();

            InternalMessagesClientFactory.Instance = new VideoOS.Platform.Common.MessageClient.SdkMessagesClientFactory();

            LogClient.Instance = new VideoOS.Platform.Common.Logging.LogClient();
            LogClient.Instance.SetCulture(System.Globalization.CultureInfo.CurrentCulture.ToString());

            var drarivelLogger = new Platform.Common.Logging.Logger("EventsAndStateSession");
            // The local events-and-state URI may be null if building it failed. The factory is
            // still registered either way.
            EventsAndStateSession.SetEventsAndSessionFactory(
                (uri, cache, receiver) => EventsAndStateSessionBootstrap.Initialize(
                    new EventsAndStateSessionConfiguration(uri, cache, receiver)), GetLocalWsUri(drarivelLogger));

            _esConfiguration.Initialized = true;
        }

        private static Uri GetLocalWsUri(Microsoft.Extensions.Logging.ILogger logger)
        {
            try
            {
                var communicationServiceHostLoggerWrapper = new CommunicationServiceHostLoggerWrapper(logger);
                var securityEnabled = new CertificateRepository(OemResources.DataDirectory, new Common.EnvironmentServices.FileService(), communicationServiceHostLoggerWrapper).HasServerCertificate;
                WebServiceSettingsExtensions.EventsAndStatePort(new WebServiceSettings(communicationServiceHostLoggerWrapper));

                var uriBuilder = new UriBuilder(scheme: securityEnabled ? "wss" : "ws", host: Dns.GetHostEntry("localhost").HostName,
                    port: new WebServiceSettings(new CommunicationServiceHostLoggerWrapper(logger)).EventsAndStatePort(),
                    pathValue: "/ws/events/v1/");
                return uriBuilder.Uri;
            }
            catch (Exception exception)
            {
                
                logger.LogError("Error getting local URI failed, using default route. Exception was {Exception}",exception);
                return null;
            }
        }

        internal ESEnvironmentManager(
            string rootPath,
            IServerController serverController,
            ESMessageManager esMessageManager,
            IMessageBroker messageBroker,
            EsConfiguration esConfiguration,
            IVmsTokenProvider vmsTokenProvider,
            IVmsAddressResolver vmsAddressResolver,
            IPluginHandler pluginHandler,
            IDrarivelMessageHandler drarivelMessageHandler,
            IConfigurationChangedHandler eSConfigurationChangedHandler,
            IPacketHandlerProvider packetHandlerProvider,
            IDrarivelStatusEventSender drarivelStatusNotifier,
            ILocalizedLogger auditAndSystemLogger)
        {
            _serverController = serverController ?? throw new ArgumentNullException(nameof(serverController));
            _messageBroker = messageBroker ?? throw new ArgumentNullException(nameof(messageBroker));
            _vmsTokenProvider = vmsTokenProvider ?? throw new ArgumentNullException(nameof(vmsTokenProvider));
            _vmsAddressResolver = vmsAddressResolver ?? throw new ArgumentNullException(nameof(vmsAddressResolver));
            _pluginHandler = pluginHandler ?? throw new ArgumentNullException(nameof(pluginHandler));
            _drarivelMessageHandler = drarivelMessageHandler ?? throw new ArgumentNullException(nameof(drarivelMessageHandler));
            _esConfigurationChangedHandler = eSConfigurationChangedHandler ?? throw new ArgumentNullException(nameof(eSConfigurationChangedHandler));
            _esConfiguration = esConfiguration ?? throw new ArgumentNullException(nameof(esConfiguration));
            _messageManager = esMessageManager ?? throw new ArgumentNullException(nameof(esMessageManager));
            _packetHandlerProvider = packetHandlerProvider ?? throw new ArgumentNullException(nameof(packetHandlerProvider));
            _drarivelStatusNotifier = drarivelStatusNotifier ?? throw new ArgumentNullException(nameof(drarivelStatusNotifier));
            _rootPath = rootPath ?? throw new ArgumentNullException(nameof(rootPath));
            // This logger is the only dependency that may be null.
            _auditAndSystemLogger = auditAndSystemLogger;

            // Publishes this object as the process-wide EnvironmentManager from the constructor,
            // so it becomes visible before Initialize has run.
            EnvironmentManager.Instance = this;
        }

        internal void RegisterPluginIntegrations(List<VideoOS.WebService.Common.ServerCommandService.PluginIntegration> pluginIntegrations)
        {
            _pluginHandler.RegisterPluginIntegrations(pluginIntegrations);
        }

        /// <summary>
        /// Mode, server context
        /// </summary>
        public override Mode Mode => Mode.ServerContext;

        /// <summary>
        /// Application logged on
        /// </summary>
        public override bool ApplicationLoggedOn => _applicationReady;

        /// <summary>
        /// Getting environment type
        /// </summary>
        public override EnvironmentType EnvironmentType => EnvironmentType.EventServer;

        /// <summary>
        /// Retreives a product name, excluding any dashes (-) to be used in certain contexts
        /// </summary>
        public override string EnvironmentProduct => System.Text.RegularExpressions.Regex.Replace(OemResources.EventServerApplicationNamePlain, @"\s+", "");

        /// <summary>
        /// If true, method calls in MOM class are written to the log
        /// </summary>
        public override bool TraceFunctionCalls
        {
            get => _traceIt;
            set => _traceIt = value;
        }

        /// <summary>
        /// Enable/disable the configuration changed service.  When if enabled you
        /// will receive ConfigurationChangedEvent events.
        /// </summary>
        public override bool EnableConfigurationChangedService
        {
            get => _configurationChangedService != null;
            // Turning it on creates and starts the service only once. Turning it off closes the
            // service and drops the reference, so the getter reports false and a later true
            // creates a new one.
            set
            {
                if (value)
                {
                    if (_configurationChangedService == null)
                    {
                        _configurationChangedService = new ConfigurationChangedService
                        {
                            CheckInterval = 10 // 10 seconds
                        };
                        _configurationChangedService.Init();
                    }
                }
                else
                {
                    _configurationChangedService?.Close();
                    _configurationChangedService = null;
                }
            }
        }

        /// <summary>
        /// Method to get available plugins
        /// </summary>
        public override List<PluginDefinition> AllPluginDefinitions
        {
            get
            {
                return _pluginHandler.GetPlugins();
            }
        }

        /// <summary>
        /// This method is for logging traces to DRARIVELLog, it can be activated using Configuration.
        /// </summary>
        /// <param name="error">indicates whether this is an error</param>
        /// <param name="where">reference to where in code the log is done, such as plug-inname, method and line number</param>
        /// <param name="text">the actual text to be logged</param>
        public override void Log(bool error, string where, string text)
        {
            Log(error, where, text, null);
        }

        /// <summary>
        /// This method is for logging traces to DRARIVELLog, it can be activated using Configuration.
        /// </summary>
        /// <param name="error">indicates whether this is an error</param>
        /// <param name="where">reference to where in code the log is done, such as plug-inname, method and line number</param>
        /// <param name="text">the actual text to be logged</param>
        /// <param name="args">list of arguments that will replace 'placeholder' strings as defined in the format {index[,alignment][:formatString]}</param>
        public override void Log(bool error, string where, string text, object[] args)
        {
            string txt = text;
            // Formatting happens only when arguments are given. If the format string is bad, the
            // raw text is logged unchanged and the formatting error is logged separately.
            if (args != null && args.Length > 0)
            {
                try
                {
                    txt = string.Format(CultureInfo.InvariantCulture, text, args);
                }
                catch (FormatException fe)
                {
                    VideoOS.EventServer.Common.Infrastructure.Logging.Log.DRARIVELError("ESEnvironmentManager", "Error formatting text: " + fe.Message);
                }
            }

            if (error)
                VideoOS.EventServer.Common.Infrastructure.Logging.Log.DRARIVELError(where, txt);
            else
                VideoOS.EventServer.Common.Infrastructure.Logging.Log.DRARIVELInfo(where, txt);
        }

        /// <summary>
        /// This method is for logging traces to DRARIVELLog, it can be activated using Configuration.
        /// </summary>
        /// <param name="nameOfClass">name of the class, from which the this method is called</param>
        /// <param name="error">indicates whether this is an error</param>
        /// <param name="where">reference to where in code the log is done, such as plug-inname, method and line number</param>
        /// <param name="text">the actual text to be logged</param>
        /// <param name="args">list of arguments that will replace 'placeholder' strings as defined in the format {index[,alignment][:formatString]}</param>
        public override void Log(string nameOfClass, bool error, string where, string text, object[] args)
        {
            string txt = text;
            if (args != null && args.Length > 0)
            {
                try
                {
                    txt = string.Format(CultureInfo.InvariantCulture, text, args);
                }
                catch (FormatException fe)
                {
                    VideoOS.EventServer.Common.Infrastructure.Logging.Log.DRARIVELError("ESEnvironmentManager", "Error formatting text: " + fe.Message);
                }
            }

            if (error)
                VideoOS.EventServer.Common.Infrastructure.Logging.Log.DRARIVELError(where, nameOfClass + ":" + txt);
            else
                VideoOS.EventServer.Common.Infrastructure.Logging.Log.DRARIVELInfo(where, nameOfClass + ":" + txt);
        }

        /// <summary>
        /// Exception handler
        /// </summary>
        /// <param name="where">Where to put in log</param>
        /// <param name="exception">Exception</param>
        public override void ExceptionHandler(string where, Exception exception)
        {
            // The second placeholder is always empty in this overload. Example: where "X" gives
            // the caption "X ()".
            string caption = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", where, "");
            Log(true, where, ExceptionToString(exception));
            Trace.WriteLine(where + caption + exception.Message + exception.StackTrace);
            ExceptionDialog(where, exception);
        }

        /// <summary>
        /// This handler is for catching / handling unhandled exceptions in the application
        /// </summary>
        /// <param name="nameOfClass">name of the class, from which the this method is called</param>
        /// <param name="where">reference to where in code the error happened, such as plug-inname, method and line number</param>
        /// <param name="exception">the Exception that was unhandled</param>
        public override void ExceptionHandler(string nameOfClass, string where, Exception exception)
        {
            string caption = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", where, nameOfClass);
            Log(nameOfClass, true, where, ExceptionToString(exception), null);
            Trace.WriteLine(where + caption + exception.Message + exception.StackTrace);
            ExceptionDialog(nameOfClass, where, exception);
        }

        /// <summary>
        /// Exception Dialog
        /// </summary>
        /// <param name="where">Where to put in log</param>
        /// <param name="exception">Exception</param>
        public override void ExceptionDialog(string where, Exception exception)
        {
        }

        /// <summary>
        /// This handler is for catching / handling unhandled exceptions in the application
        /// </summary>
        /// <param name="nameOfClass">name of the class, from which the this method is called</param>
        /// <param name="where">reference to where in code the error happened, such as plug-inname, method and line number</param>
        /// <param name="exception">the Exception that was unhandled</param>
        public override void ExceptionDialog(string nameOfClass, string where, Exception exception)
        {
            // no dialog box on background/server application
        }

        /// <summary>
        /// This method can be used to receive messages of a certain entity type.
        /// EnvironmentManager must be able to create the MessageReceiver in order to create a MessageReceiver with the help of the message filter. 
        /// The created object must support the IMessageReceiver interface.
        /// </summary>
        /// <param name="messageReceiver">The receiving instance</param>
        /// <param name="messageFilter">is a MessageFilter instance</param>
        /// <returns>a registration object that can be used for unregister</returns>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter)
        {
            return RegisterReceiver(messageReceiver, messageFilter, MessageReceiverHint.None);
        }

        /// <summary>
        /// This method can be used to receive messages of a certain entity type.
        /// EnvironmentManager must be able to create the MessageReceiver in order to create a MessageReceiver with the help of the message filter. 
        /// The created object must support the IMessageReceiver interface.
        /// </summary>
        /// <param name="messageReceiver">The receiving instance</param>
        /// <param name="messageFilter">is a MessageFilter instance</param>
        /// <param name="hint">MessageReceiverHint enumaration, enables message prioritation</param>
        /// <returns>a registration object that can be used for unregister</returns>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter, MessageReceiverHint hint)
        {
            return _drarivelMessageHandler.RegisterReceiver(messageReceiver, messageFilter, hint);
        }

        /// <summary>
        /// This method can be used to unregister a message receiver instance
        /// </summary>
        /// <param name="registeredReceiver">object returned from RegisterReceiver</param>
        public override void UnRegisterReceiver(object registeredReceiver)
        {
            _drarivelMessageHandler.UnRegisterReceiver(registeredReceiver);
        }

        /// <summary>
        /// Send message, receiving the result
        /// </summary>
        /// <param name="message">Is the actual message</param>
        /// <param name="destination">is the destination object identification</param>
        /// <param name="sender">is the objects and its parents, which has sent
        /// the message. Normally this is only the client, but Input-
        /// Devices could be the sender as well.
        /// </param>
        /// <returns>Will contain possible response form registered receivers, 
        /// it is possible to have more than one registered receiver per FQID.</returns>
        public override Collection<object> SendMessage(Message message, FQID destination, FQID sender)
        {
            return _drarivelMessageHandler.SendMessage(message, destination, sender);
        }

        /// <summary>
        /// Post message, meaning that it is send independent of any answer
        /// </summary>
        /// <param name="message">Is the actual message</param>
        /// <param name="destination">is the destination object identification</param>
        /// <param name="sender">is the objects and its parents, which has sent
        /// the message. Normally this is only the client, but Input-
        /// Devices could be the sender as well.
        /// </param>
        public override void PostMessage(Message message, FQID destination, FQID sender)
        {
            _drarivelMessageHandler.PostMessage(message, destination, sender);
        }

        /// <summary>
        /// Gets the ids of the messages that can be sent or received.
        /// </summary>
        /// <returns>The list of the message ids.</returns>
        public override List<string> MessageIdList
        {
            get
            {
                return _drarivelMessageHandler.MessageIdList;
            }
        }

        /// <summary>
        /// Nested exceptions are written innermost first, then the outer one, one level of
        /// recursion per InnerException. A missing Source or TargetSite falls back to the message
        /// text.
        /// </summary>
        private static string ExceptionToString(Exception e)
        {
            StringBuilder sb = new StringBuilder();
            if (e.InnerException != null)
            {
                sb.Append(Resources.InnerException);
                sb.Append(System.Environment.NewLine);
                sb.Append(ExceptionToString(e.InnerException));
                sb.Append(System.Environment.NewLine);
                sb.Append(Resources.OuterException);
                sb.Append(System.Environment.NewLine);
            }
            sb.Append(Resources.ExceptionSource);
            sb.Append(e.Source == null ? e.Message : e.Source);
            sb.Append(System.Environment.NewLine);
            sb.Append(Resources.ExceptionType);
            sb.Append(e.GetType().FullName);
            sb.Append(System.Environment.NewLine);
            sb.Append(Resources.ExceptionMessage);
            sb.Append(e.Message);
            sb.Append(System.Environment.NewLine);
            sb.Append(Resources.ExceptionTargetSite);
            sb.Append(e.TargetSite == null ? e.Message : e.TargetSite.Name);
            sb.Append(System.Environment.NewLine);
            if (e.StackTrace != null)
            {
                string stack = e.StackTrace.ToString();
                sb.Append(stack);
            }
            sb.Append(System.Environment.NewLine);

            return sb.ToString();
        }

        /// <summary>
        /// Builds login settings for a management or SNMP host. The credential type decides which
        /// constructor is used; if both casts fail, nothing is cached. An existing cache entry is
        /// updated field by field instead of replaced, so holders of that object see the new
        /// values.
        /// </summary>
        private void ReCheckServerAddresses(ConfigHost configHost)
        {
            LoginSettings ls = null;
            var tokenCredentials = configHost.CreateCredentials() as NetworkCredential;
            var cacheCredentials = configHost.CreateCredentials() as CredentialCache;
            // For the management server, the resolver's address replaces the host's own default
            // URI.
            var serverUri = configHost.Type == ConfigHost.ServerType.ManagementServer ? _vmsAddressResolver.ManagementServerAddress :
                configHost.URIs.Default;

            if (tokenCredentials != null)
            {
                ls = new LoginSettings(serverUri, tokenCredentials, configHost.GuidHost, configHost.EngineName, false);
            }
            if (cacheCredentials != null)
            {
                ls = new LoginSettings(serverUri, cacheCredentials, configHost.GuidHost, configHost.EngineName, false);
            }
            if (ls == null)
            {
                Log(false, "ReCheckServerAddresses", $"Unable to create correct credentials from configHost: {configHost.URIs.Default.Authority}", new object[] {});
            }

            if (ls != null)
            {
                if (configHost.Type == ConfigHost.ServerType.ManagementServer)
                {
                    // Only the management server gets the identity token cache.
                    ls.IdentityTokenCache = new DrarivelTokenCacheInternal(_vmsTokenProvider.TokenCache);
                }

                ls.ServerProductInfo.MajorVersion = AssemblyInfo.Major.ToString(CultureInfo.InvariantCulture);
                ls.ServerProductInfo.MinorVersion = AssemblyInfo.Minor.ToString(CultureInfo.InvariantCulture);
                ls.ServerProductInfo.ProductVersion = AssemblyInfo.Version;
                string token = null;
                ServerSessionInfo serverSessionInfo = _serverController.GetServerSessionInfo(configHost.GuidHost);
                if (serverSessionInfo != null)
                {
                    token = serverSessionInfo.Token;
                }

                // The token may be null when there is no session yet. The refresh timer fills it
                // in later.
                ls.Token = token;

                LoginSettings ls2 = LoginSettingsCache.GetLoginSettings(ls.Guid);
                if (ls2 != null)
                {
                    if (ls2.CredentialCache != ls.CredentialCache)
                    {
                        ls2.CredentialCache = ls.CredentialCache;
                    }

                    if (ls2.NetworkCredential != ls.NetworkCredential)
                    {
                        ls2.NetworkCredential = ls.NetworkCredential;
                    }

                    if (ls2.Uri != ls.Uri)
                    {
                        ls2.Uri = ls.Uri;
                    }

                    if (ls2.Token != ls.Token)
                    {
                        ls2.Token = ls.Token;
                    }

                    if (configHost.Type == ConfigHost.ServerType.ManagementServer && ls2.IdentityTokenCache != ls.IdentityTokenCache)
                    {
                        ls2.IdentityTokenCache = ls.IdentityTokenCache;
                    }

                    ls2.ServerProductInfo.MajorVersion = ls.ServerProductInfo.MajorVersion;
                    ls2.ServerProductInfo.MinorVersion = ls.ServerProductInfo.MinorVersion;
                    ls2.ServerProductInfo.ProductVersion = ls.ServerProductInfo.ProductVersion;
                    return;
                }
                LoginSettingsCache.AddLoginSettings(ls);
            }
        }

        /// <summary>
        /// Turns repository state changes into status strings for device items. Items without a
        /// kind are ignored. The server host is looked up by the item's own id for servers,
        /// otherwise by the parent's id.
        /// </summary>
        private void OnItemStateChangedEvent(object sender, BaseItemStateChangeEventArgs baseItemStateChangeEventArgs)
        {
            var item = sender as BaseItem;
            if (item == null || KindProvider.GetKind(item) == Guid.Empty)
                return;

            try
            {
                ConfigHost ch = null;

                if (item.Type == ItemType.Server)
                {
                    ch = ServerConfigManager.Instance.GetConfigHost(item.Guid);
                }

                if (ch == default(ConfigHost))
                {
                    ch = ServerConfigManager.Instance.GetConfigHost(item.ParentGuid);
                }

                if (ch != default(ConfigHost))
                {
                    string state = "";
                    // A not-licensed state that is cleared produces an empty state, so the checks
                    // below still run.
                    if (baseItemStateChangeEventArgs.State == "ErrorNotLicensed")
                    {
                        state = baseItemStateChangeEventArgs.After.HasValue && baseItemStateChangeEventArgs.After.Value
                                    ? "NoLicense"
                                    : "";
                    }

                    if (string.IsNullOrEmpty(state))
                    {
                        bool? enabled = item.GetState("Enabled");
                        var disabled = enabled != null && !enabled.Value;

                        // A missing After value counts as not responding. Connection changes on
                        // disabled items are ignored.
                        if (baseItemStateChangeEventArgs.State == "ErrorNoConnection" && !disabled)
                        {
                            if (KindProvider.GetKind(item) == Kind.Server)
                            {
                                state = !baseItemStateChangeEventArgs.After.HasValue || baseItemStateChangeEventArgs.After.Value
                                            ? "Server Not Responding"
                                            : "Server Responding";
                            }
                            else
                            {
                                state = !baseItemStateChangeEventArgs.After.HasValue || baseItemStateChangeEventArgs.After.Value
                                            ? "Not Responding"
                                            : "Responding";
                            }
                        }
                        else if (baseItemStateChangeEventArgs.State == "Enabled")
                        {
                            state = (baseItemStateChangeEventArgs.After.HasValue && baseItemStateChangeEventArgs.After.Value)
                                        ? "Enabled"
                                        : "Disabled";
                        }
                    }

                    if (!string.IsNullOrEmpty(state))
                    {
                        Item drarivelItem = new DeviceItem(TypeConverter.GetServerFQID(ch).ServerId, item, ItemRepository.getInstance());
                        _messageBroker.InitializeCachedStatus(drarivelItem, state);

                        // Only enable, disable and server-recovered states also raise a
                        // configuration change; losing connection does not.
                        if (state == "Enabled" || state == "Disabled" || state == "Server Responding")
                        {
                            _esConfigurationChangedHandler.ConfigurationChanged(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Platform.EnvironmentManager.Instance.Log(true, "ESEnvironmentManager:OnItemStateChanged", e.Message);
            }
        }

        private void ServerConfigManagerConfigHostAddedEvent(object sender, ConfigHost configHost)
        {
            if (configHost.Type == ConfigHost.ServerType.ManagementServer || configHost.Type == ConfigHost.ServerType.Snmp)
            {
                ReCheckServerAddresses(configHost);
            }
        }

        private void ServerConfigManagerConfigHostChangedEvent(object sender, ConfigHost configHost)
        {
            if (configHost.Type == ConfigHost.ServerType.ManagementServer || configHost.Type == ConfigHost.ServerType.Snmp)
            {
                ReCheckServerAddresses(configHost);
            }
        }

        /// <summary>
        /// Copies each server session token into the cached login settings. It also acts as the
        /// start gate for plug-ins: they start only once the main site has a non-empty token and a
        /// configuration message for the main site is waiting in the queue.
        /// </summary>
        private void OnTokenRefreshTimer(object source, EventArgs e)
        {
            try
            {
                foreach (var sessionInfo in _serverController.AllServerSessionInfo)
                {
                    var ls = LoginSettingsCache.GetLoginSettings(sessionInfo.ServerGuid);
                    if (ls != null)
                    {
                        if (ls.Token != sessionInfo.Token)
                        {
                            ls.Token = sessionInfo.Token;
                        }

                        // this prevents calls to the ObtainLicense method
                        // before a valid token has been obtained. before a 
                        // valid token is obtained, it will attempt to obtain
                        // a license using the Everyone token, which is
                        // obsolete
                        if (!_alreadyStarted &&
                            sessionInfo.ServerGuid == Platform.EnvironmentManager.Instance.MasterSite.ServerId.Id &&
                            !string.IsNullOrEmpty(ls.Token) &&
                            _configQueue.Count(_recipientId) > 0)
                        {
                            bool finished = false;
                            // Drains every queued configuration message, so messages for other
                            // servers are dropped. The start runs at most once because of the
                            // guard inside StartAfterTokenAndConfigurationReady, even if the main
                            // site shows up more than once.
                            while (!finished)
                            {
                                Msg msg = _configQueue.Dequeue(_recipientId);
                                finished = msg == null;
                                if (msg != null)
                                {
                                    if (msg.ServerId.Equals(Platform.EnvironmentManager.Instance.MasterSite.ServerId.Id))
                                    {
                                        StartAfterTokenAndConfigurationReady();
                                        // After unregistering, the recipient id is no longer used
                                        // for dequeuing. The loop ends only when Dequeue returns
                                        // null.
                                        _configQueue.UnregisterRecipient(_recipientId);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log(true, "OnTokenRefreshTimer", $"Failed to refresh token in login settings with message: {exception}");
            }

            // The timer is re-armed outside the try so refreshing continues after an exception.
            // The null check covers a Close that runs while a tick is in progress.
            if (_tokenRefreshTimerRunning && _tokenRefreshTimer != null)
            {
                _tokenRefreshTimer.Start();
            }
        }

        /// <summary>
        /// Start Drarivel environment
        /// </summary>
        public void Start()
        {
            ServerConfigManager.Instance.ConfigHostAddedEvent += ServerConfigManagerConfigHostAddedEvent;
            ServerConfigManager.Instance.ConfigHostChangedEvent += ServerConfigManagerConfigHostChangedEvent;

            foreach (var configHost in ServerConfigManager.Instance.GetAllConfigHost())
            {
                if (configHost.Type == ConfigHost.ServerType.ManagementServer || configHost.Type == ConfigHost.ServerType.Snmp)
                {
                    ReCheckServerAddresses(configHost);
                }
            }

            _esConfigurationChangedHandler.Start();

            //Configuration token timer starts
            //Server config verification;
            _tokenRefreshTimer = new System.Timers.Timer();
            _tokenRefreshTimer.AutoReset = false;
            _tokenRefreshTimer.Elapsed += OnTokenRefreshTimer;
            _tokenRefreshTimer.Interval = 5000;
            // Set before Start so the first tick sees it true and re-arms the timer. Close clears
            // it, which stops a tick already in progress from restarting a disposed timer.
            _tokenRefreshTimerRunning = true;
            _tokenRefreshTimer.Start();

            // ApplicationLoggedOn becomes true here, before plug-ins get their post-configuration
            // start in StartAfterTokenAndConfigurationReady.
            _applicationReady = true;
            EnableConfigurationChangedService = true;

            _messageManager.SetupPluginConfigurationChanged();
        }

        /// <summary>
        /// Can be reached from overlapping timer callbacks. The lock makes the check and the set
        /// one step, so plug-in start-up, the logged-on message and the started event each happen
        /// exactly once.
        /// </summary>
        private void StartAfterTokenAndConfigurationReady()
        {
            lock (this)
            {
                if (_alreadyStarted)
                    return;
                _alreadyStarted = true;
            }

            _pluginHandler.InitializePluginsAfterConfigurationReady(TraceFunctionCalls);

            Log(false, "StartAfterTokenAndConfigurationReady", "DRARIVEL succesfully started");
            SendMessage(new Message(MessageId.System.ApplicationLoggedOnIndication));
            _drarivelStatusNotifier.FireDrarivelStartedEvent();
        }

        /// <summary>
        /// Close Drarivel environment
        /// </summary>
        public void Close()
        {
            _applicationReady = false;
            _esConfigurationChangedHandler.Close();
            SendMessage(new Message(MessageId.System.ApplicationLoggedOffIndication));
            _drarivelStatusNotifier.FireDrarivelStoppedEvent();
            EnableConfigurationChangedService = false;
            _esConfiguration.ApplicationLogOff();
            VideoOS.EventServer.AccessControl.Plugin.AccessControlManager.Instance.ClearAccessControlSystems();
            _pluginHandler.ClosePlugins();
            _messageManager.TearDownPluginConfigurationChanged();
            
            ServerConfigManager.Instance.ConfigHostAddedEvent -= ServerConfigManagerConfigHostAddedEvent;
            ServerConfigManager.Instance.ConfigHostChangedEvent -= ServerConfigManagerConfigHostChangedEvent;

            // Guarded so a second Close, or a Close without Start, does not touch a null timer.
            // The handler is detached before Dispose so a late Elapsed is not wired to a disposed
            // timer.
            if (_tokenRefreshTimerRunning)
            {
                _tokenRefreshTimerRunning = false;
                _tokenRefreshTimer.Stop();
                _tokenRefreshTimer.Elapsed -= OnTokenRefreshTimer;
                _tokenRefreshTimer.Dispose();
                _tokenRefreshTimer = null;
            }

            // Waits at most 600 for queued telemetry to be sent, so shutdown is never blocked
            // indefinitely.
            ClientControl.TelemetryClient.FlushWithMaximumWait(600);
        }
    }

    class GatewayProvider : VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client.IGatewayProvider
    {
        public GatewayProvider(Uri gateWayUri)
        {
            Gateway = gateWayUri;
        }
        public Uri Gateway { get; }
    }

    class CommunicationServiceHostLoggerWrapper : ICommunicationServiceHostLog
    {
        private readonly Microsoft.Extensions.Logging.ILogger _logger;

        public CommunicationServiceHostLoggerWrapper(Microsoft.Extensions.Logging.ILogger logger)
        {
            _logger = logger;
        }
        public void Debug(string service, string format)
        {
            _logger.LogInformation("{Service} {Format}", service, format);
        }
        public void Error(object service, string message, Exception error)
        {
            // Errors are logged at Information level, the same as the other methods here.
            _logger.LogInformation("{Service} {Message} {Error}", service, message, error);
        }
        public void Info(object service, string message)
        {
            _logger.LogInformation("{Service} {Message}", service, message);
        }
    }
}
