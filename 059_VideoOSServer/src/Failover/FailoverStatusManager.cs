/*
 * Tracks the status of the failover servers found in configuration and turns status changes into
 * rule-engine events. Once a minute, a background loop queries the failover servers and hands them
 * to a synchronized list keyed by server id. That list is given one callback that builds and
 * starts a FailoverServerMonitor and another that stops and disposes one. Each monitor long-polls
 * its server over REST, keeps the latest status DTO and raises CurrentStatusChanged when the
 * status changes. The manager re-raises that as FailoverStatusChanged and derives failover
 * start/stop and communication-error trigger events from the previous and current DTOs. _syncRoot
 * keeps list updates apart from the snapshots taken for status responses.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.ServiceController;
using VideoOS.Management.Common;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.Logging;
using VideoOS.Utilities.Collections;
using VideoOS.Utilities.Database;
using VideoOS.Vms.Types;

namespace VideoOS.Server.Failover
{
    internal class FailoverStatusManager
    {
        /// <summary>
        /// Pause between the configuration queries made by CheckFailoverServers.
        /// </summary>
        private static readonly TimeSpan _checkInterval = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Enumerated and updated under _syncRoot within this class.
        /// </summary>
        private readonly SynchronizedList<FailoverServer, FailoverServerMonitor, Guid> _failoverMonitorList;
        private readonly ILogger _logger;
        private readonly IServerEnvironment _serverEnvironment;

        /// <summary>
        /// Raised with this manager as sender for each status change a monitor reports, before the
        /// rule-engine events for that change are added; it can fire on a monitor's polling thread.
        /// </summary>
        public event EventHandler<FailoverStatusChangedEventArgs> FailoverStatusChanged;

        private Rules.Interfaces.IRuleEngine RuleEngine => this._serverEnvironment.RuleEngine;

        /// <summary>
        /// Uses a "RecorderStatus" logger and starts the configuration loop; the loop gets
        /// CancellationToken.None, so nothing stops it once started.
        /// </summary>
        public FailoverStatusManager(IServerEnvironment serverEnvironment)
            : this(serverEnvironment, Server.DebugLoggerFactory.CreateLogger("RecorderStatus")) 
        {
            Task.Run(() => this.CheckFailoverServers(_checkInterval, CancellationToken.None));
        }

        /// <summary>
        /// Unlike the public constructor, this one starts no configuration loop, so nothing fills
        /// the monitor list until a caller does.
        /// </summary>
        internal FailoverStatusManager(IServerEnvironment serverEnvironment, ILogger logger)
        {
            this._serverEnvironment = serverEnvironment ?? throw new ArgumentNullException(nameof(serverEnvironment));

            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));

            // Both key selectors yield the failover server Id, so a monitor and the server it
            // watches share one key; the next lambda builds a monitor for a server and the last
            // one tears a monitor down.
            this._failoverMonitorList = new SynchronizedList<FailoverServer, FailoverServerMonitor, Guid>(
                monitor => monitor.FailoverServer.Id, failoverServer => failoverServer.Id, failoverServer =>
                {
                    this._logger.LogInformation(
                        "Adding monitor for failover server. Id: {ServerId}; Name: {ServerName}",
                        failoverServer.Id,
                        failoverServer.Name);

                    // Declared outside the try so the catch can dispose a monitor whose
                    // subscription or Start threw; if the constructor itself throws, it stays
                    // null.
                    FailoverServerMonitor monitor = null;

                    try
                    {
                        monitor = new FailoverServerMonitor(failoverServer, this._logger, serverEnvironment.ServerConfig.WebApiConfig.SecuredServer);

                        // Subscribed before Start so the first status change from the polling loop
                        // already has a listener.
                        monitor.CurrentStatusChanged += this.Monitor_CurrentStatusChanged;

                        monitor.Start();

                        return monitor;
                    }
                    catch
                    {
                        monitor?.Dispose();

                        throw;
                    }
                },
                monitor =>
                {
                    this._logger.LogInformation(
                        "Removing monitor for failover server. Id: {ServerId}",
                        monitor.FailoverServer.Id);

                    // Unsubscribed first, so nothing the loop reports while Dispose waits for it
                    // reaches the manager.
                    monitor.CurrentStatusChanged -= this.Monitor_CurrentStatusChanged;
                    
                    monitor.Dispose();
                });
        }

        /// <summary>
        /// Guards _failoverMonitorList between the configuration loop and callers building status
        /// responses.
        /// </summary>
        private readonly object _syncRoot = new();

        /// <summary>
        /// Returns a new list built under the lock; monitors that have not yet received any status
        /// (CurrentStatus null) are left out, so the result can be shorter than the monitor count,
        /// or empty.
        /// </summary>
        public ICollection<FailoverStatusResponse> CreateFailoverStatusResponseList()
        {
            var failoverStatusList = new List<FailoverStatusResponse>();

            lock (this._syncRoot)
            {
                foreach (var monitor in this._failoverMonitorList)
                {
                    if (monitor.CurrentStatus != null)
                    {
                        failoverStatusList.Add(
                          new FailoverStatusResponse(monitor.FailoverServer.Id, monitor.CurrentStatus));
                    }
                }
            }

            return failoverStatusList;
        }

        private void OnFailoverStatusChanged(object sender, FailoverStatusChangedEventArgs e)
        {
            this.FailoverStatusChanged?.Invoke(this, e);
        }

        /// <summary>
        /// External subscribers hear of the change first, then failover start/stop is decided by
        /// comparing failing recorder ids, then communication-error transitions are checked.
        /// </summary>
        private void Monitor_CurrentStatusChanged(object sender, FailoverStatusChangedEventArgs e)
        {
            this.OnFailoverStatusChanged(sender, e);

            this.TriggerFailoverEvents(FailingRecorderId(e.CurrentStatus), FailingRecorderId(e.PreviousStatus));

            this.TriggerFailoverCommunicationErrorEvents(e.PreviousStatus, e.CurrentStatus);
        }

        /// <summary>
        /// Returns the state's FailingRecorderId only while its watching state is
        /// NormalObservationCalled or NormalMonitoringCalled; for a null DTO or any other state it
        /// returns Guid.Empty, which TriggerFailoverEvents treats as no failover.
        /// </summary>
        private static Guid FailingRecorderId(FailoverStatusDto statusDto)
        {
            if (statusDto != null)
            {
                var state = RecorderFailoverServiceState.FromDto(statusDto);

                if (state.WatchingState is WatchingState.NormalObservationCalled or WatchingState.NormalMonitoringCalled)
                {
                    return state.FailingRecorderId;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Example: previous A and current B raise FailoverStopped for A, then FailoverStarted for
        /// B; previous A and current Empty raise only FailoverStopped for A; equal ids, including
        /// both Empty, raise nothing.
        /// </summary>
        private void TriggerFailoverEvents(Guid failedRecorderIdCurrent, Guid failedRecorderIdPrevious)
        {
            if (failedRecorderIdCurrent == failedRecorderIdPrevious)
            {
                return;
            }

            if (failedRecorderIdPrevious != Guid.Empty)
            {
                this.RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(failedRecorderIdPrevious, Common.Integration.Definition.BuiltInEventTypes.EventIDs.FailoverStopped));
            }

            if (failedRecorderIdCurrent != Guid.Empty)
            {
                this.RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(failedRecorderIdCurrent, Common.Integration.Definition.BuiltInEventTypes.EventIDs.FailoverStarted));
            }
        }


        /// <summary>
        /// Raises each error event only on the transition into that error for a recorder: the flag
        /// is set now, and the recorder's previous item lacked it, or there was no previous item or
        /// previous status. For example, an item flagged Ssl and Unauthorized whose previous item
        /// had only Ssl yields just FailoverAuthorizationError. Recorders present only in the
        /// previous status are ignored.
        /// </summary>
        private void TriggerFailoverCommunicationErrorEvents(FailoverStatusDto previousStatus, FailoverStatusDto currentStatus)
        {
            if (currentStatus == null)
            {
                return;
            }
            
            currentStatus.RecorderWatchItems.ToList().ForEach(currentRecorderWatchItem =>
            {
                // FirstOrDefault takes the first match if ids repeat, and gives null if the
                // previous status is null or lacks this recorder.
                var previousRecorderWatchItem = previousStatus?.RecorderWatchItems.FirstOrDefault(
                    prw => prw.RecorderId == currentRecorderWatchItem.RecorderId);

                if (currentRecorderWatchItem.Errors.HasFlag(CommunicationErrors.Ssl) && (previousRecorderWatchItem == null || !previousRecorderWatchItem.Errors.HasFlag(CommunicationErrors.Ssl)))
                {
                    this.RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(currentRecorderWatchItem.RecorderId, Common.Integration.Definition.BuiltInEventTypes.EventIDs.FailoverEncryptedCommunicationError));
                }

                if (currentRecorderWatchItem.Errors.HasFlag(CommunicationErrors.Unauthorized) &&
                    (previousRecorderWatchItem == null || !previousRecorderWatchItem.Errors.HasFlag(CommunicationErrors.Unauthorized)))
                {
                    this.RuleEngine.AddTriggerEvent(new Rules.Interfaces.TriggerEvent(currentRecorderWatchItem.RecorderId, Common.Integration.Definition.BuiltInEventTypes.EventIDs.FailoverAuthorizationError));
                }
            });
        }

        /// <summary>
        /// Each pass queries the servers and applies them to the monitor list under _syncRoot, then
        /// waits the interval whatever the outcome, so a failed pass only delays the next attempt.
        /// </summary>
        private async Task CheckFailoverServers(TimeSpan interval, CancellationToken cancellation)
        {
            while (!cancellation.IsCancellationRequested)
            {
                try
                {
                    var failoverServers = FailoverServer.QueryFailoverServers();

                    lock (this._syncRoot)
                    {
                        this._failoverMonitorList.Update(failoverServers);
                    }
                }
                catch (DatabaseException)
                {
                    // ignore any configuration database failures
                }
                catch (VmoServerException)
                {
                    // ignore any configuration sync failures
                }
                catch (Exception e)
                {
                    // Unexpected failures are logged, but as with the silent cases above, the loop
                    // goes on.
                    this._logger.LogError("CheckFailoverServers failed. Exception: {Exception}", e);
                }

                await Task.Factory.Delay(interval, cancellation);
            }
        }


        /// <summary>
        /// Owns one long-polling loop against a single failover server: Start makes a new session
        /// id and launches CheckStatusAsync, which stores each reply in CurrentStatus and raises
        /// CurrentStatusChanged on change.
        /// </summary>
        internal sealed class FailoverServerMonitor : IDisposable
        {
            /// <summary>
            /// Shared instance reported for any failure other than a trust failure; since the same
            /// object is set on each repeated failure, SetCurrentStatus sees no change and raises
            /// no further event until a different status arrives.
            /// </summary>
            private static readonly FailoverStatusDto _disconnectedStatus = new RecorderFailoverServiceState()
            {
                ConnectStatus = ConnectStatus.Disconnected,
                ServiceStatus = ServiceState.Unknown,
                WatchingState = WatchingState.ConfigurationChangeCalled
            }.ToDto();

            /// <summary>
            /// Reported on a TrustFailureException and shared by all monitors, like
            /// _disconnectedStatus.
            /// </summary>
            private static readonly FailoverStatusDto _SSLCommunicationErrorStatus = new RecorderFailoverServiceState()
            {
                ConnectStatus = ConnectStatus.SslCommunicationError,
                ServiceStatus = ServiceState.Unknown,
                WatchingState = WatchingState.ConfigurationChangeCalled
            }.ToDto();

            private FailoverStatusRestClient _statusClient;
            /// <summary>
            /// Generated in Start and sent with every request for status updates.
            /// </summary>
            private Guid _sessionId;

            public FailoverStatusDto CurrentStatus { get; private set; }

            public FailoverServer FailoverServer { get; }

            public event EventHandler<FailoverStatusChangedEventArgs> CurrentStatusChanged;

            /// <summary>
            /// Lower bound and default, in seconds, for the poll timeout and the retry delay.
            /// </summary>
            private const int _failoverCheckStatusTimeoutToSeconds = 15;

            /// <summary>
            /// Static, so it is shared by all monitors and rewritten by each monitor's constructor
            /// from the same setting.
            /// </summary>
            private static TimeSpan _failoverCheckStatusTimeout;

            private readonly CancellationTokenSource _tokenSource = new CancellationTokenSource();

            private Task _loopTask;
            private readonly ILogger _logger;
            private readonly bool _secure;

            public FailoverServerMonitor(FailoverServer failoverServer, ILogger logger, bool secure)
            {
                this.FailoverServer = failoverServer ?? throw new ArgumentNullException(nameof(failoverServer));

                this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
                this._secure = secure;

                var timeout = ConfigurationManager.AppSettings["VideoOS.Server.Failover.FailoverCheckStatusTimeout"];

                // Example: a setting of "30" gives 30 s, while "10", a non-number or a missing key
                // gives the 15 s minimum.
                if (!string.IsNullOrEmpty(timeout) && int.TryParse(timeout, out var seconds) && seconds >= FailoverServerMonitor._failoverCheckStatusTimeoutToSeconds)
                {
                    FailoverServerMonitor._failoverCheckStatusTimeout = TimeSpan.FromSeconds(seconds);
                }
                else
                {
                    FailoverServerMonitor._failoverCheckStatusTimeout = TimeSpan.FromSeconds(FailoverServerMonitor._failoverCheckStatusTimeoutToSeconds);
                }

                this._logger.LogInformation("FailoverServerMonitor: FailoverCheckStatusTimeout set to {FailoverCheckStatusTimeout} seconds.", FailoverServerMonitor._failoverCheckStatusTimeout);
            }

            public void Start()
            {
                this._sessionId = Guid.NewGuid();

                this._loopTask = this.CheckStatusAsync(this._tokenSource.Token);
            }

            /// <summary>
            /// Successful polls follow each other with no delay between them. After a failure, the
            /// status is replaced, and the client is disposed and nulled so the next pass builds a
            /// new one. The loop then waits one timeout before retrying.
            /// </summary>
            private async Task CheckStatusAsync(CancellationToken cancellation)
            {
                while (!cancellation.IsCancellationRequested)
                {
                    if (this._statusClient == null)
                    {
                        // The port is fixed at 8990; only scheme and host vary.
                        this._statusClient = CreateStatusClient(this._secure, this.FailoverServer.HostName, 8990);
                    }

                    var ranSuccessfully = false;

                    try
                    {
                        await this.CheckStatusUpdatesCoreAsync(_failoverCheckStatusTimeout);

                        ranSuccessfully = true;
                    }
                    catch (Common.Integration.WebApi.TrustFailureException e)
                    {
                        this.SetCurrentStatus(_SSLCommunicationErrorStatus);

                        this._logger.LogWarning("GetFailoverStatusAsync failed. Exception: {Exception}", e);
                    }
                    catch (Common.Integration.WebApi.WebApiException e)
                    {
                        this.SetCurrentStatus(_disconnectedStatus);

                        this._logger.LogWarning("GetFailoverStatusAsync failed. Exception: {Exception}", e);
                    }
                    catch (Common.Integration.WebApi.AccessTokenException e)
                    {
                        this.SetCurrentStatus(_disconnectedStatus);

                        this._logger.LogWarning("GetFailoverStatusAsync failed. Exception: {Exception}", e);
                    }
                    catch (Exception e)
                    {
                        this.SetCurrentStatus(_disconnectedStatus);

                        this._logger.LogWarning("GetFailoverStatusAsync failed. Exception: {Exception}", e);
                    }

                    if (!ranSuccessfully)
                    {
                        if (this._statusClient != null)
                        {
                            this._statusClient.Dispose();
                            this._statusClient = null;
                        }
                        // Waiting one timeout after a failure keeps an unreachable server from
                        // being retried in a tight loop.
                        await Task.Factory.Delay(_failoverCheckStatusTimeout, cancellation);
                    }
                }
            }

            private static FailoverStatusRestClient CreateStatusClient(bool secure, string hostName, int port)
            {
                FailoverStatusRestClient statusClient = null;

                try
                {
                    // Scheme comes from the secure flag, e.g. secure gives an https URI for the
                    // host on the given port.
                    var builder = new UriBuilder(secure ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, hostName, port);

                    statusClient = new FailoverStatusRestClient(builder.Uri);

                    return statusClient;
                }
                catch
                {
                    statusClient?.Dispose();

                    statusClient = null;

                    throw;
                }
            }

            private async Task CheckStatusUpdatesCoreAsync(TimeSpan timeout)
            {
                // ConfigureAwait(false) lets SetCurrentStatus, and so every CurrentStatusChanged
                // handler, run on a thread-pool thread.
                var statusDto = await this._statusClient.GetFailoverStatusUpdates(this._sessionId, timeout).ConfigureAwait(false);

                try
                {
                    // A null reply leaves the current status as it was and still counts as a
                    // successful poll.
                    if (statusDto != null)
                    {
                        this.SetCurrentStatus(statusDto);
                    }
                }
                catch (AggregateException e)
                {
                    // Logged here and rethrown, so the loop's catch-all also sees it and reports
                    // disconnected.
                    this._logger.LogWarning("FailoverServerMonitor failed. Exception: {Exception}", e);

                    throw;
                }
            }

            private void SetCurrentStatus(FailoverStatusDto value)
            {
                // The stored value is updated before the event is raised, so handlers reading
                // CurrentStatus already see the new one.
                if (this.CurrentStatus != value)
                {
                    var oldValue = this.CurrentStatus;

                    this.CurrentStatus = value;

                    this.OnCurrentStateChanged(value, oldValue);
                }
            }

            private void OnCurrentStateChanged(FailoverStatusDto currentStatus, FailoverStatusDto previousStatus)
            {
                this.CurrentStatusChanged?.Invoke(
                    this,
                    new FailoverStatusChangedEventArgs(this.FailoverServer, currentStatus, previousStatus));
            }

            public void Dispose()
            {
                this._tokenSource.Cancel();
                // Blocks until the loop ends. The loop ends by throwing from the cancelled delay,
                // so Wait rethrows as an AggregateException, which is caught here. Dispose must not
                // be called before Start, since the task is then null.
                try
                {
                    this._loopTask.Wait();
                }
                catch (AggregateException e) when (e.InnerExceptions.All(inner => inner is OperationCanceledException))
                {
                }
                this._tokenSource.Dispose();

                // The client is disposed only after the loop has ended, so no poll is still using
                // it.
                this._statusClient?.Dispose();
            }

            
        }

        /// <summary>
        /// Exposes the private status handler and the monitor list for tests; the list is returned
        /// without taking _syncRoot.
        /// </summary>
        internal static class TestAccessor
        {

            public static void Trigger_Monitor_CurrentStatusChanged(FailoverStatusManager manager, object sender, FailoverStatusChangedEventArgs e)
            {
                manager.Monitor_CurrentStatusChanged(sender, e);
            }

            public static SynchronizedList<FailoverServer, FailoverServerMonitor, Guid> GetFailoverMonitorList(FailoverStatusManager manager)
            {
                return manager._failoverMonitorList;
            }
        }
    }
}
