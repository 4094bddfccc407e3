/*
 * Reports an action on a retrieval task, identified by a long task id instead of a Guid; it
 * derives directly from EventArgs and has no ParentId.
 */
using System;

namespace VideoOS.RemoteClient.Data.ServiceChannelData
{
    public class RetrievalTaskDataEventArgs : System.EventArgs
    {
        private long _id;
        public long Id
        {
            get { return _id; }
        }

        private Action _action;
        public Action Action
        {
            get { return _action; }
        }

        public RetrievalTaskDataEventArgs(long taskId, Action action)
        {
            _id = taskId;
            _action = action;
        }
    }
}
