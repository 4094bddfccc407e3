using System.Collections.Generic;

namespace System.Threading.Tasks
{
    public static class TaskSchedulerExtension
    {
        private static readonly HashSet<Action> _pendingActions = new HashSet<Action>();

        /// <summary>
        /// Runs the action later on the scheduler; asked again before it has run, it still runs once.
        /// </summary>
        public static void ExecuteOnceDeferred(this TaskScheduler scheduler, Action action)
        {
            lock (_pendingActions)
            {
                if (!_pendingActions.Add(action))
                {
                    return;
                }
            }

            Task.Factory.StartNew(() =>
            {
                lock (_pendingActions)
                {
                    _pendingActions.Remove(action);
                }
                action();
            }, CancellationToken.None, TaskCreationOptions.None, scheduler);
        }
    }
}
