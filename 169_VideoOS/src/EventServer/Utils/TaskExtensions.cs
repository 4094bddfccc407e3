namespace VideoOS.EventServer.Utils
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Extensions provide support for converting between <see cref="Task"/>/<see cref="Task{TResult}"/>-based
    /// asynchrony and <see cref="IAsyncResult"/>-based asynchrony.
    /// </summary>
    public static class TaskExtensions
    {
        #region SetFromTask

        /// <summary>
        /// Creates a continuation that completes the <see cref="TaskCompletionSource{TResult}"/> with the
        /// results from the specified task.
        /// </summary>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="resultSetter">The operation for which to set the results.</param>
        /// <param name="task">The task from which to retrieve the results.</param>
        public static void SetFromTask<TResult>(this TaskCompletionSource<TResult> resultSetter, Task task)
        {
            // The task must already be finished. Any other status throws, and so does a
            // resultSetter that has already been completed.
            switch (task.Status)
            {
                case TaskStatus.RanToCompletion:
                    // A non-generic task, or one with a different result type, completes with
                    // default(TResult). For example, a plain Task gives null for object.
                    resultSetter.SetResult(task is Task<TResult> typedTask ? typedTask.Result : default(TResult));
                    break;
                case TaskStatus.Faulted:
                    // The inner exceptions are passed rather than the AggregateException itself,
                    // so the result task is not wrapped twice.
                    resultSetter.SetException(task.Exception.InnerExceptions);
                    break;
                case TaskStatus.Canceled:
                    resultSetter.SetCanceled();
                    break;
                default:
                    throw new InvalidOperationException("The task was not completed.");
            }
        }

        #endregion SetFromTask

        #region ToApm

        ///<summary>Starts a callback that is invoked when the object's state indicates that it has completed.</summary>
        ///<param name="task">The operation for which to register the continuation.</param>
        ///<param name="callback">The callback to invoke when the <paramref name="task"/> is complete.</param>
        ///<param name="state">An object that is associated with the called operation.</param>
        ///<returns>A <see cref="Task"/> representing the copy of <paramref name="task"/> to be returned to the caller.</returns>
        public static Task ToAsync(this Task task, AsyncCallback callback, Object state)
        {
            if (task == null) throw new ArgumentNullException(nameof(task));

            // Create a TaskCompletionSource to represent the IAsyncResult and the Task of it.
            // Hook up a continuation to the asynchronous task that will transition the result holder,
            // invoke the callback, etc.
            var tcs = new TaskCompletionSource<object>(state);
            // Because of the state argument, tcs.Task.AsyncState returns the caller's state, which
            // callback-style callers read from the IAsyncResult. The continuation runs for every
            // outcome, including faults and cancellation.
            task.ContinueWith(_ =>
            {
                // Set the final status of the TaskCompletionSource
                tcs.SetFromTask(task);

                // If continuation needs to be invoked, do so.
                callback?.Invoke(tcs.Task);
            });

            // The callback receives the returned task only after its status has been set, so it
            // can read the result or rethrow inside the callback.
            return tcs.Task;
        }
        #endregion ToApm

        #region ToApm<TResult>
        /// <summary>Starts a callback that is invoked when the object's state indicates that it has completed.</summary>
        /// <typeparam name="TResult">The type of the result.</typeparam>
        /// <param name="task">The operation for which to register the continuation.</param>
        /// <param name="callback">The callback to invoke when the <paramref name="task"/> is complete.</param>
        /// <param name="state">An object that is associated with the called operation.</param>
        /// <returns>A <see cref="Task{TResult}"/> representing the copy of <paramref name="task"/> to be returned to the caller.</returns>
        public static Task<TResult> ToAsync<TResult>(this Task<TResult> task,
            AsyncCallback callback, Object state)
        {
            if (task == null) throw new ArgumentNullException(nameof(task));

            // Create a TaskCompletionSource to represent the IAsyncResult and the Task of it.
            // Hook up a continuation to the asynchronous task that will transition the result holder,
            // invoke the callback, etc.
            var tcs = new TaskCompletionSource<TResult>(state);
            // This behaves the same as the non-generic overload, but keeps the TResult value
            // through SetFromTask.
            task.ContinueWith(_ =>
            {
                // Set the final status of the TaskCompletionSource
                tcs.SetFromTask(task);

                // If continuation needs to be invoked, do so.
                callback?.Invoke(tcs.Task);
            });

            return tcs.Task;
        }

        #endregion ToApm<TResult>

        #region ContinueAfterDelay
        /// <summary>
        /// Creates a continuation that is scheduled after a delay.
        /// The delay is started when the task has completed.
        /// </summary>
        /// <param name="task">The <see cref="Task"/>.</param>
        /// <param name="delay">The delay to wait before the continuation </param>
        /// <param name="continuation">The delegate that represents the continuation.</param>
        /// <returns>A <see cref="Task"/> that represents the continuation.</returns>
        public static Task ContinueAfterDelay(this Task task, int delay, Action<Task> continuation)
        {
            if (task == null) throw new ArgumentNullException(nameof(task));
            // Zero is allowed and fires the timer almost at once.
            if (delay < 0) throw new ArgumentOutOfRangeException(nameof(delay), "Negative value not allowed");
            if (continuation == null) throw new ArgumentNullException(nameof(continuation));

            // TaskCompletionSource will be used to notify when delay has passed.
            var completedTaskSource = new TaskCompletionSource<object>();

            // It will be setup in the action that is attached to the task.
            // Using it in the closure for next continuation.
            System.Threading.Timer timer = null;

            // Create an action that will complete the completion task after the delay.
            Action<Task> delayedAction = t =>
            {
                // Inside a ContinueWith delegate, t is always completed. The delay therefore
                // starts whatever the outcome: success, fault or cancel.
                if (t.IsCompleted)
                {
                    // Indicate that delay is starting
                    timer = new System.Threading.Timer((s) =>
                    {
                        // When delay has been reached we set the result, 
                        // which in effect transitions completeTask into TaskStatus.RanToCompletion status.
                        completedTaskSource.TrySetResult(null);

                        // Ensure the timer is disposed. Not likely to happen, but just in case.
                        try
                        {
                            // With a very small delay, the timer callback can run before the
                            // assignment to timer. In that case timer is null, and the catch
                            // swallows the resulting NullReferenceException. The result has
                            // already been set by then, so the continuation still runs.
                            timer.Dispose();
                        }
                        catch (NullReferenceException)
                        {
                        }
                    }, null, delay, -1);
                }
            };

            // Attach the action to the task, so we get notified when the task has completed.
            task.ContinueWith(delayedAction);

            // Attach the next action to continuation task, so we can continue the process.
            return completedTaskSource.Task.ContinueWith(continuation);
        }
        #endregion ContinueAfterDelay
    }
}
