/*
 * One receipt line with its text; the playback and transaction receipts select only items of this
 * type.
 */
using System;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    internal sealed class TransactionLineViewModel: TransactionItemViewModel
    {
        public string Content { get; private set; }
        public TransactionLineViewModel(string content, DateTime timestamp, long lineId) : base(timestamp, lineId)
        {
            Content = content;
        }
        
    }
}
