/*
 * Runs the steps in list order; when a step ends with Failed, the steps before it are rolled back
 * in reverse order. Execute returns the largest TransactionResult seen. FailedExecution and
 * FailedRollback record the failing step and the collected exceptions. These records belong to the
 * instance and are not cleared between calls, so a second Execute can leave values from the first
 * in place.
 */
using System;
using System.Linq;
using System.Collections.Generic;
// @tag transaction;An atomic process, which consists of several steps;transaction;
namespace VideoOS.Mobile.Portable.Utilities.Transaction
{
    /// <inheritdoc />
    public class Transaction : ITransaction
    {
        /// <inheritdoc cref="Transaction" />
        public Transaction()
        { }

        /// <inheritdoc cref="ITransaction.Steps"/>
        public List<ITransactionStep> Steps { get; } = new List<ITransactionStep>();

        /// <summary>
        /// The explicit interface view returns the same list, so steps added through either view
        /// are executed.
        /// </summary>
        ICollection<ITransactionStep> ITransaction.Steps => Steps;

        private readonly TransactionFailed _failedExecution = new TransactionFailed();
        private readonly TransactionFailed _failedRollback = new TransactionFailed();

        /// <inheritdoc />
        public TransactionResult Execute()
        {
            List<TransactionResult> executionResult = new List<TransactionResult>();
            List<Exception> exceptions = new List<Exception>();

            var index = 0;
            while (index < Steps.Count)
            {
                var step = Steps[index];
                try
                {
                    // A Failed value returned by a step is handled the same as a caught failure:
                    // the loop stops and rollback starts.
                    executionResult.Add(step.Action());
                }
                catch (Exception ex)
                {
                    // A throw from a step without StopActionOnFail counts as Error, which does not stop
                    // the loop or trigger rollback. Only Failed does that.
                    executionResult.Add(step.StopActionOnFail ? TransactionResult.Failed : TransactionResult.Error);
                    Log.Logger.Instance.Log(Log.LogContent.Error, $"{nameof(Transaction)}.{nameof(Execute)}()", ex.Message);
                    exceptions.Add(ex);
                }

                // Check status not on empty
                var status = executionResult.Last();
                // Only Failed ends the loop; every other result continues to the next step.
                if (TransactionResult.Failed == status)
                {
                    _failedExecution.Step = step;
                    // 1 minus, becuse current step cannot be rollbacked.
                    this.Rollback(index - 1);
                    // The steps after the failing one never run, and rollback has already finished
                    // when the loop exits.
                    break;
                }
                index++;
            }

            if (exceptions.Any())
            {
                // The exceptions from every step that threw, including steps that did not stop the
                // run, are wrapped together even when no step failed.
                _failedExecution.Exception = new AggregateException(exceptions);
            }

            // The largest enum value wins. With no steps the result list is empty, and Max throws
            // InvalidOperationException.
            return executionResult.Max();
        }

        /// <summary>
        /// Walks from startIndex down to 0; a startIndex of -1, which occurs when the first step
        /// fails, does nothing.
        /// </summary>
        private void Rollback(int startIndex)
        {
            for (int i = startIndex; i >= 0; i--)
            {
                ITransactionStep step = this.Steps[i];
                // Starts as Ok, so only a Failed result, returned or mapped from a throw, stops
                // the walk.
                TransactionResult rollbackResult = TransactionResult.Ok;
                try
                {
                    rollbackResult = step.Rollback();
                }
                catch (Exception exceptionInternal)	
                {
                    // The mapping is the reverse of Execute: a throwing step with StopActionOnFail
                    // gives Error and the walk continues, while one without it gives Failed and
                    // the walk stops.
                    rollbackResult = step.StopActionOnFail ? TransactionResult.Error : TransactionResult.Failed;
                    VideoOS.Mobile.Portable.Log.Logger.Instance.Log(Log.LogContent.Error, $"{nameof(Transaction)}.{nameof(Rollback)}()", exceptionInternal.Message);
                    // Each throw replaces the previous value, so only the latest rollback
                    // exception is kept.
                    _failedRollback.Exception = new AggregateException(new Exception[] { exceptionInternal });
                }
                
                if (TransactionResult.Failed == rollbackResult)
                {
                    _failedRollback.Step = step;
                    // Steps below the failing one are not rolled back.
                    return;
                }
            }
        }

        /// <inheritdoc />
        public ITransactionFailed FailedExecution { get => _failedExecution; }

        /// <inheritdoc />
        public ITransactionFailed FailedRollback => _failedRollback;
    }
}
