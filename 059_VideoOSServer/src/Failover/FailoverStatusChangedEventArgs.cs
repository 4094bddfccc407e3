using System;
using VideoOS.Management.Common;
using VideoOS.Server.DataComponents.ConfigurationObjects;

namespace VideoOS.Server.Failover
{
    /// <summary>
    /// A failover server's status as it changed: the server, the status now and the status before.
    /// </summary>
    internal sealed class FailoverStatusChangedEventArgs : EventArgs
    {
        public FailoverStatusChangedEventArgs(FailoverServer failoverServer, FailoverStatusDto currentStatus, FailoverStatusDto previousStatus)
        {
            FailoverServer = failoverServer;
            CurrentStatus = currentStatus;
            PreviousStatus = previousStatus;
        }

        public FailoverServer FailoverServer { get; }

        public FailoverStatusDto CurrentStatus { get; }

        public FailoverStatusDto PreviousStatus { get; }
    }
}
