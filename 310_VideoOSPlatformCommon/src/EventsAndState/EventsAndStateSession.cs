/*
 * Keeps one events-and-state session with the server alive: the session loop connects, then
 * creates a new session or resumes the last one, waits for the connection to drop and starts again
 * until the stopping token is cancelled. Subscriptions are kept locally, keyed by the id handed to
 * callers, so they can be added again under new server ids when a resume fails. A semaphore lets
 * subscription calls and each connect/resume step take turns. Every state change goes through the
 * ConnectionState setter, which filters transitions, runs an inactivity timer while reconnecting
 * and reports changes to the event receiver.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Diagnostics.Logging;
using VideoOS.Platform.EventsAndState;
using VideoOS.Platform.OAuth;

namespace VideoOS.Platform.Common.EventsAndState
{
    /// <inheritdoc />
    public class EventsAndStateSession : IEventsAndStateSession
    {
        /// <summary>
        /// Read on every connection attempt, so each reconnect uses the current gateway.
        /// </summary>
        private readonly IGatewayProvider _gatewayProvider;
        /// <summary>
        /// Its token is read again on each connection attempt, not once at construction.
        /// </summary>
        private readonly IDrarivelTokenCache _tokenCache;
        private readonly IEventsAndStateClient _client;
        /// <summary>
        /// Set to null once removed, which also stops state reports from ReportConnectionState.
        /// </summary>
        private IEventReceiver _eventReceiver;
        private readonly ILog _logger;
        /// <summary>
        /// Pause between attempts after communication or token errors; timeouts retry without it.
        /// </summary>
        private readonly TimeSpan _reconnectDelay;
        /// <summary>
        /// One-shot timer armed on entering Reconnecting; when it fires, DelayTimeout closes the
        /// session if it is still reconnecting.
        /// </summary>
        private readonly ITimer _delayedTimer;
        /// <summary>
        /// Cancelling it ends the session loop and, through the registration in RunSessionAsync,
        /// disconnects the client.
        /// </summary>
        private CancellationTokenSource _stoppingToken;
        /// <summary>
        /// Registered with the client next to the real receiver and read for LastKnownGoodEventId
        /// when resuming a session.
        /// </summary>
        private EventSniffer _eventSniffer;

        /// <inheritdoc />
        public bool SendStatefulEventsOnReconnect { get; set; } = true;
        /// <inheritdoc />
        public Task SessionTask { get; private set; }

        /// <summary>
        /// Held during subscription changes and during each connect/resume step, so subscriptions
        /// are never added or removed while they are being recreated.
        /// </summary>
        private SemaphoreSlim _subscriptionLock = new SemaphoreSlim(1);
        /// <summary>
        /// Key is the id returned to callers and stays fixed; the value holds the id the server
        /// currently knows and the rules needed to subscribe again.
        /// </summary>
        private Dictionary<Guid, (Guid serverId, IEnumerable<SubscriptionRule> subscriptionRules)> _subscriptions = new Dictionary<Guid, (Guid serverId, IEnumerable<SubscriptionRule> subscriptionRules)>();

        /// <summary>
        /// Replaced by the value the server returns from CreateSession or ResumeSession; sets how
        /// long the timer waits in Reconnecting.
        /// </summary>
        private int _inactiveTimeoutSeconds = 30;
        /// <summary>
        /// Starts at the enum value -1 rather than the default, so the setter's equality check
        /// compares the first assigned state against this value.
        /// </summary>
        private ConnectionState _connectionState = (ConnectionState)(-1);

        /// <summary>
        /// Creates a new instance of the <see cref="EventsAndStateSession"/> class.
        /// </summary>
        /// <param name="gatewayProvider">Gateway used for reconnects.</param>
        /// <param name="tokenCache">Token cache used for event sessions</param>
        /// <param name="eventReceiver">The receiver of events and state, sent from the server.</param>
        /// <param name="logger"><see cref="ILog"/> to use for standard logging.</param>
        public EventsAndStateSession(IGatewayProvider gatewayProvider, IDrarivelTokenCache tokenCache,
            IEventReceiver eventReceiver, ILog logger)
            : this(gatewayProvider, tokenCache, new EventsAndStateClient(), eventReceiver, logger,
                TimeSpan.FromSeconds(1), new ThreadingTimerService())
        {
        }

        /// <summary>
        /// Lets the client, reconnect delay and timer be supplied; the public constructor passes a
        /// new client, a one-second delay and a threading timer.
        /// </summary>
        internal EventsAndStateSession(IGatewayProvider gatewayProvider, IDrarivelTokenCache tokenCache,
            IEventsAndStateClient client, IEventReceiver eventReceiver, ILog logger, TimeSpan reconnectDelay,
            ITimer timerService)
        {
            _gatewayProvider = gatewayProvider;
            _tokenCache = tokenCache;
            _client = client;
            _eventReceiver = eventReceiver;
            _logger = logger;
            _reconnectDelay = reconnectDelay;
            _delayedTimer = timerService;
            // Subscribed before any state change can arm the timer.
            _delayedTimer.Elapsed += DelayTimeout;
            // Must run here, because Connect reads the token source this call creates.
            AddEventReceiver();
        }

        /// <inheritdoc />
        public void Connect()
        {
            // Starts the loop without awaiting it; callers observe it through SessionTask, which
            // faults if the loop rethrows an unexpected exception.
            SessionTask = RunSessionAsync(_stoppingToken.Token);
        }

        /// <summary>
        /// Adds the sniffer alongside the receiver so it sees the same events, and replaces any
        /// earlier token source with a new one.
        /// </summary>
        private void AddEventReceiver()
        {
            _client.AddEventReceiver(_eventReceiver);
            _eventSniffer = new EventSniffer();
            _client.AddEventReceiver(_eventSniffer);
            _stoppingToken?.Dispose();
            _stoppingToken = new CancellationTokenSource();
        }

        /// <summary>
        /// Acts only if the main receiver was registered. Closed is reported before the receiver is
        /// cleared, so that last change still reaches it; cancelling then stops the loop.
        /// </summary>
        private void RemoveEventReceiver()
        {
            if (_client.RemoveEventReceiver(_eventReceiver))
            {
                _client.RemoveEventReceiver(_eventSniffer);
                _eventSniffer = null;
                ConnectionState = ConnectionState.Closed;
                _eventReceiver = null;
                _stoppingToken.Cancel();
            }
        }

        /// <inheritdoc />
        public async Task<IEnumerable<State>> GetCurrentStateAsync(CancellationToken cancellationToken)
        {
            // Passes straight through to the client; no lock or state check is involved.
            return await _client.GetCurrentStateAsync(cancellationToken).ConfigureAwait(false);
        }
        /// <inheritdoc />
        public async Task SendAllStatefulEventsAsync(CancellationToken cancellationToken)
        {
            await _client.SendAllStatefulEventsAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc />
        public async Task<Guid> AddSubscriptionAsync(IEnumerable<SubscriptionRule> subscriptionRules,
            CancellationToken cancellationToken)
        {
            // Waits for any connect or resubscription step to finish before subscribing.
            await _subscriptionLock.WaitAsync(cancellationToken);

            try
            {
                var id = await _client.AddSubscriptionAsync(subscriptionRules, cancellationToken)
                    .ConfigureAwait(false);

                // The first server id doubles as the stable local key; later resubscriptions
                // change only the stored server id.
                _subscriptions[id] = (id, subscriptionRules);
                return id;
            }
            finally
            {
                _subscriptionLock.Release();
            }
        }

        /// <inheritdoc />
        public async Task RemoveSubscriptionAsync(Guid subscriptionId, CancellationToken cancellationToken)
        {
            await _subscriptionLock.WaitAsync(cancellationToken);
            try
            {
                // An unknown id is ignored. The server is called with the current server id, which
                // may differ from the caller's id after a failed resume.
                if (_subscriptions.TryGetValue(subscriptionId, out var subscription))
                {
                    await _client.RemoveSubscriptionAsync(subscription.serverId, cancellationToken)
                        .ConfigureAwait(false);
                    _subscriptions.Remove(subscriptionId);
                }
            }
            finally
            {
                _subscriptionLock.Release();
            }
        }

        /// <summary>
        /// Holds the subscription lock for the whole connect step, then waits without it while the
        /// connection stays up. Timeouts retry at once, other communication or token errors wait
        /// _reconnectDelay, cancellation leaves the loop, and any other exception sets Error and is
        /// rethrown.
        /// </summary>
        private async Task RunSessionAsync(CancellationToken cancellationToken)
        {
            //WaitHandle cannot be used in a async so wait in background instead.
            using (cancellationToken.Register(async () =>
            {
                await _client.DisconnectAsync();
            }))
            {
                try
                {
                    // Set once, before the first attempt; the setter ignores Connecting after a
                    // connection has existed.
                    ConnectionState = ConnectionState.Connecting;
                    var sessionId = Guid.Empty;
                    // Lets a run of identical failures be logged once; a successful connect resets
                    // it.
                    var communicationErrorLogged = false;
                    while (!cancellationToken.IsCancellationRequested)
                    {
                        try
                        {
                            await _subscriptionLock.WaitAsync(cancellationToken);
                            try
                            {
                                await _client.ConnectAsync(_gatewayProvider.Gateway, _tokenCache.Token, cancellationToken)
                                    .ConfigureAwait(false);
                                _logger.LogInfo("EventsAndState: Connected to server.");
                                communicationErrorLogged = false;

                                // An empty id means no session has existed yet in this run; once
                                // set, later connections try to resume it.
                                if (sessionId == Guid.Empty) //Create new session
                                {
                                    var result = await _client.CreateSession(cancellationToken).ConfigureAwait(false);
                                    ConnectionState = ConnectionState.Connected;
                                    sessionId = result.sessionId;
                                    _inactiveTimeoutSeconds = result.inactiveTimeoutSeconds;
                                    _logger.LogInfo($"EventsAndState: Session created ({sessionId}).");
                                }
                                else //Try to resume session
                                {
                                    (bool resumed, Guid sessionId, int inactiveTimeoutSeconds) result = (false, Guid.Empty, 30);
                                    // Resuming from the last event id lets the server continue
                                    // from that point; without one, the plain resume overload is
                                    // used.
                                    if (_eventSniffer?.LastKnownGoodEventId != null) //Use last Event when resuming if we know one.
                                    {
                                        result = await _client.ResumeSession(sessionId,
                                                _eventSniffer.LastKnownGoodEventId.Value, cancellationToken)
                                            .ConfigureAwait(false);
                                        _inactiveTimeoutSeconds = result.inactiveTimeoutSeconds;
                                    }
                                    else //Just continue the session.
                                    {
                                        result = await _client.ResumeSession(sessionId, cancellationToken)
                                            .ConfigureAwait(false);
                                        _inactiveTimeoutSeconds = result.inactiveTimeoutSeconds;
                                    }

                                    if (result.resumed)
                                    {
                                        _logger.LogInfo($"EventsAndState: Successfully resumed session ({sessionId}).");
                                        ConnectionState = ConnectionState.Connected;
                                    }
                                    else
                                    {
                                        _logger.LogWarning(
                                            $"EventsAndState: Session could not be resumed. New session created ({sessionId}).");
                                        // Reporting Closed and then Connected tells the receiver
                                        // that the old session ended before the new one is usable.
                                        ConnectionState = ConnectionState.Closed;
                                        //Recreate subscriptions.
                                        ConnectionState = ConnectionState.Connected;
                                        // Built as a new dictionary and assigned only after every
                                        // re-add succeeds, so an exception partway leaves the
                                        // previous entries in place. For example, a caller id A
                                        // stored as A→(A, rules) becomes A→(B, rules) if the
                                        // server now returns B, and RemoveSubscriptionAsync(A)
                                        // then sends B.
                                        var oldSubscriptions = new Dictionary<Guid, (Guid serverId, IEnumerable<SubscriptionRule> subscriptionRules)>();
                                        foreach (var subscription in _subscriptions)
                                        {
                                            var newSubscriptionId = await _client.AddSubscriptionAsync(
                                                subscription.Value.subscriptionRules, cancellationToken).ConfigureAwait(false);
                                            oldSubscriptions[subscription.Key] = (newSubscriptionId, subscription.Value.subscriptionRules) ;
                                        }

                                        // Lets the receiver get the current stateful events, since
                                        // events may have been missed while no session existed.
                                        if (SendStatefulEventsOnReconnect)
                                        {
                                            await _client.SendAllStatefulEventsAsync(cancellationToken).ConfigureAwait(false);
                                        }

                                        _subscriptions = oldSubscriptions;
                                        sessionId = result.sessionId;
                                    }
                                }
                            }   
                            finally
                            {
                                // The null check matches Dispose setting the lock to null.
                                _subscriptionLock?.Release();
                            }

                            // Per the comment below, this task completing means the connection was
                            // lost; the lock is already released so subscriptions can change
                            // meanwhile.
                            await _client.ConnectionTask.ConfigureAwait(false);
                            //Connection lost
                            ConnectionState = ConnectionState.Reconnecting;
                        }
                        catch (TimeoutCommunicationDRARIVELException ex)
                        {
                            // Only takes effect if the state was Connected; during the first
                            // connection the state stays Connecting.
                            ConnectionState = ConnectionState.Reconnecting;
                            _logger.LogError(
                                $"EventsAndState: Timeout communicating with the server: {ex.Message}. Reconnecting.");
                        }
                        catch (CommunicationContentDRARIVELException ex)
                        {
                            //Server returned an error.
                            communicationErrorLogged = await LogAndDelayReconnect("Error communicating with the server.", $"({ex.Status}) ", communicationErrorLogged, ex, cancellationToken);
                        }
                        catch (CommunicationDRARIVELException ex)
                        {
                            //Server returned an error.
                            communicationErrorLogged = await LogAndDelayReconnect("Error communicating with the server:", string.Empty, communicationErrorLogged, ex, cancellationToken);
                        }
                        catch (VideoOS.IdentityServer.Common.Handlers.IdentityServerTokenException ex)
                        {
                            //Error reading token
                            communicationErrorLogged = await LogAndDelayReconnect("Failed to get a token from the authorization server. The token is unreadable:", string.Empty, communicationErrorLogged, ex, cancellationToken);
                        }
                        catch (HttpRequestException ex)
                        {
                            //Error connecting to identity server
                            communicationErrorLogged = await LogAndDelayReconnect("The request to the identity server failed, because a token could not be obtained from the authorization server:", string.Empty, communicationErrorLogged, ex, cancellationToken);
                        }
                        catch (VideoOS.IdentityServer.Common.Exceptions.UnauthorizedException ex)
                        {
                            // Token errors go through the same once-per-outage logging and delay
                            // as server errors.
                            communicationErrorLogged = await LogAndDelayReconnect("Failed to get a token from the authorization server. Not authorized to get a token from the authorization server:", string.Empty, communicationErrorLogged, ex, cancellationToken);
                        }
                        catch (VideoOS.IdentityServer.Common.Exceptions.IdpException ex)
                        {
                            communicationErrorLogged = await LogAndDelayReconnect("Failed to get a token from the authorization server. The server returned an invalid HTTP status code. Server returned:", $"({ex.StatusCode}) ", communicationErrorLogged, ex, cancellationToken);
                        }
                        catch (OperationCanceledException)
                        {
                            // Do nothing
                        }
                        catch (Exception ex)
                        {
                            // The full exception is logged before rethrowing; the Closed
                            // assignment after the loop is then skipped.
                            _logger.LogError($"EventsAndState: Fatal error communicating with the server: {ex}");
                            ConnectionState = ConnectionState.Error;
                            throw;
                        }

                        // A cancelled run skips the disconnect below; the loop condition then
                        // exits.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            _logger.LogInfo("EventsAndState: Disconnected from server.");
                            continue;
                        }

                        // Closes the client side before the next attempt connects again.
                        await _client.DisconnectAsync().ConfigureAwait(false);
                    }
                }
                catch (OperationCanceledException)
                {
                    // Do nothing
                }

                // Reached on a normal exit or on cancellation, including a delay cancelled inside
                // a catch block, which the outer catch handles.
                ConnectionState = ConnectionState.Closed;
            }
        }

        /// <summary>
        /// Returns the updated flag, which the caller must store. With a one-second delay the
        /// message reads "Reconnecting every 1 second(s)". A cancelled delay throws
        /// OperationCanceledException out of the calling catch block.
        /// </summary>
        private async Task<bool> LogAndDelayReconnect(string logText, string statusText, bool communicationErrorLogged, Exception ex, CancellationToken cancellationToken)
        {
            if (!communicationErrorLogged)
            {
                _logger.LogError($"EventsAndState: {logText} Server returned: {statusText}{ex.Message}. Reconnecting every {_reconnectDelay.TotalSeconds:0} second(s).");
                communicationErrorLogged = true;
            }

            // Has no effect before the first successful connection, since the setter accepts
            // Reconnecting only from Connected.
            ConnectionState = ConnectionState.Reconnecting;
            await Task.Delay(_reconnectDelay, cancellationToken).ConfigureAwait(false);

            return communicationErrorLogged;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Runs first so Closed is reported while the receiver is still set.
            RemoveEventReceiver();
            _subscriptionLock?.Dispose();
            _subscriptionLock = null;
            // Cancels again even if RemoveEventReceiver found no receiver and did nothing.
            _stoppingToken?.Cancel();
            _stoppingToken?.Dispose();
            _stoppingToken = null;

            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public ConnectionState ConnectionState
        {
            get => _connectionState;
            private set
            {
                // Repeated values are ignored, so the timer is not restarted when Reconnecting is
                // set again after a timeout.
                if (value == _connectionState)
                    return;

                // Any other accepted or rejected state stops the timer; a Reconnecting value that
                // is rejected below leaves the timer as it was.
                if (value != ConnectionState.Reconnecting) //Closing the Delay-timer when state leaves Reconnecting
                    _delayedTimer.StopTimer();

                switch (value)
                {
                    case ConnectionState.Connecting when _connectionState == ConnectionState.Connected ||
                                                         _connectionState == ConnectionState.Reconnecting:
                        //Do not go back to connecting once the session has been established.
                        return;
                    // For example, a failure during the first connect leaves the state at
                    // Connecting instead of Reconnecting.
                    case ConnectionState.Reconnecting when _connectionState != ConnectionState.Connected:
                        //Only reconnect from an established connection.
                        return;
                    case ConnectionState.Reconnecting: //Delay the reconnecting
                        // With the default 30 seconds, a session still reconnecting after 30
                        // seconds is reported Closed; the loop keeps trying.
                        _delayedTimer.StartTimer(TimeSpan.FromSeconds(_inactiveTimeoutSeconds),
                            Timeout.InfiniteTimeSpan);
                        break;
                }
                _connectionState = value;
                ReportConnectionState(value);
            }
        }
        /// <summary>
        /// Checks the state again because a reconnect may have succeeded just before the timer
        /// fired.
        /// </summary>
        private void DelayTimeout(object sender, EventArgs e)
        {
            if (ConnectionState == ConnectionState.Reconnecting)
                ConnectionState = ConnectionState.Closed;
        }

        private void ReportConnectionState(ConnectionState value)
        {
            // The returned task is not awaited, so the setter does not wait for the receiver's
            // handler.
            _eventReceiver?.OnConnectionStateChangedAsync(value);
        }
    }
}
