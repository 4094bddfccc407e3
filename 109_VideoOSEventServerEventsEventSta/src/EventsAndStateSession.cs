/*
 * Keeps one long-lived event and state session with a server over `_client`, and holds the
 * subscriptions that callers made through it. `Connect` starts `RunSessionAsync` as `SessionTask`.
 * That loop connects, then creates a session the first time or resumes the previous one on later
 * passes. It waits for the connection to end, then reconnects until the stopping token is
 * cancelled. When a resume fails, the loop re-adds every stored subscription. `_subscriptionLock`
 * serializes the connect and resubscribe step against caller subscription changes. The
 * `ConnectionState` setter filters transitions, reports accepted ones to the event receiver, and
 * arms an inactivity timer that can move a stuck reconnect to Closed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Platform;
using VideoOS.Platform.EventsAndState;
using VideoOS.Platform.OAuth;
using Guid = System.Guid;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Client
{

    /// <summary>
    /// This class sets up session management.
    /// <para></para>
    /// Contains a method to 
    /// * Connect
    /// * Resume
    /// * Reconnect
    /// * Handle subscriptions
    /// </summary>
    public class EventsAndStateSession : IEventsAndStateSession, IDisposable
    {
        /// <summary>
        /// Assigned by Connect; it completes when the session loop ends and faults if the loop
        /// rethrows an unexpected exception.
        /// </summary>
        public Task SessionTask { get; private set; }
        private readonly IGatewayProvider _gatewayProvider;
        private readonly IDrarivelTokenCache _tokenCache;
        private readonly IEventsAndStateClient _client;
        private IEventReceiver _eventReceiver;
        private readonly ILogger _logger;
        private readonly TimeSpan _reconnectDelay;
        private readonly ITimer _delayedTimer;
        private CancellationTokenSource _stoppingToken;
        private EventSniffer _eventSniffer;
        /// <summary>
        /// Held while connecting or resubscribing and during caller add/remove, so `_subscriptions`
        /// is never read and rewritten at the same time.
        /// </summary>
        private SemaphoreSlim _subscriptionLock = new SemaphoreSlim(1);
        /// <summary>
        /// Keyed by the id first returned to the caller; the value holds the id the server
        /// currently uses plus the rules, so that id can change after a failed resume while the
        /// caller's key stays valid.
        /// </summary>
        private System.Collections.Generic.Dictionary<Guid, (Guid Id, System.Collections.Generic.IEnumerable<SubscriptionRule> Rules)> _subscriptions =
            new System.Collections.Generic.Dictionary<Guid, (Guid Id, System.Collections.Generic.IEnumerable<SubscriptionRule> Rules)>();
        /// <summary>
        /// Only consulted after a failed resume; a fresh session or a successful resume never
        /// triggers the stateful resend.
        /// </summary>
        public bool SendStatefulEventsOnReconnect { get; set; } = true;

        /// <summary>
        /// Uses a one-second reconnect delay and a threading timer for the inactivity timeout.
        /// </summary>
        public EventsAndStateSession(IGatewayProvider gatewayProvider,
            IDrarivelTokenCache tokenCache,
            IEventReceiver eventReceiver,
            ILogger logger) : this(
                gatewayProvider,
                tokenCache,
                new EventsAndStateClient(),
                eventReceiver,
                logger,
                TimeSpan.FromSeconds(1),
                new ThreadingTimerService())
        {
        }

        internal EventsAndStateSession(IGatewayProvider gatewayProvider,
            IDrarivelTokenCache tokenCache,
            IEventsAndStateClient client,
            IEventReceiver eventReceiver,
            ILogger logger,
            TimeSpan reconnectDelay,
            ITimer timerService)
        {
            _gatewayProvider = gatewayProvider;
            _tokenCache = tokenCache;
            _client = client;
            _eventReceiver = eventReceiver;
            _logger = logger;
            _reconnectDelay = reconnectDelay;
            _delayedTimer = timerService;
            // The timer only ever fires DelayTimeout, which closes a session left in Reconnecting
            // too long.
            _delayedTimer.Elapsed += DelayTimeout;
            // Also creates the cancellation source that Connect reads, so it must run before
            // Connect is called.
            AddEventReceiver();
        }

        public void Connect()
        {
            // The loop observes the token taken here; cancelling `_stoppingToken` through Dispose
            // both ends the loop and triggers the disconnect registration.
            SessionTask = RunSessionAsync(_stoppingToken.Token);
        }

        private void AddEventReceiver()
        {
            _client.AddEventReceiver(_eventReceiver);
            // The sniffer is registered alongside the caller's receiver; its LastKnownGoodEventId
            // is later passed to ResumeSession.
            _eventSniffer = new EventSniffer();
            _client.AddEventReceiver(_eventSniffer);
            // A previous source, if any, is disposed before being replaced, so only one stopping
            // token is live.
            _stoppingToken?.Dispose();
            _stoppingToken = new CancellationTokenSource();
        }

        private void RemoveEventReceiver()      
        {
            // Cleanup runs only when the main receiver was actually registered, so a second call
            // does nothing.
            if (_client.RemoveEventReceiver(_eventReceiver))
            {
                _client.RemoveEventReceiver(_eventSniffer);
                _eventSniffer = null;
                // Closed is set before `_eventReceiver` is cleared, so the receiver still gets
                // this final notification and none afterwards.
                ConnectionState = ConnectionState.Closed;
                _eventReceiver = null;
                _stoppingToken.Cancel();
            }
        }

        // Public interface for subscription management
        public async Task<System.Collections.Generic.IEnumerable<State>> GetCurrentStateAsync(CancellationToken cancellationToken)
        {
            // Plain pass-through without the subscription lock.
            return await _client.GetCurrentStateAsync(cancellationToken).ConfigureAwait(false);
        }

        public async Task SendAllStatefulEventsAsync(CancellationToken cancellationToken)
        {
            await _client.SendAllStatefulEventsAsync(cancellationToken).ConfigureAwait(false);
        }

        public async Task<Guid> AddSubscriptionAsync(
            System.Collections.Generic.IEnumerable<SubscriptionRule> subscriptionRules,
            CancellationToken cancellationToken)
        {
            // If the wait is cancelled it throws before the try, so Release is not called for a
            // lock never taken.
            await _subscriptionLock.WaitAsync(cancellationToken);
            try
            {
                var subscriptionId = await _client.AddSubscriptionAsync(subscriptionRules, cancellationToken)
                    .ConfigureAwait(false);
                // The indexer overwrites an entry if the server returns an id already stored.
                _subscriptions[subscriptionId] = (subscriptionId, subscriptionRules);
                return subscriptionId;
            }
            finally
            {
                _subscriptionLock.Release();
            }
        }

        public async Task RemoveSubscriptionAsync(Guid subscriptionId, CancellationToken cancellationToken)
        {
            await _subscriptionLock.WaitAsync(cancellationToken);
            try
            {
                // An id that was never added, or was already removed, is ignored without error.
                if (_subscriptions.TryGetValue(subscriptionId, out (Guid id, System.Collections.Generic.IEnumerable<SubscriptionRule> rules) result))
                {
                    // Removes using the server's current id, which differs from the caller's key
                    // after a failed resume re-added the subscription.
                    await _client.RemoveSubscriptionAsync(result.id, cancellationToken).ConfigureAwait(false);
                    _subscriptions.Remove(subscriptionId);
                }
            }
            finally
            {
                _subscriptionLock.Release();
            }
        }

        // Private methods and fields.

        private async Task RunSessionAsync(CancellationToken cancellationToken)
        {
            // Disconnect when cancellationToken is cancelled.
            using var ctr = cancellationToken.Register(async () => { await _client.DisconnectAsync(); });

            // OperationCanceledException escaping the loop lands in the outer catch so the method
            // still reaches the final Closed.
            try
            {
                // Only takes effect from an initial or closed state; the setter ignores Connecting
                // while Connected or Reconnecting.
                ConnectionState = ConnectionState.Connecting;

                // Empty means no session yet, which selects CreateSession; any other value selects
                // ResumeSession.
                var sessionId = Guid.Empty;

                // Suppresses repeated error logs across reconnect attempts until a connect
                // succeeds and resets it.
                bool communicationErrorLogged = false;
                while (!cancellationToken.IsCancellationRequested)
                {
                    // This is the main loop which handles reconnections.
                    try
                    {
                        try
                        {
                            // Connect, create/resume and resubscribe all happen under the lock, so
                            // a caller's AddSubscriptionAsync cannot interleave with the remapping
                            // of `_subscriptions`.
                            await _subscriptionLock.WaitAsync(cancellationToken);
                            try
                            {
                                await _client.ConnectAsync(_gatewayProvider.Gateway,
                                        _tokenCache.Token,
                                        cancellationToken)
                                    .ConfigureAwait(false);

                                _logger?.LogInformation("EventsAndState: Connected to server.");
                                communicationErrorLogged = false;

                                // Check if this is a reconnect
                                if (sessionId == Guid.Empty)
                                {
                                    var newSessionDetails = await _client.CreateSession(cancellationToken)
                                        .ConfigureAwait(false);
                                    ConnectionState = ConnectionState.Connected;
                                    sessionId = newSessionDetails.sessionId;
                                    // This server-supplied value sets how long the state may stay
                                    // Reconnecting before the timer forces Closed.
                                    _inactiveTimeoutSeconds = newSessionDetails.inactiveTimeoutSeconds;
                                    _logger?.LogInformation("EventsAndState: Session created ({SessionId}).", sessionId);
                                }
                                else
                                {
                                    // Resume session
                                    var (success, newSessionId, timeoutSeconds) = _eventSniffer?.LastKnownGoodEventId is { } id ?
                                            await _client.ResumeSession(sessionId, id, cancellationToken).ConfigureAwait(false) :
                                            await _client.ResumeSession(sessionId, cancellationToken).ConfigureAwait(false);

                                    // The server may hand back a different session id even when
                                    // success is false. It is stored once the session is usable,
                                    // so the next reconnect resumes that session.
                                    _inactiveTimeoutSeconds = timeoutSeconds;

                                    // Only a successful resume adopts the new id here; the failure
                                    // branch adopts it after resubscribing.
                                    if (success)
                                    {
                                        sessionId = newSessionId;
                                        _logger?.LogInformation("EventsAndState: Successfully resumed session ({SessionId}).", sessionId);
                                        ConnectionState = ConnectionState.Connected;
                                    }
                                    else
                                    {
                                        _logger?.LogWarning("EventsAndState: Session could not be resumed. New session created ({SessionId}).", newSessionId);
                                        // Setting Closed then Connected makes the receiver see two
                                        // separate transitions, marking that the old session and
                                        // its subscriptions are gone.
                                        ConnectionState = ConnectionState.Closed;
                                        ConnectionState = ConnectionState.Connected;

                                        // Reconnect all subscriptions in case they don't match what we had in the previous session.
                                        var dict = new System.Collections.Generic.Dictionary<System.Guid, (Guid, System.Collections.Generic.IEnumerable<SubscriptionRule>)>();
                                        // Each stored subscription is re-added under its original
                                        // caller key, e.g. key A with old id X becomes key A with
                                        // new id Y.
                                        foreach (var kvp in _subscriptions)
                                        {
                                            var newSubscriptionId = await _client
                                                .AddSubscriptionAsync(kvp.Value.Rules, cancellationToken)
                                                .ConfigureAwait(false);
                                            dict[kvp.Key] = (newSubscriptionId, kvp.Value.Rules);
                                        }

                                        // Sent while the lock is still held, after the
                                        // subscriptions exist again.
                                        if (SendStatefulEventsOnReconnect)
                                            await _client.SendAllStatefulEventsAsync(cancellationToken).ConfigureAwait(false);

                                        // The map and session id are replaced only after every
                                        // re-add succeeds; if one throws, the old map and old
                                        // session id stay, and the next pass tries to resume that
                                        // old session again.
                                        _subscriptions = dict;
                                        sessionId = newSessionId;
                                    }
                                }
                            }
                            finally
                            {
                                // The null-conditional guards against Dispose having already
                                // cleared the lock.
                                _subscriptionLock?.Release();
                            }

                            // Awaited outside the lock, so callers can add or remove subscriptions
                            // while the connection is live; this completes when the connection
                            // closes.
                            await _client.ConnectionTask.ConfigureAwait(false);

                            // The connection was closed. Reconnect immediately until cancelled.
                            ConnectionState = ConnectionState.Reconnecting;

                        }
                        catch (TimeoutCommunicationDRARIVELException ex)
                        {
                            // Communication timeout. Reconnect immediately until cancelled
                            ConnectionState = ConnectionState.Reconnecting;
                            // Unlike the other communication errors, a timeout retries at once
                            // with no delay and is logged every time.
                            _logger?.LogError("EventsAndState: Timeout communicating with the server: {ExceptionMessage}. Reconnecting.", ex.Message);
                        }
                        catch (CommunicationContentDRARIVELException ex)
                        {
                            // Content errors add the server status in parentheses to the logged
                            // text.
                            communicationErrorLogged = await LogAndDelayReconnect("Error communicating with the server.",
                                $"({ex.Status}) ",
                                communicationErrorLogged,
                                ex,
                                cancellationToken);
                        }
                        catch (CommunicationDRARIVELException ex)
                        {
                            communicationErrorLogged = await LogAndDelayReconnect("Error communicating with the server:",
                                string.Empty,
                                communicationErrorLogged,
                                ex,
                                cancellationToken);
                        }
                        catch (VideoOS.IdentityServer.Common.Handlers.IdentityServerTokenException ex)
                        {
                            communicationErrorLogged = await LogAndDelayReconnect("Failed to get a token from the authorization server. The token is unreadable:",
                                string.Empty,
                                communicationErrorLogged,
                                ex,
                                cancellationToken);
                        }
                        catch (System.Net.Http.HttpRequestException ex)
                        {
                            communicationErrorLogged = await LogAndDelayReconnect("The request to the identity server failed, because a token could not be obtained from the authorization server:",
                                string.Empty,
                                communicationErrorLogged,
                                ex,
                                cancellationToken);
                        }
                        catch (VideoOS.IdentityServer.Common.Exceptions.UnauthorizedException ex)
                        {
                            communicationErrorLogged = await LogAndDelayReconnect("Failed to get a token from the authorization server. Not authorized to get a token from the authorization server:",
                                string.Empty,
                                communicationErrorLogged,
                                ex,
                                cancellationToken);
                        }
                        catch (VideoOS.IdentityServer.Common.Exceptions.IdpException ex)
                        {
                            communicationErrorLogged = await LogAndDelayReconnect($"Failed to get a token from the authorization server. The server returned an invalid HTTP status code. Server returned:",
                                $"({ex.StatusCode}) ",
                                communicationErrorLogged,
                                ex,
                                cancellationToken);
                        }
                        catch (OperationCanceledException) { }
                        catch (Exception ex)
                        {
                            // Anything not listed above ends the loop: the state becomes Error and
                            // the exception faults SessionTask.
                            _logger?.LogError("EventsAndState: Fatal error communicating with the server: {Exception}", ex);
                            ConnectionState = ConnectionState.Error;
                            throw;
                        }

                        // On cancellation the registered callback has already started the
                        // disconnect, so only a log entry is written here.
                        if (cancellationToken.IsCancellationRequested)
                        {
                            _logger?.LogInformation("EventsAndState: Disconnected from server.");
                        }
                        else
                        {
                            // Closes the old connection before the loop connects again.
                            await _client.DisconnectAsync().ConfigureAwait(false);
                        }
                    }
                    catch (OperationCanceledException) { }
                }
            }
            catch (OperationCanceledException) { }
            // Reached after cancellation or after a caught cancel; a rethrown fatal error skips it
            // and leaves the state at Error.
            ConnectionState = ConnectionState.Closed;
        }

        /// <summary>
        /// Returns the updated logged flag, which the caller stores back so only the first failure
        /// in a run is logged.
        /// </summary>
        private async Task<bool> LogAndDelayReconnect(string logText,
            string statusText,
            bool communicationErrorLogged,
            Exception ex,
            CancellationToken cancellationToken)
        {
            if (!communicationErrorLogged)
            {
                // The delay is formatted without decimals, so the default one second shows as "1".
                _logger?.LogError("EventsAndState: {LogText} Server returned: {StatusText}{ExceptionMessage}. Reconnecting every {ReconnectDelay} second(s).",
                    logText,
                    statusText,
                    ex.Message,
                    $"{_reconnectDelay.TotalSeconds:0}");
                communicationErrorLogged = true;
            }

            // Has an effect only when coming from Connected, because the setter drops Reconnecting
            // from any other state.
            ConnectionState = ConnectionState.Reconnecting;
            // Cancelling here throws OperationCanceledException out of the catch block; the
            // loop-level catch absorbs it and the loop condition then ends the session.
            await Task.Delay(_reconnectDelay, cancellationToken).ConfigureAwait(false);
            return communicationErrorLogged;
        }

        public void Dispose()
        {
            // Runs first so the receiver is told Closed and the token is cancelled before the lock
            // is disposed.
            RemoveEventReceiver();

            // Set to null afterwards so the loop's finally skips Release on a disposed lock.
            _subscriptionLock?.Dispose();
            _subscriptionLock = null;

            _stoppingToken?.Cancel();
            _stoppingToken?.Dispose();
            _stoppingToken = null;
            // Documents a finalizer-free type, but suppressing the finalize call keeps any derived
            // finalizer from running.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Default used until CreateSession or ResumeSession supplies the server's value.
        /// </summary>
        private int _inactiveTimeoutSeconds = 30;
        /// <summary>
        /// A value outside the enum, so the first real assignment always differs and is reported.
        /// </summary>
        private ConnectionState _connectionState = (ConnectionState)(-1);
        public ConnectionState ConnectionState
        {
            get => _connectionState;
            private set
            {
                // Repeated values are neither reported nor allowed to touch the timer.
                if (value == _connectionState)
                    return;

                // Any accepted move away from Reconnecting stops the inactivity timer before the
                // new state is applied.
                if (value != ConnectionState.Reconnecting)
                {
                    // Delayed inactive
                    _delayedTimer.StopTimer();
                }


                switch (value)
                {
                    case ConnectionState.Connecting:
                        // Connecting is only meaningful before the first connection; during a
                        // reconnect the state stays Reconnecting so the timer keeps running.
                        if (_connectionState == ConnectionState.Connected || _connectionState == ConnectionState.Reconnecting)
                            return;
                        break;

                    case ConnectionState.Reconnecting:
                        // Reconnecting is accepted only from Connected, so repeated failures while
                        // Connecting never start the timer.
                        if (_connectionState != ConnectionState.Connected)
                            return;
                        // Example: with a 30 second timeout, a session still Reconnecting 30
                        // seconds after dropping is moved to Closed by DelayTimeout.
                        _delayedTimer.StartTimer(TimeSpan.FromSeconds(_inactiveTimeoutSeconds), System.Threading.Timeout.InfiniteTimeSpan);
                        break;

                    case ConnectionState.Closed:
                    case ConnectionState.Error:
                        break;

                    default:
                        break;
                }
                _connectionState = value;
                // Reported only after the new value is stored, so a receiver reading
                // ConnectionState sees the reported value.
                ReportConnectionState(value);
            }
        }

        /// <summary>
        /// Called when the timeout has expired. This means the communications channel was inactive for too long.
        /// If the connection state still is Inactive we enter deleted state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DelayTimeout(object sender, EventArgs e)
        {
            // If a reconnect finished before the timer fired, the state is no longer Reconnecting
            // and nothing changes.
            if (ConnectionState == ConnectionState.Reconnecting)
            {
                ConnectionState = ConnectionState.Closed;
            }
        }

        private void ReportConnectionState(ConnectionState value)
        {
            // Not awaited; after RemoveEventReceiver has cleared the receiver, changes are no
            // longer reported.
            _eventReceiver?.OnConnectionStateChangedAsync(value);
        }
    }
}
