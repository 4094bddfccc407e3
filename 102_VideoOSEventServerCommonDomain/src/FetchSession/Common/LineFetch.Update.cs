using System.Collections.ObjectModel;

// ReSharper disable once CheckNamespace
namespace VideoOS.EventServer.Common.Domain.FetchSession.Common
{
    public abstract partial class LineFetchManager<T, TK, TP>
    {
        /// <summary>
        /// Hands the updated lines to every session on the update scheduler. Lines that arrive while
        /// the previous round still runs wait and go out with the next update after it has finished.
        /// </summary>
        private void UpdateControllerLineFetchUpdateEvent(object sender, LineFetchUpdateEventArgs<TP> args)
        {
            _waitingUpdates.AddRange(args.Lines);
            if (_completionTask == null || _completionTask.IsCompleted)
            {
                lock (_sessionLock)
                {
                    foreach (TK session in _sessions.Values)
                    {
                        // Each session gets its own copy of the waiting lines.
                        var lines = new TP[_waitingUpdates.Count];
                        _waitingUpdates.CopyTo(lines);
                        _taskFactory.StartNew(session.Update, new Collection<TP>(lines));
                    }
                }

                _waitingUpdates.Clear();
                _completionTask = _updateScheduler.GetCompletion;
            }
        }
    }
}
