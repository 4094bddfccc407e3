/*
 * Snapshot of a search's current position in time and its status, taken under the handler's lock.
 */
using System;

namespace VideoOS.Recorder
{
    sealed class SmartSearchStatus
    {
        public DateTime CurrentSearchTime { get; private set; }
        public SmartSearchStatusType Status { get; private set; }

        public SmartSearchStatus(DateTime currentSearchTime, SmartSearchStatusType status)
        {
            CurrentSearchTime = currentSearchTime;
            Status = status;
        }
    }
}
