/*
 * Abstract base for a pooled connection: stores the pool id and connection id given at
 * construction, exposes them read-only, and leaves closing to subclasses.
 */
using System;

namespace VideoOS.Common.Utilities.ConnectionPool
{
    public abstract class ConnectionBase
    {
        private int _poolId;
        protected Guid _connectionId;
        public abstract void CloseConnection();

        public ConnectionBase(int poolId, Guid connectionId)
        {
            _poolId = poolId;
            _connectionId = connectionId;
        }

        #region Properties
        public Guid ConnectionId
        {
            get { return _connectionId; }
        }

        public int PoolId
        {
            get { return _poolId; }
        }
        #endregion
    }
}
