using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.GisMapSharedData;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Common.Reactive
{
    /// <summary>
    /// Represents a class that handles a background thread work towards registered subscribers.
    /// This class is based on the reactive pattern.
    /// </summary>
    /// <typeparam name="T">An instance of type T is what will be emitted to the subscribers </typeparam>
    public abstract class Observable<T> : IAlarmObservable<T>
    {
        [NotNull]
        protected ILogger Logger;
        private readonly IObservableExecution _observableExecution;

        [NotNull]
        protected HashSet<IObserver<T>> Observers;
        protected readonly object LockObserverCollectionObject = new object();

        private bool _disposed;

        protected Observable(
            [NotNull] ILogger logger,
            [NotNull] IObservableExecution observableExecution)
        {
            logger.NullCheck(nameof(logger));
            observableExecution.NullCheck(nameof(observableExecution));

            Logger = logger;
            _observableExecution = observableExecution;

            IsRunning = false;
            Observers = new HashSet<IObserver<T>>();
        }

        protected CancellationToken CancellationToken => _observableExecution.CancellationToken;

        /// <summary>
        /// Gets if this observable is running
        /// </summary>
        public bool IsRunning { get; private set; }

        /// <summary>
        /// Adds an observer that will get asynchronously decriptions sent to it
        /// </summary>
        /// <param name="observer">the class implementing the observer interface</param>
        /// <returns>a disposable allowing to unsubscribe</returns>
        public IDisposable Subscribe(IObserver<T> observer)
        {
            // The set rejects duplicates, so subscribing the same observer twice keeps one entry
            // and the first unsubscriber removes it for both.
            lock (LockObserverCollectionObject)
            {
                Observers.Add(observer);
            }

            return new Unsubscriber<T>(Unubscribe, observer);
        }

        /// <summary>
        /// Disposes his instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the instance
        /// </summary>
        /// <param name="disposing">true if disposing all managed resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first call with disposing true does the work; later calls, and calls with
            // disposing false, do nothing.
            if (disposing && !_disposed)
            {
                _disposed = true;

                IsRunning = false;
                _observableExecution.Dispose();
            }
        }

        /// <summary>
        /// Execute the observable for the subscribers
        /// </summary>
        public void Start()
        {
            // Start is idempotent while running; IsRunning is only cleared when the polling task
            // finishes or the instance is disposed.
            if (IsRunning)
            {
                return;
            }

            IsRunning = true;

            var executionAction = new Action(
                () =>
                    {
                        // Checked on every pass, so with no subscribers the loop keeps running on
                        // its delay but skips the query until someone subscribes.
                        if (HasObservers())
                        {
                            // Catching here keeps one failed query from ending the loop, because
                            // an exception escaping the action would fault the polling task and
                            // stop all later passes.
                            try
                            {
                                ExecuteQueryTask();
                            }
                            catch (Exception ex)
                            {
                                Logger.LogError("Worker thread failed execute query task: {ExceptionMessage}. Exception: {Exception} ", ex.Message, ex);
                            }
                        }
                    });

            // The continuation is passed the cancellation token, so after disposal it may never
            // run and IsRunning is then not reset by it; Dispose sets it to false itself.
            _observableExecution
                .RunAsync(executionAction)
                .ContinueWith(HandleTaskFinished, CancellationToken);
        }

        /// <summary>
        /// Handles the result of the execution task
        /// </summary>
        /// <param name="completedTask">The task that has finished the execution</param>
        private void HandleTaskFinished(Task completedTask)
        {
            // Faults are logged, not rethrown, and IsRunning is reset either way so Start can be
            // called again.
            if (completedTask.IsFaulted && completedTask.Exception != null)
            {
                var exception = completedTask.Exception.GetBaseException();
                Logger.LogError("Worker thread failed executing: {ExceptionMessage}. Exception: {Exception} ", exception.Message, exception);
            }

            IsRunning = false;
        }

        private bool HasObservers()
        {
            bool hasObservers;
            // The lock makes the check consistent with concurrent Subscribe and unsubscribe calls
            // on the observer set.
            lock (LockObserverCollectionObject)
            {
                hasObservers = Observers.Any();
            }
            return hasObservers;
        }

        private void Unubscribe(IObserver<T> observer)
        {
            // Removing an observer that is not present does nothing, so disposing an unsubscriber
            // twice is harmless.
            lock (LockObserverCollectionObject)
            {
                Observers.Remove(observer);
            }
        }

        protected abstract void ExecuteQueryTask();
    }
}
