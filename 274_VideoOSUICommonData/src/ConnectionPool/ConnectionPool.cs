/*
 * Keeps a bounded set of reusable connections keyed by Guid, counting references to each and
 * closing the least recently used idle one when the limit is reached. GetConnection loops over
 * InternalGetConnection, blocking on a release or close signal while the pool is full and every
 * entry is in use. ReleaseConnection lowers the count and wakes a waiter. CloseAll closes
 * everything, empties the pool and bumps a generation number, so connections stamped with an older
 * number are ignored on release.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using VideoOS.Utilities.Threading;
using Microsoft.Extensions.Logging;

namespace VideoOS.UI.Common.Data.ConnectionPool
{
    public class ConnectionPool
    {
        /// <summary>
        /// Both counter methods run only under the pool's lock, so the plain increment and
        /// decrement do not race; LastAccessTime, refreshed on each AddRef, picks the eviction
        /// victim.
        /// </summary>
        private class PoolEntry
        {
            public ConnectionBase Connection { get; private set; }
            public DateTime LastAccessTime { get; set; }

            private volatile int _refCount = 0;
            public int RefCount { get { return _refCount; } }

            public PoolEntry(ConnectionBase connection)
            {
                Connection = connection;
                LastAccessTime = DateTime.Now;
            }

            public ConnectionBase AddRef()
            {
                LastAccessTime = DateTime.Now;
                _refCount++;
                return Connection;
            }

            public void ReleaseRef()
            {
                _refCount--;
            }
        }

        private IConnectionPoolSettings _settings;
        /// <summary>
        /// Order matters: index 0 is the release event and index 1 the closing event, which
        /// GetConnection tells apart by WaitAny's result.
        /// </summary>
        private WaitHandle[] _waitHandles;

        #region Private fields
        private readonly ILogger _logger;
        private Dictionary<Guid, PoolEntry> _activeConnections = new Dictionary<Guid, PoolEntry>();
        /// <summary>
        /// Generation number, raised on each CloseAll and stamped into every connection the factory
        /// creates.
        /// </summary>
        private volatile int _poolId = 0;

        // Events
        private AutoResetEvent _connectionReleasedEvent = new AutoResetEvent(false);
        /// <summary>
        /// Manual reset so it stays signalled for every blocked GetConnection until CloseAll resets
        /// it, not just for one.
        /// </summary>
        private ManualResetEvent _closingEvent = new ManualResetEvent(false);

        // For creation
        private ConnectionFactory _connectionFactory;

        #endregion // Private fields

        public ConnectionPool(IConnectionPoolSettings settings, ConnectionFactory connectionFactory, ILogger logger)
        {
            _settings = settings;
            _connectionFactory = connectionFactory;
            _logger = logger;

            _waitHandles = new WaitHandle[] { _connectionReleasedEvent, _closingEvent };
        }

        /// <summary>
        /// Returns null when the caller's generation is stale or the pool is full with every entry
        /// referenced; otherwise it returns an existing or new entry with one more reference, all
        /// under the lock.
        /// </summary>
        private ConnectionBase InternalGetConnection(Guid connectionId, int poolId)
        {
            lock (_activeConnections)
            {
                if (poolId != _poolId)
                {
                    return null;
                }
                PoolEntry poolEntry = null;
                if (!_activeConnections.TryGetValue(connectionId, out poolEntry))
                { // not in pool, create pool entry
                    // With a limit of 2 holding A (refcount 1) and B (refcount 0), B is closed and
                    // replaced; with both referenced nothing is evicted and poolEntry stays null.
                    if (_activeConnections.Count == _settings.MaxActiveConnections)
                    {
                        PoolEntry entryToClose = null;
                        // find an unused connection to remove
                        foreach (var entry in _activeConnections)
                            if (entry.Value.RefCount == 0)
                            {
                                if (entryToClose == null)
                                {
                                    entryToClose = entry.Value;
                                }
                                else
                                {
                                    if (entry.Value.LastAccessTime < entryToClose.LastAccessTime)
                                        entryToClose = entry.Value;
                                }
                            }
                        if (entryToClose != null)
                        {
                            entryToClose.Connection.CloseConnection();
                            _activeConnections.Remove(entryToClose.Connection.ConnectionId);
                            poolEntry = new PoolEntry(_connectionFactory.Create(_poolId, connectionId));
                            _activeConnections.Add(connectionId, poolEntry);
                        }
                    }
                    else
                    {
                        poolEntry = new PoolEntry(_connectionFactory.Create(_poolId, connectionId));
                        _activeConnections.Add(connectionId, poolEntry);
                    }
                }
                if (poolEntry != null)
                {
                    return poolEntry.AddRef();
                }
            }
            return null;
        }

        /// <summary>
        /// Each retry re-reads the generation, so a call that waited across a CloseAll gets a
        /// connection from the new pool.
        /// </summary>
        public ConnectionBase GetConnection(Guid connectionId)
        {
            // Get an active connection or create a new one
            int poolId = _poolId;
            ConnectionBase connection = InternalGetConnection(connectionId, poolId);
            while (connection == null)
            {
                if (poolId != _poolId)
                { // the generation changed before the lock was taken, retry on the current pool
                    poolId = _poolId;
                    connection = InternalGetConnection(connectionId, poolId);
                    continue;
                }
                // WaitAny returns 0 for a release; any other result means closing, and the loop
                // exits with connection still null.
                if (WaitHandle.WaitAny(_waitHandles) != 0)
                { // closing
                    break;
                }
                poolId = _poolId;
                connection = InternalGetConnection(connectionId, poolId);
            }

            return connection;
        }

        /// <summary>
        /// Null is ignored so callers can release in a finally block; a connection from an earlier
        /// generation is only logged, as CloseAll already removed its entry.
        /// </summary>
        public void ReleaseConnection(ConnectionBase connection)
        {
            if (connection == null) return;
            lock (_activeConnections)
            {
                if (connection.PoolId != _poolId)
                {
                    _logger.LogDebug("ConnectionPool: Got a ReleaseConnection on old pool Id ({ConnectionPoolId} != {PoolId}), guid={ConnectionId}", connection.PoolId, _poolId, connection.ConnectionId);
                    return;
                }
                PoolEntry poolEntry = null;
                if (_activeConnections.TryGetValue(connection.ConnectionId, out poolEntry))
                {
                    poolEntry.ReleaseRef();
                    _connectionReleasedEvent.Set();
                }
            }
        }

        /// <summary>
        /// Setting the closing event first frees GetConnection calls blocked on a full pool.
        /// Closing runs on a separate task over a copy of the dictionary so the live one can be
        /// cleared at once; on timeout the pool is still cleared and the generation advanced while
        /// the close may still be running.
        /// </summary>
        public void CloseAll(int millisecondsTimeout)
        {
            try
            {
                _closingEvent.Set();
                lock (_activeConnections)
                {
                    var task = ThreadPoolTask.Create(CloseConnectionsAction, new Dictionary<Guid, PoolEntry>(_activeConnections));
                    var tasksCompleted = task.Wait(millisecondsTimeout);
                    _activeConnections.Clear();
                    _poolId++;
                    if (!tasksCompleted)
                    {
                        _logger.LogDebug("ConnectionPool: Error, close connections timed out!");
                    }
                }
            }
            finally
            {
                _closingEvent.Reset();
            }
        }

        /// <summary>
        /// Closes every entry, even referenced ones, which are logged; a failing close is logged
        /// and skipped, except OutOfMemoryException, which is rethrown.
        /// </summary>
        private void CloseConnectionsAction(object state)
        {
            foreach (var entry in (state as Dictionary<Guid, PoolEntry>))
            {
                try
                {
                    if (entry.Value.RefCount > 0)
                    {
                        _logger.LogDebug("ConnectionPool: Closing connection still in use..., refCount={RefCount}, id={ConnectionId}", entry.Value.RefCount, entry.Value.Connection.ConnectionId);
                    }
                    entry.Value.Connection.CloseConnection();
                }
                catch (OutOfMemoryException)
                {
                    throw; // Do not catch these, cntinue to throw!
                }
                catch (Exception ex)
                {
                    _logger.LogDebug("ConnectionPool: Error closing connection, id={ConnectionId}, exception={ExceptionStackTrace}", entry.Value.Connection.ConnectionId, ex.StackTrace);
                }
            }
        }
    }
}
