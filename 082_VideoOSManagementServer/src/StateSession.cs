using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// A client's state session (StateService): the event types and items that the user subscribes
    /// to, and the states that arrived for them since the client last asked. A newer state of an
    /// item and event type replaces the one that waits, so GetStates never returns an event twice.
    /// </summary>
    internal sealed class StateSession : IDisposable
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Tuple<Guid, int>, CurrentState> _pendingStates = new Dictionary<Tuple<Guid, int>, CurrentState>();
        private readonly SemaphoreSlim _stateAdded = new SemaphoreSlim(0);
        private DateTime _lastAccessUtc = DateTime.UtcNow;

        internal StateSession(string user)
        {
            User = user;
        }

        /// <summary>
        /// The SID of the user who started the session.
        /// </summary>
        internal string User { get; }

        /// <summary>
        /// Per event type, the items (servers, cameras or their groupings) subscribed to.
        /// </summary>
        internal ConcurrentDictionary<int, List<Guid>> Subscribtions { get; } = new ConcurrentDictionary<int, List<Guid>>();

        /// <summary>
        /// False when the client has not asked for states within the timeout.
        /// </summary>
        internal bool IsAlive(TimeSpan timeout)
        {
            return DateTime.UtcNow - _lastAccessUtc < timeout;
        }

        internal void SubscribeServerStates(IGeminiRequestContext requestContext, int[] eventTypes, Guid[] itemGuids)
        {
            Subscribe(eventTypes, itemGuids);
        }

        internal void SubscribeCameraStates(IGeminiRequestContext requestContext, int[] eventTypes, Guid[] itemGuids)
        {
            Subscribe(eventTypes, itemGuids);
        }

        internal void UnsubscribeStates(int[] eventTypes, Guid[] itemGuids)
        {
            lock (_lock)
            {
                foreach (int eventType in eventTypes)
                {
                    if (Subscribtions.TryGetValue(eventType, out List<Guid> items))
                    {
                        items.RemoveAll(itemGuids.Contains);
                    }
                }
            }
        }

        /// <summary>
        /// A server's state, when the session subscribes to its type for the server, its grouping or
        /// all servers.
        /// </summary>
        internal void AddServerState(IGeminiRequestContext requestContext, CurrentState state)
        {
            AddState(state, ServerGroupings.AllServers);
        }

        /// <summary>
        /// A camera's state, when the session subscribes to its type for the camera or its grouping.
        /// </summary>
        internal void AddCameraState(IGeminiRequestContext requestContext, CurrentState state)
        {
            AddState(state, state.ParentId);
        }

        /// <summary>
        /// The states that arrived since the last call, waiting up to timeout milliseconds for the
        /// first one; a timeout of 0 does not wait and returns none.
        /// </summary>
        internal async Task<CurrentState[]> GetStates(int timeout)
        {
            _lastAccessUtc = DateTime.UtcNow;
            if (timeout <= 0)
            {
                return new CurrentState[0];
            }

            bool pending;
            lock (_lock)
            {
                pending = _pendingStates.Count > 0;
            }
            if (!pending)
            {
                await _stateAdded.WaitAsync(timeout).ConfigureAwait(false);
            }

            lock (_lock)
            {
                CurrentState[] states = _pendingStates.Values.ToArray();
                _pendingStates.Clear();
                while (_stateAdded.CurrentCount > 0)
                {
                    _stateAdded.Wait(0);
                }
                _lastAccessUtc = DateTime.UtcNow;
                return states;
            }
        }

        public void Dispose()
        {
            _stateAdded.Dispose();
        }

        private void Subscribe(int[] eventTypes, Guid[] itemGuids)
        {
            lock (_lock)
            {
                foreach (int eventType in eventTypes)
                {
                    List<Guid> items = Subscribtions.GetOrAdd(eventType, type => new List<Guid>());
                    items.AddRange(itemGuids.Where(item => !items.Contains(item)));
                }
            }
        }

        private void AddState(CurrentState state, Guid grouping)
        {
            lock (_lock)
            {
                if (!Subscribtions.TryGetValue(state.StateType, out List<Guid> items)
                    || !(items.Contains(state.Id) || items.Contains(state.ParentId) || items.Contains(grouping)))
                {
                    return;
                }
                _pendingStates[Tuple.Create(state.Id, state.StateType)] = state;
            }
            _stateAdded.Release();
        }
    }
}
