/*
 * Base for pooled connections: each holds the key it is pooled under and the pool generation it
 * was created in, and a factory subclass creates them for the pool.
 */
using System;

namespace VideoOS.UI.Common.Data.ConnectionPool
{
    public abstract class ConnectionBase
    {
        protected Guid _connectionId;
        private int _poolId;
        public abstract void CloseConnection();

        protected ConnectionBase(int poolId, Guid connectionId)
        {
            _poolId = poolId;
            _connectionId = connectionId;
        }

        public Guid ConnectionId { get { return _connectionId; } }
        public int PoolId { get { return _poolId; } }
    }

    public abstract class ConnectionFactory
    {
        public abstract ConnectionBase Create(int poolId, Guid connectionId);
    }
}
