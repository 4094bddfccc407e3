/*
 * A transaction holds a collection of steps, runs them through Execute, and exposes which step
 * failed during execution or during rollback.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.Utilities.Transaction
{
    public interface ITransaction
    {
        ITransactionFailed FailedExecution { get; }
        ITransactionFailed FailedRollback { get; }
        ICollection<ITransactionStep> Steps { get; }
        TransactionResult Execute();
    }
}
