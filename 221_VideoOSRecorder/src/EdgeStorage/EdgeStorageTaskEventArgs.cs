/*
 * Event data reporting an edge storage task's id, progress, state and any exception, all fixed in
 * the constructor.
 */
using System;
using VideoOS.Common.Integration;

namespace VideoOS.Recorder.EdgeStorage
{
    internal sealed class EdgeStorageTaskEventArgs : EventArgs
    {
        private long _taskId;
        private int _progress;
        private EdgeTaskState _state;
        private Exception _exception;

        public EdgeStorageTaskEventArgs(long taskId, int progress, EdgeTaskState state, Exception exception)
        {
            _taskId = taskId;
            _progress = progress;
            _state = state;
            _exception = exception;
        }

        public long TaskId { get { return _taskId; } }

        public int Progress { get { return _progress; } }

        public EdgeTaskState State { get { return _state; } }

        /// <summary>
        /// Returns the exception given to the constructor, which may be null.
        /// </summary>
        public Exception Exception { get { return _exception; } }
    }
}
