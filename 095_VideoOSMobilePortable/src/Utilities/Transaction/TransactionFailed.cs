using System;
// @tag transaction;Error message about failed transaction;transaction message;

namespace VideoOS.Mobile.Portable.Utilities.Transaction
{
    /// <summary>
    /// Holds the step that failed and the exceptions gathered while running or rolling back.
    /// </summary>
    public class TransactionFailed : ITransactionFailed
    {
        /// <inheritdoc />
        public AggregateException Exception { get; set; }
        
        /// <inheritdoc />
        public ITransactionStep Step { get; set; }
    }
}
