/*
 * Marker placed before the first line of a transaction, carrying that line's timestamp and LineId.
 */
using System;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    internal sealed class StartTransactionViewModel: TransactionItemViewModel
    {
        public StartTransactionViewModel(DateTime timestamp, long lineId) : base(timestamp, lineId)
        {
            
        }
    }
}
