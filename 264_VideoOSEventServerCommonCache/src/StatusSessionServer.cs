/*
 * Keeps a session to a management server alive on a dedicated worker thread and reports its state
 * to a caller-supplied outgoing queue. Connect stores the host and outgoing queue, creates a fresh
 * incoming queue and starts Run. Run logs in, posts Registered with the incoming queue, and builds
 * the configuration loaders. It then polls: while nothing is queued it refreshes configuration,
 * probes the server every 20 s, sends UpdateAlive every 120 s and sleeps 1 s. On any exit it
 * clears the connected flag and posts UnRegistered. Public calls such as ActivateEvent use the
 * command service only while connected.
 */
#region Usings Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ServiceModel;
using System.Threading;
using System.Web.Services.Protocols;

using Microsoft.Extensions.Logging;

using VideoOS.Common.CommandApi;
using VideoOS.EventServer.Common.Cache.StatusSessionServerAction;
using VideoOS.EventServer.Common.ConfigRestApi.Client;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Events.Domain.Configuration.EventTypes;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.EventServer.Shared;

using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.WebService.Common;
using VideoOS.WebService.Common.ServerCommandService;
using DeviceDisabledInfo = VideoOS.Common.Proxy.Server.WCF.DeviceDisabledInfo;

#endregion Usings Directives

namespace VideoOS.EventServer.Common.Cache
{
    /// <summary>
    /// The status session on fail over.
    /// </summary>
    [SuppressMessage("Minor Code Smell", "S4021:Enumerator allocation too high; consider using \"Enumerable\"", Justification = "This class is just being migrated to a separate project.")]
    public sealed class StatusSessionServer : IStatusSessionServer
    {
        /// <summary>
        /// Created anew by each Connect and handed out with Registered and UnRegistered messages
        /// and through Queue. Other code posts Exit or TriggerUpdateConfiguration here, and Run is
        /// its only reader.
        /// </summary>
        private XQueue _inQueue;
        /// <summary>
        /// Supplied by Connect. It receives Registered, UpdateAlive and UnRegistered from this
        /// class and is also passed on to the management configuration loader.
        /// </summary>
        private XQueue _outQueue;
        private readonly ServerSessionInfo _serverSessionInfo;
        private readonly Guid _serverId;
        private ConfigHost _configHost;
        /// <summary>
        /// Written only by the worker thread: true right after Login succeeds, false in Run's
        /// finally block. Callers on other threads read it through Connected and the guarded
        /// methods.
        /// </summary>
        private bool _connected;
        private readonly IAuditLogger _auditLogger;
        private readonly IEventIdList _eventIds;
        private readonly ServerRegisteredServices _serverRegisteredServices;
        private readonly ServerChildSites _serverChildSites;
        private readonly IServerController _serverController;
        /// <summary>
        /// Milliseconds between GetSmartClientVersion probes, so 20 seconds.
        /// </summary>
        private const int ALIVE_CHECK_INTERVAL = 20000;
        /// <summary>
        /// Milliseconds between scheduled UpdateAlive messages. Divided by 1000 it also gives the
        /// 120-second interval registered with the server controller.
        /// </summary>
        private const int UPDATE_ALIVE_INTERVAL = 120000;
        private readonly EventsTypeCache _eventsTypeCache;
        private readonly IConfigRestApiClient _configRestApi;
        /// <summary>
        /// Stays null until Run constructs it after a successful login.
        /// </summary>
        private ManagementServerConfigurationLoader _managementServerConfigurationLoader;
        private readonly IConfigurationChangedHandler _esConfigurationChangedHandler;
        private readonly ILogger _logger;
        private readonly Domain.Config.IConfigFilterManager _configFilterManager;
        private readonly IServerConfigManager _serverConfigManager;
        private readonly ICorporateEventConverter _corporateEventConverter;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatusSessionServer"/> class.
        /// </summary>
        /// <param name="serverRegisteredServices">
        /// The server registered services.
        /// </param>
        /// <param name="serverChildSites">
        /// The server child sites.
        /// </param>
        /// <param name="serverSessionInfo">
        /// The server session info.
        /// </param>
        /// <param name="serverId">
        /// The server id.
        /// </param>
        /// <param name="eventIdList">
        /// The event id list.
        /// </param>
        /// <param name="serverController">
        /// The server controller.
        /// </param>
        /// <param name="auditLogger">Audit Logger</param>
        /// <exception cref="ArgumentNullException">
        /// 'serverRegisteredServices' is null
        /// or
        /// 'serverChildSites' is null
        /// </exception>
        public StatusSessionServer(
            ServerRegisteredServices serverRegisteredServices, 
            ServerChildSites serverChildSites,
            ServerSessionInfo serverSessionInfo, 
            Guid serverId, 
            IEventIdList eventIdList, 
            IServerController serverController, 
            IAuditLogger auditLogger,
            EventsTypeCache eventsTypeCache,
            IConfigRestApiClient configRestApi,
            IConfigurationChangedHandler esConfigurationChangedHandler,
            Domain.Config.IConfigFilterManager configFilterManager,
            IServerConfigManager serverConfigManager,
            ICorporateEventConverter corporateEventConverter,
            ILogger logger 
            )
        {
            // The first nine reference dependencies are null-checked here and the Guid is stored
            // as given. The last four, including the logger, are stored without a check, yet the
            // logger is used in Connect's failure path and throughout Run.
            _serverRegisteredServices = serverRegisteredServices ?? throw new ArgumentNullException("serverRegisteredServices");
            _serverChildSites = serverChildSites ?? throw new ArgumentNullException("serverChildSites");
            _serverSessionInfo = serverSessionInfo ?? throw new ArgumentNullException("serverSessionInfo");
            _auditLogger = auditLogger ?? throw new ArgumentNullException("auditLogger");
            _serverId = serverId;
            _eventIds = eventIdList ?? throw new ArgumentNullException("eventIdList");
            _serverController = serverController ?? throw new ArgumentNullException("serverController");
            _eventsTypeCache = eventsTypeCache ?? throw new ArgumentNullException("eventsTypeCache");
            _configRestApi = configRestApi ?? throw new ArgumentNullException("configRestApi");
            _esConfigurationChangedHandler = esConfigurationChangedHandler ?? throw new ArgumentNullException("esConfigurationChangedHandler");
            _logger = logger;
            _configFilterManager = configFilterManager;
            _serverConfigManager = serverConfigManager;
            _corporateEventConverter = corporateEventConverter;
        }

        /// <summary>
        /// Gets the configuration info.
        /// </summary>
        /// <value>
        /// The configuration info.
        /// </value>
        public ConfigurationInfo ConfigurationInfo
        {
            get
            {
                // Reads from the loader that Run creates. Until then the field is null, so this
                // getter throws NullReferenceException.
                return _managementServerConfigurationLoader.ConfigurationInfo;
            }
        }

        /// <summary>
        /// Gets the disabled device info.
        /// </summary>
        /// <value>
        /// The disabled device info.
        /// </value>
        public DeviceDisabledInfo[] DisabledDeviceInfo
        {
            get
            {
                // Same precondition as ConfigurationInfo: only valid once Run has created the
                // loader.
                return _managementServerConfigurationLoader.DisabledDeviceInfo;
            }
        }

        public IDisabledHardwareProvider DisabledHardwareProvider
        {
            get { return _managementServerConfigurationLoader.DisabledHardwareProvider; }
        }

        /// <summary>
        /// Starts the fail over session with the specified config host.
        /// </summary>
        /// <param name="configHost">
        /// The config host.
        /// </param>
        /// <param name="outQueue">
        /// The out queue.
        /// </param>
        /// <param name="statusSessionServer"></param>
        /// <returns>
        /// true if started
        /// </returns>
        public bool Connect(ConfigHost configHost, XQueue outQueue, IStatusSession statusSessionServer)
        {
            // The fields are assigned before the thread starts, so Run sees the host and outgoing
            // queue.
            this._configHost = configHost;
            this._outQueue = outQueue;
            // Calling Connect again replaces the queue, so the receiver learns of the new one only
            // through the next Registered message.
            _inQueue = new Infrastructure.XQueue();

            try
            {
                // A new Thread defaults to foreground, so it keeps the process alive until Run
                // returns. Returning true means only that the thread started; whether login worked
                // is reported later as Registered or UnRegistered on the outgoing queue.
                var thread = new Thread(Run, Central.Util.ThreadConstants.DefaultThreadStackSize) { Name = "StatusSessionServer: " + configHost.Address, };
                thread.Start();
                return true;
            }
            catch (Exception ex)
            {
                // Reached only if creating or starting the thread fails. Nothing is posted to the
                // outgoing queue in this case.
                _logger.LogInformation(string.Format(
                    CultureInfo.InvariantCulture,
                    "Connect to: {0} failed with message: {1}",
                    _configHost.URIs.Default.Authority,
                    ex.GetInnerMessage()));
                return false;
            }
        }

        /// <summary>
        /// Runs this instance.
        /// </summary>
        [SuppressMessage("Minor Code Smell", "S2259", Justification = "The object _serverSessionInfo.CommandService is created once.")]
        [SuppressMessage("Minor Code Smell", "S2952", Justification = "Resources are disposed of at a higher level.")]
        private void Run()
        {
            // Captured by the sendUpdateAlive lambda, so both the loop and the configuration
            // loader reset the same timestamp.
            DateTime lastUpdateAlive;
            ServersChangesUpdater serversChangesUpdater = null;

            try
            {
                _logger.LogDebug(string.Format(
                    CultureInfo.InvariantCulture,
                    "Attempt to establish connection to corporate management server: {0}",
                    _configHost.URIs.Default.Authority));

                // Blocks until login completes. If it throws, one of the catch blocks below logs
                // the error and the finally block still posts UnRegistered, although Registered
                // was never sent.
                _serverSessionInfo.CommandService.Login(this._serverId);
                _logger.LogInformation(string.Format(
                    CultureInfo.InvariantCulture,
                    "Connection established to corporate management server: {0}",
                    _configHost.URIs.Default.Authority));

                _connected = true;
                // Posting the incoming queue with Registered gives the receiver the means to send
                // Exit or TriggerUpdateConfiguration later.
                this._outQueue.Enqueue(_inQueue, this._serverId, this._configHost.Address, MessageType.Registered);

                // UPDATE_ALIVE_INTERVAL / 1000 = 120000 / 1000 = 120 seconds.
                _serverController.SetAliveInterval(_serverId, UPDATE_ALIVE_INTERVAL / 1000);
                // MinValue makes the first loop pass send UpdateAlive at once, because MinValue
                // plus 120 s is always earlier than now.
                lastUpdateAlive = DateTime.MinValue;

                // Same trick for the alive probe: the first loop pass always calls
                // GetSmartClientVersion.
                DateTime lastServerCheckTime = DateTime.MinValue;

                // Starts true so the first pass performs a full configuration load.
                bool newUpdateIsNeeded = true;
                // Handed to the management loader, so an UpdateAlive it sends resets
                // lastUpdateAlive and postpones the loop's next scheduled one.
                Action sendUpdateAlive = () =>
                {
                    lastUpdateAlive = DateTime.UtcNow;
                    this._outQueue.Enqueue(null, _serverId, _configHost.Address, MessageType.UpdateAlive);
                };

                // Declared outside the try and initialised to null, so when Login fails before
                // this point the null-conditional calls in finally skip it.
                serversChangesUpdater = new ServersChangesUpdater(
                  _serverId,
                  _configHost,
                  _serverRegisteredServices,
                  _serverChildSites,
                  _serverConfigManager,
                  _logger);

                _managementServerConfigurationLoader = new ManagementServerConfigurationLoader(
                    _serverId,
                    _eventsTypeCache,
                    _serverSessionInfo,
                    _serverController,
                    _eventIds,
                    _auditLogger,
                    _configHost,
                    _outQueue,
                    sendUpdateAlive,
                    _configRestApi,
                    _esConfigurationChangedHandler, 
                    _configFilterManager,
                    _serverConfigManager,
                    _corporateEventConverter,
                    _logger);

                RecordingServerConfigurationLoader recordingConfigLoader = new RecordingServerConfigurationLoader(
                    _serverId,
                    _serverController,
                    _configHost,
                    _logger);

                // Only Exit, a failed probe or an exception leaves this loop.
                while (true)
                {
                    // Wait for a message from the SS outgoing queue
                    while (_inQueue.Count() == 0)
                    {
                        // The flags are chained: the management loader's result feeds the
                        // recording loader, which also receives the ConfigurationInfo the
                        // management loader just refreshed. Swapping the two calls would hand it
                        // stale configuration.
                        newUpdateIsNeeded = _managementServerConfigurationLoader.Update(newUpdateIsNeeded);
                        newUpdateIsNeeded = recordingConfigLoader.Update(_managementServerConfigurationLoader.ConfigurationInfo, newUpdateIsNeeded);

                        // check if connection is alive (and keep twoway alive)
                        if (lastServerCheckTime.AddMilliseconds(ALIVE_CHECK_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                        {
                            lastServerCheckTime = DateTime.UtcNow;
                            try
                            {
                                _serverSessionInfo.CommandService.GetSmartClientVersion();

                            }
                            catch (Exception)
                            {
                                // A failed probe ends the session without logging. The finally
                                // block still clears the flag and posts UnRegistered.
                                return;
                            }
                        }

                        // Example: after an UpdateAlive at 10:00:00, the next scheduled one goes
                        // out on the first pass after 10:02:00, unless the loader sent one in
                        // between.
                        if (lastUpdateAlive.AddMilliseconds(UPDATE_ALIVE_INTERVAL).CompareTo(DateTime.UtcNow) < 0)
                        {
                            sendUpdateAlive();
                        }

                        // The queue is checked about once a second, so an Exit waits up to one
                        // second plus the time the loader updates take.
                        Thread.Sleep(1000);
                    }

                    // Reached only when Count is above zero. Message types other than the two
                    // checked below are dequeued and dropped.
                    var msg = _inQueue.Dequeue();
                    if (msg.MessageId == MessageType.Exit)
                    {
                        return;
                    }

                    if (msg.MessageId == MessageType.TriggerUpdateConfiguration)
                    {
                        // Forces the next pass of both loaders to reload configuration rather than
                        // rely on their own flag.
                        newUpdateIsNeeded = true;
                    }
                }
            }
            catch (CommunicationException ex)
            {
                // The specific exception types are caught before the general one, so each gets its
                // own log text. Every catch returns, and the finally block then runs.
                _logger.LogError(string.Format(
                    CultureInfo.InvariantCulture,
                    "Error communicating with: {0} with communication error message: {1}",
                    _configHost.URIs.Default.Authority,
                    ex.GetInnerMessage()),
                    ex);
                return;
            }
            catch (CommandAPIException caex)
            {
                _logger.LogError(string.Format(
                    CultureInfo.InvariantCulture,
                    "Error communicating with: {0} with command api error message: {1}",
                    _configHost.URIs.Default.Authority,
                    caex.GetInnerMessage()),
                    caex);
                return;
            }
            catch (SoapException ex)
            {
                _logger.LogError(string.Format(
                    CultureInfo.InvariantCulture,
                    "Error communicating with: {0} with soap error message: {1}",
                    _configHost.URIs.Default.Authority,
                    ex.GetInnerMessage()),
                    ex);
                return;
            }
            catch (Exception ex)
            {
                _logger.LogError(string.Format(
                    CultureInfo.InvariantCulture,
                    "Error communicating with: {0} with message: {1}",
                    _configHost.URIs.Default.Authority,
                    ex.GetInnerMessage()),
                    ex);
                return;
            }
            finally
            {
                // Both calls run on every exit path, including a normal Exit.
                serversChangesUpdater?.Stop();
                serversChangesUpdater?.Dispose();

                // The flag is cleared before UnRegistered is posted, so a receiver reacting to
                // that message already sees Connected as false.
                _connected = false;
                this._outQueue.Enqueue(_inQueue, this._serverId, this._configHost.Address, MessageType.UnRegistered);
            }
        }

        /// <summary>
        /// Activates the event.
        /// </summary>
        /// <param name="eventId">
        /// The event id.
        /// </param>
        /// <param name="deviceId">
        /// The device id.
        /// </param>
        public void ActivateEvent(Guid eventId, Guid deviceId)
        {
            // Wrapping the single id in a one-item list means this overload always takes the
            // metadata path.
            ActivateEvent(eventId, new List<Guid> { deviceId });
        }

        /// <summary>
        /// Activates the event.
        /// </summary>
        /// <param name="eventId">
        /// The event id.
        /// </param>
        /// <param name="deviceIds">
        /// The device id. If null or empty is used to trigger events without any associtated devices
        /// </param>
        public void ActivateEvent(Guid eventId, List<Guid> deviceIds)
        {
            // When not connected, the call is logged and dropped without an exception, so the
            // caller gets no sign of failure.
            if (_connected)
            {
                if (deviceIds != null && deviceIds.Count > 0)
                {
                    // Builds one element per id. For two ids a and b the value becomes
                    // <targetDevices><deviceIds><deviceId>a</deviceId><deviceId>b</deviceId></deviceIds></targetDevices>,
                    // using the Guid's default hyphenated text.
                    string devices = "";
                    foreach (var deviceId in deviceIds)
                    {
                        devices += "<deviceId>" + deviceId + "</deviceId>";
                    }
                    var metadata = new VideoOS.Shared.ServerAPI.KeyValue[1];
                    metadata[0] = new VideoOS.Shared.ServerAPI.KeyValue
                    {
                        Key = "TargetDevices",
                        Value = string.Format(
                            CultureInfo.InvariantCulture,
                            "<targetDevices><deviceIds>{0}</deviceIds></targetDevices>",
                            devices)
                    };
                    _serverSessionInfo.CommandService.EventTriggerWithMetadata(eventId, metadata);
                }
                else
                {
                    // A null or empty list triggers the event with no target devices.
                    _serverSessionInfo.CommandService.EventTrigger(eventId);
                }
            }
            else
            {
                _logger.LogError("ActivateEvent failed. Not connected to server.");
            }
        }

        public void OutputTrigger(Guid eventId)
        {
            // These three output methods only log an error. Nothing is sent to the server.
            _logger.LogError("OutputTrigger is not valid to execute on this class.");
        }

        public void OutputActivate(Guid outputId)
        {
            _logger.LogError("OutputActivate is not valid to execute on this class.");
        }

        public void OutputDeactivate(Guid outputId)
        {
            _logger.LogError("OutputDeactivate is not valid to execute on this class.");
        }

        public VideoOS.Shared.ServerAPI.CustomSetting GetCustomSettingDataGlobal(Guid customSettingsId)
        {
            if (_connected)
            {
                // Results are returned only while connected. Otherwise the method returns null, so
                // callers must handle null.
                return _serverSessionInfo.CommandService.GetCustomSettingDataGlobal(customSettingsId);
            }
            _logger.LogInformation("GetCustomSettingDataGlobal failed. Not connected to server.");
            return null;
        }

        public SessionServerErrorType SetCustomSettingDataGlobal(Guid customSettingsId, VideoOS.Shared.ServerAPI.CustomSettingData customSettingData)
        {
            if (_connected)
            {
                var result = _serverSessionInfo.CommandService.SetCustomSettingDataGlobal(customSettingsId, customSettingData, false);
                // Maps the server's result to SessionServerErrorType, logging every outcome except
                // Success.
                switch (result)
                {
                    case VideoOS.Shared.ServerAPI.SetCustomSettingResultType.UnspecifiedError:
                        _logger.LogError("SetCustomSettingDataGlobal failed. Unspecified error.");
                        return SessionServerErrorType.UnspecifiedError;

                    case VideoOS.Shared.ServerAPI.SetCustomSettingResultType.Success:
                        return SessionServerErrorType.Success;

                    case VideoOS.Shared.ServerAPI.SetCustomSettingResultType.ModifiedError:
                        _logger.LogError("SetCustomSettingDataGlobal failed. Data was modified by other user.");
                        return SessionServerErrorType.DataModified;
                }

                // Any result value not handled above falls through here and is reported as
                // UnspecifiedError.
                _logger.LogError("SetCustomSettingDataGlobal failed. Unknown error.");
                return SessionServerErrorType.UnspecifiedError;
            }

            _logger.LogError("SetCustomSettingDataGlobal failed. Not connected to server.");
            // NotConnected is the only result that means no request reached the server.
            return SessionServerErrorType.NotConnected;
        }

        public bool Connected
        {
            get
            {
                // Set and cleared only by the worker thread in Run.
                return _connected;
            }
        }

        public XQueue Queue
        {
            get
            {
                // Null before the first Connect.
                return _inQueue;
            }
        }

        public CommandService GetCommandService()
        {
            // Returned whatever the connection state, unlike the guarded methods above.
            return _serverSessionInfo.CommandService;
        }

        #region IDisposable Members
        /// <summary>
        /// The worker thread is stopped by posting Exit to Queue, not by this method.
        /// </summary>
        public void Dispose()
        {
            // Do nothing
        }
        #endregion
    }
}
