using System;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    /// <summary>
    /// Marker item shown as a separator after a transaction.
    /// </summary>
    internal sealed class EndTransactionViewModel : TransactionItemViewModel
    {
        public EndTransactionViewModel(DateTime timestamp, long lineId) : base(timestamp, lineId)
        {
        }
    }
}
