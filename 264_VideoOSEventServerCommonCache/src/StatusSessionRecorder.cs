/*
 * Keeps a status session open on a dedicated thread with one recording server, reached through its
 * parent server's session. Connect only stores the parameters, builds the recorder status client
 * and starts the thread. The thread opens the remote status session, announces ConnectionComplete
 * on the handler's queue, and then polls a set of updaters every 100 ms until a DisconnectServer
 * message appears on its own inbound queue. However the thread ends, it posts ConnectionClosed so
 * the handler drops the session. Output commands go through the default host's command service and
 * are refused while the session is not connected.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Cache.StatusSessionRecorderAction;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.EventServer.Communication.Corporate;
using VideoOS.EventServer.Events.Domain;
using VideoOS.EventServer.Events.Domain.Processor;
using VideoOS.EventServer.Events.Domain.Utils;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.EventServer.Common.Cache
{
    /// <summary>
    /// Raises InitialStatusReceived at most once per instance: on the first status update after the
    /// first status subscription.
    /// </summary>
    public sealed class StatusSessionRecorder : IStatusSession, IInitialStatusNotifier, IDisposable
    {
        public event EventHandler<Status> InitialStatusReceived;

        private Thread _thread;
        /// <summary>
        /// Created by Connect and exposed as Queue. The owning handler posts DisconnectServer here,
        /// and it is passed as the sender of this session's own messages.
        /// </summary>
        private XQueue _inQueue;
        /// <summary>
        /// The handler's queue, used for ConnectionComplete and ConnectionClosed and handed to the
        /// alive indicator and the status updater.
        /// </summary>
        private XQueue _outQueue;
        /// <summary>
        /// The session info passed in for this recorder, which is used by the session info updater.
        /// _serverSessionInfo below instead belongs to the default host and supplies the command
        /// service.
        /// </summary>
        private readonly ServerSessionInfo _recorderSessionInfo;
        private Guid _id;
        private readonly IVisualElementStorageDatabase _visualElementStorageDatabase;
        private Guid _guidParent;
        private ConfigHost _configHost;
        /// <summary>
        /// True only while the polling loop in Run is active. A finally block clears it, so every
        /// exit from the loop resets it.
        /// </summary>
        private bool _connected;

        private ServerSessionInfo _serverSessionInfo;

        /// <summary>
        /// Parent server session whose ConfigurationInfo FindConfig searches. It is null if Connect
        /// was given anything other than a StatusSessionServer.
        /// </summary>
        private StatusSessionServer _statusSessionServer;

        private readonly IEventIdList _eventIds;
        /// <summary>
        /// 120 * 1000 = 120000 ms. Run divides it by 1000 and passes 120 to SetAliveInterval.
        /// </summary>
        private const int UPDATE_ALIVE_INTERVAL = 120 * 1000; // milliseconds
        private RecorderStatusService2Central _recorderStatusServiceCentral;

        private readonly IEventProcessor _eventProcessor;
        private readonly IServerController _serverController;
        private readonly IItemRepository _itemRepository;
        private readonly IEventConverter _eventConverter;
        private readonly IStateEventConverter _stateEventConverter;
        private readonly IEventMessageConverter _eventMessageConverter;
        private readonly IServerConfigManager _serverConfigManager;
        private readonly ILogger _logger;

        public StatusSessionRecorder(ServerSessionInfo serverSessionInfo, Guid id, IEventIdList eventIds,
            IVisualElementStorageDatabase visualElementStorageDatabase, IEventProcessor eventProcessor,
            IServerController serverController,
            IItemRepository itemRepository, IEventConverter eventConverter, IStateEventConverter stateEventConverter,
            IEventMessageConverter eventMessageConverter,
            IServerConfigManager serverConfigManager, ILogger logger)
        {
            _id = id;
            // Five dependencies are null-checked; the others are stored as given.
            _eventIds = eventIds ?? throw new ArgumentNullException(nameof(eventIds));
            _recorderSessionInfo = serverSessionInfo ?? throw new ArgumentNullException(nameof(serverSessionInfo));
            _visualElementStorageDatabase = visualElementStorageDatabase ??
                                            throw new ArgumentNullException(nameof(visualElementStorageDatabase));
            _eventProcessor = eventProcessor ?? throw new ArgumentNullException(nameof(eventProcessor));
            _serverController = serverController ?? throw new ArgumentNullException(nameof(serverController));
            _itemRepository = itemRepository;
            _eventConverter = eventConverter;
            _stateEventConverter = stateEventConverter;
            _eventMessageConverter = eventMessageConverter;
            _serverConfigManager = serverConfigManager;
            _logger = logger;
            // The output commands use the default host's session info, looked up once here, rather
            // than the session info of this recorder.
            _serverSessionInfo = _serverController.GetServerSessionInfo(serverConfigManager.DefaultHostGuid);
        }

        /// <summary>
        /// Returns true as soon as the status client is built and the thread is started. Whether
        /// the recorder actually answers is decided later on the thread, which reports
        /// ConnectionComplete or ConnectionClosed. Returns false only when building the client or
        /// starting the thread throws.
        /// </summary>
        public bool Connect(ConfigHost configHost, XQueue outQueue, IStatusSession statusSessionServer)
        {
            _configHost = configHost;
            _outQueue = outQueue;
            // A new inbound queue is created on each Connect call, so Queue is null before the
            // first Connect.
            _inQueue = new XQueue();
            _guidParent = configHost.GuidParent;
            _statusSessionServer = statusSessionServer as StatusSessionServer;

            try
            {
                // The status client is built from the parent server's session info and the
                // recorder's default URI.
                ServerSessionInfo serverSessionInfo = _serverController.GetServerSessionInfo(_guidParent);

                _logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
                    "Constructing Channelbased SOAP session to recording server: {0}", _configHost.URIs.Default.Authority));
                _recorderStatusServiceCentral =
                    new RecorderStatusService2Central(serverSessionInfo, _configHost.URIs.Default,
                        _guidParent);
                _thread = new Thread(Run, VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
                _thread.Name = string.Format(CultureInfo.InvariantCulture, "StatusSessionRecorder_{0}",
                    _configHost.URIs.Default.Authority);
                _thread.Start();
                return true;
            }
            catch (Exception e)
            {
                _logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
                    "Connect to: {0} failed with message: {1}",
                    _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(e)));
            }

            return false;
        }

        /// <summary>
        /// Runs once per connection and does not reconnect. Every exit path, whether an error or a
        /// DisconnectServer request, ends in the outer finally that posts ConnectionClosed.
        /// </summary>
        private void Run()
        {
            try
            {
                // If the client reports no connection, the session is skipped and only the
                // not-connected message is logged before ConnectionClosed is posted.
                if (_recorderStatusServiceCentral.Connected)
                {
                    Guid sessionId = Guid.Empty;

                    _logger.LogDebug(string.Format(CultureInfo.InvariantCulture,
                        "Attempt to establish connection to corporate recording server: {0}",
                        _configHost.URIs.Default.Authority));
                    sessionId = _recorderStatusServiceCentral.StartStatusSession();
                    // Each helper built here is polled by the loop through ShouldUpdate and
                    // Update. FindConfig looks this recorder's configuration up in the parent
                    // server's session and may return null.
                    ServerSessionInfoUpdater serverSessionInfoUpdater = new ServerSessionInfoUpdater(_id,
                        _recorderSessionInfo, _visualElementStorageDatabase, _logger);
                    AliveIndicator aliveIndicator = new AliveIndicator(_id, _configHost.Address, _outQueue);
                    VideoDeviceStatisticsUpdater videoDeviceStatisticsUpdater =
                        new VideoDeviceStatisticsUpdater(_recorderStatusServiceCentral, FindConfig(_id),
                            _itemRepository);
                    StatusAndEventStatusSubscriber statusAndEventStatusSubscriber =
                        new StatusAndEventStatusSubscriber(sessionId, _id, FindConfig(_id), _eventIds,
                            _recorderStatusServiceCentral, _statusSessionServer);
                    StatusUpdater statusUpdater = new StatusUpdater(sessionId, _id, _guidParent, _eventIds,
                        _outQueue, _eventProcessor, _recorderStatusServiceCentral,
                        _itemRepository, _eventConverter, _stateEventConverter, _eventMessageConverter,
                        _serverConfigManager, _serverController);

                    serverSessionInfoUpdater.Connect(_configHost, _recorderStatusServiceCentral);

                    try
                    {
                        // Set before ConnectionComplete is posted, so output commands are accepted
                        // by the time the handler sees the completion.
                        _connected = true;
                        _logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
                            "Connection established to corporate recording server: {0}",
                            _configHost.URIs.Default.Authority));

                        try
                        { 
                            // Sent with _inQueue as the sender so the handler can reach this
                            // session; the handler reacts by setting the server state to
                            // Connecting.
                            _outQueue.Enqueue(_inQueue, _id, _configHost.Address, MessageType.ConnectionComplete, null,
                                null);
                            _recorderStatusServiceCentral.SubscribeConfigurationStatus(sessionId, true);
                            _serverController?.SetAliveInterval(_id, UPDATE_ALIVE_INTERVAL / 1000);

                            while (true) // Loop awaiting command queue messages
                            {
                                // Reads at most one inbound message per 100 ms pass. Any message
                                // other than DisconnectServer is taken off the queue and ignored.
                                if (_inQueue.Count() > 0)
                                {
                                    Msg msg = _inQueue.Dequeue();
                                    if (msg.MessageId == MessageType.DisconnectServer)
                                    {
                                        // Returning here runs the finally blocks: _connected is
                                        // cleared, the remote session is stopped, and
                                        // ConnectionClosed is posted.
                                        return;
                                    }
                                }

                                statusUpdater.UpdateLeftOvers();

                                if (statusUpdater.ShouldUpdate())
                                {
                                    statusUpdater.Update();
                                    // The subscriber is checked later in the same pass than this
                                    // update. The initial status is therefore raised no earlier
                                    // than the pass after the subscriber's first run.
                                    if (_subscribedForInitialStatus && !_intialStatusReceived)
                                    {
                                        _intialStatusReceived = true;
                                        InitialStatusReceived?.Invoke(this, statusUpdater.CurrentStatus);
                                    }
                                }


                                if (statusAndEventStatusSubscriber.ShouldUpdate())
                                {
                                    statusAndEventStatusSubscriber.Update();
                                    _subscribedForInitialStatus = true;
                                }

                                if (videoDeviceStatisticsUpdater.ShouldUpdate())
                                {
                                    videoDeviceStatisticsUpdater.Update();
                                }

                                if (aliveIndicator.ShouldUpdate())
                                {
                                    aliveIndicator.Update();
                                }

                                if (serverSessionInfoUpdater.ShouldUpdate())
                                {
                                    serverSessionInfoUpdater.Update();
                                }

                                Thread.Sleep(100);
                            }
                        }
                        finally
                        {
                            _connected = false;
                        }
                    }
                    finally
                    {
                        try
                        {
                            // Stopping the remote session is best effort. Any exception is
                            // discarded so that the outer finally still posts ConnectionClosed.
                            _recorderStatusServiceCentral.StopStatusSession(sessionId);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                _logger.LogDebug(string.Format(CultureInfo.InvariantCulture,
                    "StatusSessionRecorder not connected: {0}",
                    _configHost.Address));
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture,
                    "Error communicating with: {0} with communication error message: {1}",
                    _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(ce)), ce);
            }
            catch (VideoOS.Common.CommandApi.CommandAPIException cae)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture,
                    "Error communicating with: {0} with command api error message: {1}",
                    _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(cae)), cae);
            }
            catch (System.Web.Services.Protocols.SoapException cae)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture,
                    "Error communicating with: {0} with command api error message: {1}",
                    _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(cae)), cae);
            }
            catch (Exception e)
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture,
                    "Error communicating with: {0} with message: {1}",
                    _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(e)));
            }
            finally
            {
                // Posted on every exit. The handler removes this session from its active list and
                // marks the server Free, which also lets the handler's Close finish waiting.
                _outQueue.Enqueue(_inQueue, _id, _configHost.Address, MessageType.ConnectionClosed, null, null);
                try
                {
                    _logger.LogInformation(string.Format(CultureInfo.InvariantCulture,
                        "Connection closed to corporate recording server: {0}",
                        _configHost.URIs.Default.Authority));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Searches the parent server's recorder list linearly while holding a lock on the parent's
        /// ConfigurationInfo object. Returns null when no recorder has this id, and requires a
        /// parent session to be present.
        /// </summary>
        private RecorderInfo FindConfig(Guid id)
        {
            lock (_statusSessionServer.ConfigurationInfo)
            {
                foreach (RecorderInfo recorderInfo in _statusSessionServer.ConfigurationInfo.Recorders)
                {
                    if (recorderInfo.RecorderId == id)
                    {
                        return recorderInfo;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Event activation is not supported on a recorder session; both overloads only log an
        /// error.
        /// </summary>
        public void ActivateEvent(Guid eventId, Guid deviceId)
        {
            _logger.LogError("ActivateEvent is not valid to execute on this class");
        }

        public void ActivateEvent(Guid eventId, List<Guid> deviceIds)
        {
            _logger.LogError("ActivateEvent is not valid to execute on this class");
        }

        /// <summary>
        /// Triggers the output for one second (TimeSpan of 0 h, 0 min, 1 s) through the default
        /// host's command service. While not connected, it only logs an error.
        /// </summary>
        public void OutputTrigger(Guid eventId)
        {
            if (_connected)
            {
                _serverSessionInfo.CommandService.OutputTrigger(eventId, new TimeSpan(0, 0, 1));
            }
            else
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture,
                    "Error triggering output, not connected to recorder: {0}", _configHost.Address));
            }
        }

        /// <summary>
        /// Like OutputTrigger, acts only while the polling loop is running.
        /// </summary>
        public void OutputActivate(Guid outputId)
        {
            if (_connected)
            {
                _serverSessionInfo.CommandService.OutputActivate(outputId);
            }
            else
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture,
                    "Error activating output, not connected to recorder: {0}", _configHost.Address));
            }
        }

        public void OutputDeactivate(Guid outputId)
        {
            if (_connected)
            {
                _serverSessionInfo.CommandService.OutputDeactivate(outputId);
            }
            else
            {
                _logger.LogError(string.Format(CultureInfo.InvariantCulture,
                    "Error deactivating output, not connected to recorder: {0}", _configHost.Address));
            }
        }

        public bool Connected
        {
            get { return _connected; }
        }

        public XQueue Queue
        {
            get { return _inQueue; }
        }

        /// <summary>
        /// Returns the default host's command service without checking whether this session is
        /// connected.
        /// </summary>
        public VideoOS.Common.CommandApi.CommandService GetCommandService()
        {
            return _serverSessionInfo.CommandService;
        }
        /// <summary>
        /// These two flags make InitialStatusReceived fire at most once: _intialStatusReceived
        /// records that it was raised, and _subscribedForInitialStatus records that the subscriber
        /// has run.
        /// </summary>
        private bool _intialStatusReceived;
        private bool _subscribedForInitialStatus;
        private bool disposedValue;

        /// <summary>
        /// Releases the recorder status client and clears the reference; repeated calls do nothing.
        /// It does not stop the thread, which ends only on DisconnectServer or an exception.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _recorderStatusServiceCentral?.Dispose();
                    _recorderStatusServiceCentral = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
