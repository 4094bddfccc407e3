using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.UI.Common.WPF.Utils.MvvmHelpers
{
    public static class TaskFactoryExtensions
    {
        /// <summary>
        /// Posts the action to the current synchronization context (the UI thread's, where there is
        /// one), so it runs after the code that is running now.
        /// </summary>
        public static Task RunOnCurrentSynchronizationContext(this TaskFactory taskFactory, Action action)
        {
            var scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;
            return taskFactory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, scheduler);
        }
    }
}
