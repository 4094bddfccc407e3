/*
 * Serves failover status to clients by long polling over a WCF Begin/End contract. Each client
 * session id maps to a StatusMonitorSession held in a static dictionary. The session listens to
 * PropertyChanged on the shared failover state and queues a snapshot whenever the state's DTO
 * changes. The first Begin call for a session returns the current status at once, and later calls
 * wait on that session's queue until a change arrives or the timeout passes. Each poll pushes back
 * a one-shot timer, and a session that is not polled in time raises Expired, which removes and
 * disposes it.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.EventServer.Utils;
using VideoOS.Management.Common;
using VideoOS.Utilities.Collections;

namespace VideoOS.Failover.Service
{
    internal class FailoverWebService : IFailoverStatus
    {
        /// <summary>
        /// Static, so sessions outlive any one service instance; an entry leaves only through
        /// Session_Expired.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, StatusMonitorSession> _statusSessions = new ConcurrentDictionary<Guid, StatusMonitorSession>();
        /// <summary>
        /// Margin that is subtracted from each poll's wait and added to the session's expiry, so
        /// the reply can reach the client before either side gives up.
        /// </summary>
        private static TimeSpan _maxNetworkDelaySpan = TimeSpan.FromSeconds(10);

        public FailoverStatusDto GetFailoverStatus()
        {
            return GetFailoverStatusCore();
        }

        private static FailoverStatusDto GetFailoverStatusCore()
        {
            // Takes the same SyncRoot lock that status writers hold, so the DTO is built from a
            // consistent snapshot.
            lock (FailoverServiceState.Instance.SyncRoot)
            {
                return FailoverServiceState.Instance.State.ToDto();
            }
        }

        public IAsyncResult BeginGetFailoverStatusUpdates(Guid sessionId, TimeSpan remoteTimeout, AsyncCallback callback, object state)
        {
            var operationTimeout = OperationContext.Current.Channel.OperationTimeout;
            // Waits for the shorter of the channel and client timeouts, minus the margin; for
            // example, 60 s and 45 s give 45 − 10 = 35 s.
            var timeout = TimeSpan.FromTicks(Math.Min(operationTimeout.Ticks, remoteTimeout.Ticks)).Subtract(_maxNetworkDelaySpan);
            bool isNewQueue = false;
            // isNewQueue is set only when the factory runs, which marks this call as the first
            // poll of the session.
            var monitor = _statusSessions.GetOrAdd(sessionId, s =>
            {
                isNewQueue = true;
                var newMonitorSession = new StatusMonitorSession(s);
                newMonitorSession.Expired += Session_Expired;
                return newMonitorSession;
            });
            var tcs = new TaskCompletionSource<FailoverStatusDto>(state);

            // A first poll gets the current status at once as a baseline; later polls wait until
            // the next queued change.
            if (isNewQueue)
            {
                tcs.SetResult(GetFailoverStatus());
            }
            else
            {
                monitor.GetNextStatusAsync(timeout).ContinueWith(task => { tcs.SetFromTask(task); });
            }

            // The completed task doubles as the IAsyncResult handed to the callback, as the
            // Begin/End pattern expects.
            tcs.Task.ContinueWith(_ => { callback?.Invoke(tcs.Task); });

            return tcs.Task;
        }

        public FailoverStatusDto EndGetFailoverStatusUpdates(IAsyncResult asyncResult)
        {
            // Result blocks until the task finishes and rethrows any failure wrapped in an
            // AggregateException.
            return ((Task<FailoverStatusDto>)asyncResult).Result;
        }

        static void Session_Expired(object sender, EventArgs e)
        {
            var monitor = sender as StatusMonitorSession;
            // Removing the entry first means the next poll with this id builds a fresh session
            // that answers immediately.
            _statusSessions.TryRemove(monitor.Id, out var oldMonitor);
            oldMonitor?.Dispose();
        }

        private sealed class StatusMonitorSession : IDisposable
        {
            /// <summary>
            /// Holds changed snapshots between polls, so a change that happens while no poll is
            /// pending is delivered to the next one.
            /// </summary>
            private readonly LongPollingMessageQueue<FailoverStatusDto> _messageQueue;
            private Guid _sessionId;
            private System.Threading.Timer _timer;
            public FailoverStatusDto _currentStatus = null;

            public Guid Id => _sessionId;

            public event EventHandler Expired;

            public StatusMonitorSession(Guid id)
            {
                _sessionId = id;
                _messageQueue = new LongPollingMessageQueue<FailoverStatusDto>();
                FailoverServiceState.Instance.State.PropertyChanged += State_PropertyChanged;
                UpdateExpiry(_maxNetworkDelaySpan);
            }

            private void State_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                var newStatus = GetFailoverStatusCore();
                // Enqueues only when the DTO differs from the last one queued; _currentStatus
                // starts null, so the first change is always queued.
                if (_currentStatus == null || !_currentStatus.Equals(newStatus))
                {
                    _currentStatus = newStatus;
                    _messageQueue.Enqueue(_currentStatus);
                }
            }

            public Task<FailoverStatusDto> GetNextStatusAsync(TimeSpan timeout)
            {
                // Each poll pushes expiry to the wait plus the margin; with a 35 s wait, the
                // session lives 45 s unless polled again.
                UpdateExpiry(timeout.Add(_maxNetworkDelaySpan));
                return _messageQueue
                     .DequeueAsync(timeout, TimeSpan.Zero)
                     .ContinueWith(t => t.Result.LastOrDefault());
            }

            private void UpdateExpiry(TimeSpan timeout)
            {
                if (_timer == null)
                {
                    // A period of zero makes the timer fire once; Change re-arms it without
                    // creating a new timer.
                    _timer = new System.Threading.Timer(OnExpired, null, timeout, TimeSpan.Zero);
                }
                else
                {
                    _timer.Change(timeout, TimeSpan.Zero);
                }
            }

            void OnExpired(object state)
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

                // Unsubscribing ends the shared state's reference to this session, so an expired
                // session no longer queues snapshots.
                FailoverServiceState.Instance.State.PropertyChanged -= State_PropertyChanged;
            }
        }
    }
}
