using System;
using System.Threading;

namespace VideoOS.Utilities.Threading
{
    /// <summary>
    /// Exception that will be thrown from ThreadPoolTask whenn an exception is thrown from the action called.
    /// </summary>
    public class ThreadPoolTaskExecuteException : Exception
    {
        /// <summary>
        /// See <see cref="ThreadPoolTaskExecuteException"/>
        /// </summary>
        public ThreadPoolTaskExecuteException()
        {
        }

        /// <summary>
        /// See <see cref="ThreadPoolTaskExecuteException"/>
        /// </summary>
        public ThreadPoolTaskExecuteException(string message) : base(message)
        {
        }

        /// <summary>
        /// See <see cref="ThreadPoolTaskExecuteException"/>
        /// </summary>
        public ThreadPoolTaskExecuteException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Task that is executed in a thread pool based call with the possibility of 
    /// waiting for the execution done.
    /// </summary>
    public class ThreadPoolTask
    {
        private Action<object> action;
        /// <summary>
        /// Manual reset, so it stays signaled: every Wait after completion returns at once and
        /// rethrows any stored exception.
        /// </summary>
        private ManualResetEvent doneEvent;

        /// <summary>
        /// Event that will be signaled when the request
        /// has been executed (either succes or failure).
        /// </summary>
        public WaitHandle WaitHandle
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return doneEvent; }
        }

        /// <summary>
        /// Exception that was thrown during execution of provided action.
        /// </summary>
        public Exception Exception { get; private set; }

        /// <summary>
        /// The action is not checked for null. A null action throws inside the worker, and that
        /// exception is reported through Wait.
        /// </summary>
        private ThreadPoolTask(Action<object> action)
        {
            this.action = action;
            doneEvent = new ManualResetEvent(false);
        }

        /// <summary>
        /// Waits for the execution of the action to end.
        /// </summary>
        /// <returns><c>true</c> if the execution ended.</returns>
        /// <remarks>If an exception is thrown during action execution,
        /// it will be rethrown in this method.
        /// This method never returns <c>false</c> because it waits
        /// for infinite time for the task to end.
        /// </remarks>
        public bool Wait()
        {
            // -1 is an infinite timeout.
            return Wait(-1);
        }

        /// <summary>
        /// Waits for maximum amount of millisecondsTimeout milliseconds and then 
        /// returns with the value if the execution didn't end.
        /// </summary>
        /// <param name="millisecondsTimeout">Milliseconds to wait for execution to end.</param>
        /// <returns><c>true</c> if the execution ended, <c>false</c> otherwise.</returns>
        /// <remarks>If an exception is thrown during action execution,
        /// it will be rethrown in this method.</remarks>
        public bool Wait(int millisecondsTimeout)
        {
            // On timeout this returns false without looking at Exception, and the action keeps
            // running.
            if (!doneEvent.WaitOne(millisecondsTimeout, false))
            {
                return false;
            }

            if (this.Exception != null)
            {
                // Wrapped so the original exception and its stack trace survive as InnerException.
                // Every Wait after a failure throws again.
                throw new ThreadPoolTaskExecuteException("Task ended with an exception", this.Exception);
            }
            return true;
        }

        /// <summary>
        /// Creates new thread pool task that executes the provided action.
        /// </summary>
        /// <param name="action">Action to execute in the background thread pool thread</param>
        /// <returns>Initialized task in running state.</returns>
        public static ThreadPoolTask Create(Action<object> action)
        {
            return Create(action, null);
        }

        /// <summary>
        /// Creates new thread pool task that executes the provided action with the given state.
        /// </summary>
        /// <param name="action">Action to execute in the background thread pool thread</param>
        /// <param name="state">State passed to the action</param>
        /// <returns>Initialized task in running state.</returns>
        public static ThreadPoolTask Create(Action<object> action, object state)
        {
            ThreadPoolTask task = new ThreadPoolTask(action);
            ThreadPool.QueueUserWorkItem((s) =>
                {
                    try
                    {
                        action(s);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Re-throwing may lead to stopping the application pool.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Any exceptions will be rethrown from the caller thread by Wait
                        // method.
                        // We need to handle them, so the caller thread won't get stuck
                        task.Exception = ex;
                    }

                    // Set after Exception is assigned, so a woken waiter sees it. Skipped when
                    // OutOfMemoryException is rethrown, so Wait() without a timeout then blocks
                    // forever.
                    task.doneEvent.Set();
                }, state);

            return task;
        }
    }
} // namespace
