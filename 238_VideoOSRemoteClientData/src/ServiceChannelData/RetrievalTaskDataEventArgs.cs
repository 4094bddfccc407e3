/*
 * Change record for a retrieval task. It stands apart from BaseChangedData: it uses a long task id
 * instead of a Guid and has no parent id.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class RetrievalTaskDataEventArgs : EventArgs
    {
        private long _id;
        private Action _action;

        public RetrievalTaskDataEventArgs(long taskId, Action action)
        {
            _id = taskId;
            _action = action;
        }

        public long Id
        {
            get { return _id; }
        }

        public Action Action
        {
            get { return _action; }
        }
    }
}
