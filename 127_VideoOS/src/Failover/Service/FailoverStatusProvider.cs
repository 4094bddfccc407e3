/*
 * Serves the shared failover state to callers as a status DTO, either at once or by long polling.
 * A caller names a session by GUID. The first poll for an unknown session creates a per-session
 * monitor and returns the current status immediately, and later polls wait on that session's queue
 * for the next changed status. Each session listens to property changes of the shared state and
 * queues a status only when it differs from the last one it queued. A one-shot timer removes and
 * disposes the session when no poll renews it in time.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Management.Common;
using VideoOS.Utilities.Collections;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// Provider for Failover status
    /// </summary>
    internal static class FailoverStatusProvider
    {
        private static readonly ConcurrentDictionary<Guid, StatusMonitorSession> _statusSessions =
            new ConcurrentDictionary<Guid, StatusMonitorSession>();

        /// <summary>
        /// Margin for network delay. It is subtracted from the caller's timeout so the reply is
        /// sent before the caller gives up, and added to the session expiry so a session outlives a
        /// pending wait. A new session with no second poll expires after this span.
        /// </summary>
        private static TimeSpan _maxNetworkDelaySpan = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Get failover status
        /// </summary>
        /// <returns></returns>
        public static FailoverStatusDto GetFailoverStatus()
        {
            lock (FailoverServiceState.Instance.SyncRoot)
            {
                return FailoverServiceState.Instance.State.ToDto();
            }
        }

        /// <summary>
        /// Long pulling updated failover status 
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="remoteTimeout"></param>
        /// <returns></returns>
        public static async Task<FailoverStatusDto> GetFailoverStatusUpdates(Guid sessionId, TimeSpan remoteTimeout)
        {
            // Example: a remote timeout of 30 seconds gives a local wait of 20 seconds. A remote
            // timeout under 10 seconds gives a negative span, which is passed on as is.
            var localTimeout = remoteTimeout.Subtract(_maxNetworkDelaySpan);
            var isNewQueue = false;
            // The factory sets isNewQueue only when it runs, which happens when no session with
            // this id is stored.
            var session = _statusSessions.GetOrAdd(sessionId, s =>
            {
                isNewQueue = true;
                var newSession = new StatusMonitorSession(s);
                newSession.Expired += Session_Expired;
                return newSession;
            });

            // The first poll of a session returns the current snapshot without waiting, so the
            // caller has a base state before later changes arrive through the queue.
            if (isNewQueue) return GetFailoverStatus();

            return await session.GetNextStatusAsync(localTimeout);
        }

        /// <summary>
        /// Runs on the timer thread when a session was not polled before it expired. Removing and
        /// disposing the session stops its timer and unsubscribes it from state changes. A later
        /// poll with the same id starts a new session.
        /// </summary>
        private static void Session_Expired(object sender, EventArgs e)
        {
            var session = sender as StatusMonitorSession;
            StatusMonitorSession removed;
            _statusSessions.TryRemove(session.Id, out removed);
            session.Dispose();
        }

        private sealed class StatusMonitorSession : IDisposable
        {
            private readonly LongPollingMessageQueue<FailoverStatusDto> _messageQueue;
            private System.Threading.Timer _timer;

            public Guid Id { get; }
            /// <summary>
            /// Last status this session queued, used to drop notifications that leave the DTO
            /// unchanged.
            /// </summary>
            public FailoverStatusDto _currentStatus;

            public event EventHandler Expired;

            public StatusMonitorSession(Guid id)
            {
                Id = id;
                _messageQueue = new LongPollingMessageQueue<FailoverStatusDto>();
                // Subscribes to the shared state object; Dispose must run to remove this handler.
                FailoverServiceState.Instance.State.PropertyChanged += State_PropertyChanged;

                UpdateExpiry(_maxNetworkDelaySpan);
            }

            void State_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                var newStatus = GetFailoverStatus();
                // Comparison uses Equals, so several property changes that give an equal DTO are
                // queued only once.
                if (_currentStatus == null || !_currentStatus.Equals(newStatus))
                {
                    _currentStatus = newStatus;
                    _messageQueue.Enqueue(_currentStatus);
                }
            }

            public async Task<FailoverStatusDto> GetNextStatusAsync(TimeSpan timeout)
            {
                // Moves expiry to the wait plus the delay margin, so the session is not removed
                // while a poll is pending. Example: a 20 second wait sets expiry to 30 seconds.
                UpdateExpiry(timeout.Add(_maxNetworkDelaySpan));

                // When several statuses were queued, only the newest is returned; when none
                // arrived, LastOrDefault gives null.
                return await _messageQueue.DequeueAsync(timeout, TimeSpan.Zero).ContinueWith(t => t.Result.LastOrDefault());
            }

            private void UpdateExpiry(TimeSpan timeout)
            {
                // A period of TimeSpan.Zero makes the timer fire once; Change reuses the same
                // timer to restart the countdown.
                if (_timer == null)
                {
                    _timer = new System.Threading.Timer(OnExpired, null, timeout, TimeSpan.Zero);
                }
                else
                {
                    _timer.Change(timeout, TimeSpan.Zero);
                }
            }

            private void OnExpired(object state)
            {
                Expired?.Invoke(this, EventArgs.Empty);
            }

            public void Dispose()
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
                FailoverServiceState.Instance.State.PropertyChanged -= State_PropertyChanged;
            }
        }
    }
}
