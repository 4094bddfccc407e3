/*
 * Groups the lines of one receipt transaction in reading order and links transactions into a
 * doubly linked chain through Previous and Next. FirstLine and LastLine return null for a
 * transaction with no lines instead of throwing. The constructor sets only Previous, so whoever
 * creates the following transaction sets Next, as OfflineFile.Read does.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Plugin.Transact.Cache
{
    public class Transaction
    {
        public int TransactionId { get; private set; }
        public List<TransactionLine> Lines { get; set; }
        public Transaction Previous { get; set; }
        public Transaction Next { get; set; }

        public TransactionLine FirstLine
        {
            get
            {
                if (Lines.Count > 0)
                {
                    return Lines[0];
                }
                else
                {
                    return null;
                }
            }
        }
        public TransactionLine LastLine
        {
            get
            {
                if (Lines.Count > 0)
                {
                    return Lines[Lines.Count - 1];
                }
                else
                {
                    return null;
                }
            }
        }

        public Transaction(int transactionId, Transaction previous)
        {
            TransactionId = transactionId;
            Lines = new List<TransactionLine>();
            Previous = previous;
        }
    }
}
