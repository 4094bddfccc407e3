/*
 * Subclasses build connections from given pool and connection ids.
 */
using System;

namespace VideoOS.Common.Utilities.ConnectionPool
{
    public abstract class ConnectionFactory
    {
        public abstract ConnectionBase Create(int pooiId, Guid connectionId);
    }
}
