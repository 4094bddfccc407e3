using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IdentityServer.Common
{
    /// <summary>
    ///     AsyncThread: Runs a function on a dedicated thread that is aborted when cancellation is requested.
    /// </summary>
    /// <typeparam name="T">Return Type.</typeparam>
    public abstract class AsyncThread<T>
    {
        /// <summary>
        /// Volatile because the flag is written on the caller's thread and read by the polling
        /// task's continuations on other threads.
        /// </summary>
        private volatile bool _checkCancel;
        private ThreadPriority _priority;
        private string _threadName;

        public AsyncThread(ThreadPriority priority, string threadName)
        {
            _priority = priority;
            _threadName = threadName;
        }

        /// <summary>
        ///     Handles the setup of a thread, calls to use this thread, and cancellation.
        /// </summary>
        /// <returns><see cref="Task"/></returns>
        public abstract Task<T> Run();

        public abstract Task<T> Run(CancellationToken cancellationToken);

        protected async Task<T> Run(Func<T> func, CancellationToken cancellationToken)
        {
            var value = default(T);
            Exception exception = null;
            var thread = new Thread(() =>
            {
                try
                {
                    // The result and error are handed back through captured variables; Join below
                    // ensures they are written before they are read.
                    value = func();
                }
                catch (ThreadAbortException)
                {
                    // ignored, as throw ex gives resharper warnings
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            });

            try
            {
                thread.Name = _threadName;
                // STA is set before Start because the apartment state cannot be changed once the
                // thread is running.
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Priority = _priority;

                thread.Start();
                _checkCancel = true;
                Task checkCancelTask = CheckCancelTask(thread, cancellationToken);
                // Join blocks the calling thread for the whole run, so the method does not yield
                // until the work ends; only the polling task reacts to cancellation meanwhile.
                thread.Join();
                _checkCancel = false;
                await checkCancelTask.ConfigureAwait(false);

                // After an abort the value is default(T); throwing here keeps that value from
                // being returned as a real result.
                cancellationToken.ThrowIfCancellationRequested();

                if (exception != null) throw exception;
                return value;
            }
            catch (AggregateException ae)
            {
                ae.Handle(e => false);

                return value;
            }
        }

        private async Task CheckCancelTask(Thread thread, CancellationToken cancellationToken)
        {
            while (_checkCancel)
            {
                // Cancellation is polled every 100 ms, so an abort can lag a cancel by up to that
                // long. The delay ignores the token so the loop always finishes its own check.
                await Task.Delay(100, CancellationToken.None).ConfigureAwait(false);

                if (cancellationToken.IsCancellationRequested)
                {
                    // The exception of ThreadAbortException would be: 
                    //  "Thread was being aborted." exception if using the task cancellation to trigger the abort..
                    //  note, there is special exception handling in the method above. This is expected behavior.
                    thread.Abort();
                    break;
                }
            }
        }
    }
}
