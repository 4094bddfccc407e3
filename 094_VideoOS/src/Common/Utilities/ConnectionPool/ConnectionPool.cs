using System;
using System.Threading;
using System.Collections.Generic;


namespace VideoOS.Common.Utilities.ConnectionPool
{
    /// <summary>
    /// Connection pool, GetConnection on demanded connection guid, wait if max active nr is reached and no free connection in active pool.
    /// </summary>
    public class ConnectionPool
    {
        /// <summary>
        /// Tracks how many callers hold a connection and when it was last handed out.
        /// </summary>
        private class PoolEntry
        {
            private volatile int _refCount;

            public ConnectionBase Connection { get; private set; }
            public DateTime LastAccessTime { get; set; }
            public int RefCount { get { return _refCount; } }

            public PoolEntry(ConnectionBase connection)
            {
                Connection = connection;
                LastAccessTime = DateTime.Now;
            }

            public ConnectionBase AddRef()
            {
                // The eviction in InternalGetConnection picks the idle entry with the oldest time,
                // so each use refreshes it.
                LastAccessTime = DateTime.Now;
                // This is not atomic, so every caller must hold the _activeConnections lock.
                _refCount++; // Just increment since calling method has locked access
                return Connection;
            }

            public void ReleaseRef()
            {
                _refCount--; // Just decrement since calling method has locked access
            }
        }

        /// <summary>
        /// Log calls to the log
        /// </summary>
        private static VideoOS.Diagnostics.Logging.ILog _logger = VideoOS.Diagnostics.Logging.LogManager.GetLogger("ConnectionPoolLogger");

        /// <summary>
        /// Settings interface providing input values for the pool
        /// </summary>
        private IConnectionPoolSettings _settings;

        /// <summary>
        /// Handles used for WaitHandle.WaitAny
        /// </summary>
        private WaitHandle[] _waitHandles;

        /// <summary>
        /// Active connections
        /// </summary>
        private Dictionary<System.Guid, PoolEntry> _activeConnections = new Dictionary<Guid, PoolEntry>();

        /// <summary>
        /// Event to signal when connection refCount gets zero, other threads waiting, can then use the connection
        /// </summary>
        private AutoResetEvent _connectionReleasedEvent = new AutoResetEvent(false);

        /// <summary>
        /// Event to cancel any waiting to get a connection
        /// </summary>
        private ManualResetEvent _closingEvent = new ManualResetEvent(false);

        /// <summary>
        /// Pool id gets increased at close all, to check if returning connection is valid...
        /// </summary>
        private volatile int _poolId;

        /// <summary>
        /// Factory object to create new connections
        /// </summary>
        private ConnectionFactory _connectionFactory;


        /// <summary>
        /// Create pool using settings and connection factory
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="connectionFactory"></param>
        public ConnectionPool(IConnectionPoolSettings settings, ConnectionFactory connectionFactory)
        {
            _settings = settings;
            _connectionFactory = connectionFactory;

            _waitHandles = new WaitHandle[] { _connectionReleasedEvent, _closingEvent };
        }


        /// <summary>
        /// Returns null when CloseAll ran after poolId was read, or when the limit is reached and
        /// every entry still has a reference.
        /// </summary>
        private ConnectionBase InternalGetConnection(Guid connectionId, int poolId)
        {
            lock (_activeConnections)
            {
                if (poolId != _poolId)
                {
                    return null; // Do not create new connection if pool has been closed
                }

                PoolEntry connectionEntry = null;
                if (!_activeConnections.TryGetValue(connectionId, out connectionEntry))
                {
                    // Only this branch limits growth, so Count never rises above
                    // MaxActiveConnections.
                    if (_activeConnections.Count == _settings.MaxActiveConnections)
                    {
                        // find least active unused connection and replace
                        PoolEntry removeEntry = null;
                        foreach (var entry in _activeConnections)
                        {
                            // Only idle entries may be evicted. If all are in use, connectionEntry
                            // stays null and the caller waits.
                            if (entry.Value.RefCount == 0)
                            {
                                if (removeEntry == null)
                                {
                                    removeEntry = entry.Value;
                                }
                                else
                                {
                                    if (entry.Value.LastAccessTime < removeEntry.LastAccessTime)
                                    {
                                        removeEntry = entry.Value;
                                    }
                                }
                            }
                        }

                        if (removeEntry != null)
                        {
                            removeEntry.Connection.CloseConnection();
                            // Removal uses the connection's own ConnectionId, so it relies on the
                            // key matching the id given to the factory.
                            _activeConnections.Remove(removeEntry.Connection.ConnectionId);

                            connectionEntry = new PoolEntry(_connectionFactory.Create(_poolId, connectionId));
                            _activeConnections.Add(connectionId, connectionEntry);
                        }
                    }
                    else
                    {
                        connectionEntry = new PoolEntry(_connectionFactory.Create(_poolId, connectionId));
                        _activeConnections.Add(connectionId, connectionEntry);
                    }
                }

                if (connectionEntry != null)
                {
                    return connectionEntry.AddRef();
                }
            }

            return null;
        }

        /// <summary>
        /// Get a connection using the guid passed in, blocks if none free at max connections
        /// </summary>
        /// <param name="connectionId"></param>
        /// <returns></returns>
        public ConnectionBase GetConnection(Guid connectionId)
        {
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
                int index = WaitHandle.WaitAny(_waitHandles);
                // Index 1 is _closingEvent, so the caller receives null when the pool is being
                // closed.
                if (index != 0)
                {
                    break; // _closingEvent took us out of the wait
                }
                poolId = _poolId;
                connection = InternalGetConnection(connectionId, poolId);
            }

            return connection;
        }

        /// <summary>
        /// Release connection back to the pool
        /// </summary>
        /// <param name="connection"></param>
        public void ReleaseConnection(ConnectionBase connection)
        {
            if (connection == null)
            {
                return;
            }

            lock (_activeConnections)
            {
                // A connection from before CloseAll belongs to no current entry, so nothing is
                // decremented.
                if (connection.PoolId != _poolId)
                {
                    _logger.LogDebug("ConnectionPool: Got a ReleaseConnection on old pool Id ({0} != {1}), guid={2}", connection.PoolId, _poolId, connection.ConnectionId);
                    return;
                }

                PoolEntry connectionEntry = null;
                if (_activeConnections.TryGetValue(connection.ConnectionId, out connectionEntry))
                {
                    connectionEntry.ReleaseRef();
                    // An auto reset event wakes a single waiter on each release, even when the
                    // count is still above zero. The waiter just retries and waits again if
                    // nothing is free.
                    _connectionReleasedEvent.Set(); // Force other thread to get a look
                }
            }
        }

        private void CloseConnectionsAction(object state)
        {
            Dictionary<Guid, PoolEntry> connections = (Dictionary<Guid, PoolEntry>)state;
            foreach (var pair in connections)
            {
                try
                {
                    if (pair.Value.RefCount > 0)
                    {
                        _logger.LogDebug("ConnectionPool: Closing connection still in use..., refCount={0}, id={1}", pair.Value.RefCount, pair.Value.Connection.ConnectionId);
                    }
                    pair.Value.Connection.CloseConnection();
                }
                catch (OutOfMemoryException)
                {
                    // Out of memory is not swallowed like other close errors and ends the close
                    // loop.
                    throw;
                }
                catch (Exception ex)
                {
                    _logger.LogDebug("ConnectionPool: Error closing connection, id={0}, exception={1}", pair.Value.Connection.ConnectionId, ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Close all connections, used when shutting down or logging out from server
        /// </summary>
        /// <param name="millisecondsTimeout"></param>
        public void CloseAll(int millisecondsTimeout)
        {
            try
            {
                // This is set before taking the lock so that waiters in GetConnection wake and
                // give up instead of blocking. Because it is a manual reset event, all of them
                // wake until the reset in finally.
                _closingEvent.Set();
                lock (_activeConnections)
                {
                    // The task gets a copy because the live dictionary is cleared below, possibly
                    // while the task is still closing entries after a timeout.
                    VideoOS.Common.Utilities.Threading.ThreadPoolTask task = VideoOS.Common.Utilities.Threading.ThreadPoolTask.Create(CloseConnectionsAction, new Dictionary<Guid, PoolEntry>(_activeConnections));
                    // The wait is bounded. If it times out, the remaining closes go on in the
                    // background while the pool is already cleared.
                    bool exited = task.Wait(millisecondsTimeout);

                    _activeConnections.Clear();
                    // Bumping the id makes every connection handed out before this call stale.
                    // ReleaseConnection then ignores them, and an InternalGetConnection call that
                    // read the old id returns null.
                    _poolId++;
                    if (!exited)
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
    }
}
