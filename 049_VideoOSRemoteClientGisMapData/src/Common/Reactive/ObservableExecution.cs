using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Common.Reactive
{
    /// <summary>
    /// A class for running an execution delayed.
    /// </summary>
    public class ObservableExecution : IObservableExecution
    {
        private bool _disposed;
        private readonly ILogger _logger;
        private readonly int _millisecondsDelay;
        private readonly CancellationTokenSource _sourceCancellationTokenSource;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">The logger for logging purposes.</param>
        /// <param name="millisecondsDelay">The number of milliseconds to delay the execution.</param>
        public ObservableExecution([NotNull] ILogger logger, int millisecondsDelay = 3000)
        {
            logger.NullCheck(nameof(logger));

            _logger = logger;
            // The delay defaults to 3000 ms between passes; it is not validated here, and
            // Task.Delay accepts -1 for an infinite wait and throws on other negative values.
            _millisecondsDelay = millisecondsDelay;
            _sourceCancellationTokenSource = new CancellationTokenSource();
            CancellationToken = _sourceCancellationTokenSource.Token;
        }

        /// <summary>
        /// Gets the cancellation token src. By using this the async work can be cancelled.
        /// </summary>
        public CancellationToken CancellationToken { get; }

        /// <summary>
        /// Runs the provided execution action delayed.
        /// </summary>
        /// <param name="executionAction">The action that will be executied delayed.</param>
        /// <returns>A task.</returns>
        public async Task RunAsync(Action executionAction)
        {
            // The action runs first and the delay comes after it, so the first pass happens right
            // away and later passes are spaced by the delay plus the time the action takes.
            var task = Task.Run(
                async () =>
                    {
                        // Cancelling the token ends the loop either at this check or by cancelling
                        // the pending delay, which makes the delay throw and ends the task as
                        // cancelled rather than faulted.
                        while (!CancellationToken.IsCancellationRequested)
                        {
                            // An exception thrown by the action leaves the loop and faults the
                            // task; HandleUnexpectedException then logs it.
                            executionAction();

                            await Task.Delay(
                                _millisecondsDelay,
                                CancellationToken);
                        }
                    },
                CancellationToken).ContinueWith(
                HandleUnexpectedException,
                CancellationToken);

            // Awaits the logging continuation, not the loop itself, so a fault in the loop is
            // logged here and not rethrown to the caller.
            await task;
        }

        /// <summary>
        /// Disposes the runner of the observable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Checks if the task has failed and logging the error
        /// </summary>
        /// <param name="task">the task to be checked</param>
        private void HandleUnexpectedException(Task task)
        {
            if (task.IsFaulted && task.Exception != null)
            {
                var exception = task.Exception.GetBaseException();
                _logger.LogError("Worker thread failed executing: {ExceptionMessage}. Exception: {Exception} ", exception.Message, exception);
            }
        }

        /// <summary>
        /// The dispose implementation that will cancel the task that is waiting
        /// </summary>
        /// <param name="disposing">a indication that this class is disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                // cancels the Task that is waiting for the delay
                _sourceCancellationTokenSource.Cancel();
                // Cancel runs before Dispose so the waiting delay is released; the token held in
                // CancellationToken keeps reporting cancellation after the source is disposed.
                _sourceCancellationTokenSource.Dispose();
            }
        }
    }
}
