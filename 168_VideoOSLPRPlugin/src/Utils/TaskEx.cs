using System.Linq;

namespace VideoOS.LPR.Plugin.Utils
{
    /// Provides a set of static methods for working with tasks.
    internal static class TaskEx
    {
        /// Task.WhenAll with cancellation
        /// If the user cancels first, then it throws OperationCanceledException
        public static async System.Threading.Tasks.Task<TRes[]> WhenAll<TRes>(System.Collections.Generic.IEnumerable<System.Threading.Tasks.Task<TRes>> tasks, System.Threading.CancellationToken cancellationToken)
        {
            using (var cts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                // Create a task that runs forever, but can be cancelled
                var cancellationTask = DelayResult<TRes>(-1, default(TRes), cts.Token);
                // Add a continuation to each
                var wrappedTasks = tasks.Select(async t => await await System.Threading.Tasks.Task.WhenAny(t, cancellationTask));
                try
                {
                    // Each wrapped task ends with its own result, or with
                    // OperationCanceledException once the token fires, so WhenAll faults early
                    // instead of waiting for slow tasks. If a task faults before cancellation,
                    // that exception surfaces.
                    return await System.Threading.Tasks.Task.WhenAll(wrappedTasks);
                }
                finally
                {
                    // Cancelling the linked source ends the never-finishing delay task after a
                    // normal return or an error, so it does not stay pending; the caller's token
                    // is not touched.
                    cts.Cancel();
                }
            }
        }

        /// Task.WhenAny with cancellation
        /// If the user cancels first, then it throws OperationCanceledException
        public static async System.Threading.Tasks.Task<System.Threading.Tasks.Task<TRes>> WhenAny<TRes>(System.Collections.Generic.IEnumerable<System.Threading.Tasks.Task<TRes>> tasks, System.Threading.CancellationToken cancellationToken)
        {
            using (var cts = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                // Create a task that runs forever, but can be cancelled
                // Must wait until the last possible minute to complete the outer
                // cancellationTask
                var cancellationTask = DelayResult<TRes>(-1, default(TRes), cts.Token);
                // The delay task goes last, so with an empty sequence WhenAny waits only on
                // cancellation.
                var allTasks = tasks.Concat(new[] { cancellationTask });
                try
                {
                    var task = await System.Threading.Tasks.Task.WhenAny(allTasks);
                    // The delay task is only complete here if the token was cancelled, so awaiting
                    // it rethrows OperationCanceledException instead of handing the cancelled task
                    // back.
                    if (task == cancellationTask)
                    {
                        await task;
                    }
                    return task;
                }
                finally
                {
                    // Stops the delay task once a real task has won, so nothing waits on after
                    // return.
                    cts.Cancel();
                }
            }
        }

        /// Produces a version of the task that completes in a given delay,
        /// but can also be cancelled.
        ///
        /// The task will return the result by default. But, if <paramref name="cancellationToken"/>
        /// is cancelled before the task completes, the result will not be avaialble.
        ///
        /// The task will throw OperationCanceledException if the token is cancelled
        /// before the delay elapses.
        public static async System.Threading.Tasks.Task<TRes> DelayResult<TRes>(int millisecondsDelay, TRes value, System.Threading.CancellationToken cancellationToken)
        {
            // A delay of -1 waits forever and finishes only through cancellation.
            await System.Threading.Tasks.Task.Delay(millisecondsDelay, cancellationToken);
            return value;
        }
    }
}
