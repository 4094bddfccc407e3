/*
 * Turns transaction lines into receipt items and wraps each transaction in start and end markers;
 * items are produced lazily as the caller enumerates.
 */
using System.Collections.Generic;
using VideoOS.Platform.Transact.Services.DataContracts;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    public class TransactionViewModelFactory
    {

        internal static IEnumerable<TransactionItemViewModel> FromTransactionLines(IEnumerable<TransactionLine> transactionLines, TransactionLine previousLine = null)
        {
            foreach (var transactionLine in transactionLines)
            {
                // A line opens a transaction if it is flagged first, follows a last line, or has a
                // TransactionId that differs from the previous one with both nonzero, so 0 never
                // counts as a change.
                var isFirstLine = transactionLine.IsFirstLine || PreviousLineWasLast(previousLine) || TransactionIdentifierHasChangedAndNoneAreZero(previousLine, transactionLine);

                // An unclosed previous transaction gets an end marker with the previous line's
                // timestamp and LineId. Example: A (tx 1, first), B (tx 1), C (tx 2) yield Start
                // A, A, B, End B, Start C, C.
                if (isFirstLine && previousLine != null && !previousLine.IsLastLine)
                {
                    yield return new EndTransactionViewModel(previousLine.LineTimestamp, previousLine.LineId);
                }

                if (isFirstLine)
                {
                    yield return new StartTransactionViewModel(transactionLine.LineTimestamp, transactionLine.LineId);
                }

                yield return CreateTransactionLineViewModel(transactionLine);

                if (transactionLine.IsLastLine)
                {
                    yield return new EndTransactionViewModel(transactionLine.LineTimestamp, transactionLine.LineId);
                }

                // previousLine starts as the caller's last line, which lets live polling continue
                // a transaction across batches.
                previousLine = transactionLine;
            }
        }

        private static TransactionLineViewModel CreateTransactionLineViewModel(TransactionLine transactionLine)
        {
            return new TransactionLineViewModel(transactionLine.Content, transactionLine.LineTimestamp,
                transactionLine.LineId);
        }

        private static bool PreviousLineWasLast(TransactionLine previousLine)
        {
            return previousLine != null && previousLine.IsLastLine;
        }

        private static bool TransactionIdentifierHasChangedAndNoneAreZero(TransactionLine previousLine, TransactionLine transactionLine)
        {
            return previousLine != null &&
                   transactionLine.TransactionId != previousLine.TransactionId &&
                   transactionLine.TransactionId != 0 && previousLine.TransactionId != 0;
        }
    }
}
