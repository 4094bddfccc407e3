/*
 * Shows one whole transaction rather than following a time: play and stop do nothing, MaxItems is
 * 0, and user selection is off, so the view keeps restoring the line chosen here.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.Platform;
using VideoOS.Transact.ClientPlugin.DataAccess;
using VideoOS.Transact.ClientPlugin.Export;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    public class TransactionReceiptViewModel : ReceiptViewModel
    {
        private readonly ITransactionDataAccess _transactionDataAccess;

        public override VerticalAlignment VerticalAlignment => VerticalAlignment.Top;

        public override bool AllowUserSelection => false;

        public override Guid SourceId => Guid.Empty;

        public TransactionReceiptViewModel(ITransactionDataAccess transactionDataAccess) : base(0)
        {
            _transactionDataAccess = transactionDataAccess;
        }

        public override Task PlayAsync()
        {
            return Task.FromResult(0);
        }

        public override Task StopAsync()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// Replaces the items with the transaction's lines and markers, then selects the line item
        /// with the given LineId; markers sharing that LineId are skipped, and if no line matches
        /// the selection is left unchanged.
        /// </summary>
        public async Task SetTransaction(Guid sourceId, long transactionId, long lineId)
        {
            var transaction = await _transactionDataAccess.GetTransactionAsync(sourceId, transactionId, CancellationToken.None);
            var lines = TransactionViewModelFactory.FromTransactionLines(transaction);
            TransactionItems.Clear();
            lines.ForEach(i=>TransactionItems.Add(i));

            var selectLine = TransactionItems.FirstOrDefault(i => i.LineId == lineId && i is TransactionLineViewModel);
            if (selectLine != null)
            {
                ChangingSelectedItemFromCode = true;
                LastItemSelectedFromCode = selectLine;
                SelectedItem = selectLine;
                ChangingSelectedItemFromCode = false;
            }
        }
    }
}
