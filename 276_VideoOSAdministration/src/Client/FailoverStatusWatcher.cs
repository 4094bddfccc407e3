/*
 * Keeps the latest failover service state for each failover server ID and notifies listeners when
 * one arrives. SetFailoverStatus stores under a lock, replacing any earlier state for that ID,
 * then raises FailoverStatusReceived outside the lock; readers take the same lock, and
 * GetFailingRecorderId maps an unknown ID to Guid.Empty.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.ServiceController;

namespace VideoOS.Administration.Client
{
    public class FailoverStatusWatcher
    {
        private object _syncRoot = new object();
        private Dictionary<Guid, RecorderFailoverServiceState> _failoverStatus = new Dictionary<Guid, RecorderFailoverServiceState>();

        /// <summary>
        /// Starts with an empty delegate, so raising it needs no null check.
        /// </summary>
        public event EventHandler<FailoverStatusEventArgs> FailoverStatusReceived = delegate { };

        public void SetFailoverStatus(Guid id, RecorderFailoverServiceState status)
        {
            // A null status is dropped: nothing is stored and no event fires.
            if (status == null)
                return;
            lock (_syncRoot)
            {
                _failoverStatus[id] = status;
            }
            FailoverStatusReceived(this, new FailoverStatusEventArgs(id));
        }

        public RecorderFailoverServiceState GetFailoverStatus(Guid id)
        {
            RecorderFailoverServiceState status;
            lock (_syncRoot)
            {
                _failoverStatus.TryGetValue(id, out status);
            }
            return status;
        }

        public Guid GetFailingRecorderId(Guid failoverId)
        {
            var status = GetFailoverStatus(failoverId);
            if (status == null)
                return Guid.Empty;
            return status.FailingRecorderId;
        }
    }

    public class FailoverStatusEventArgs : EventArgs
    {
        public Guid FailoverServerId { get; private set; }

        public FailoverStatusEventArgs(Guid failoverServerId)
        {
            FailoverServerId = failoverServerId;
        }
    }
}
