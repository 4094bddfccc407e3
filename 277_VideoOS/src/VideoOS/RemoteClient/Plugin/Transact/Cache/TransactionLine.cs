/*
 * Holds one line of receipt text with a running line id, its 1-based position within its
 * transaction as OfflineFile.Read assigns them, its time, and links to its transaction and
 * neighbouring lines; Next stays null until the following line is created.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.Transact.Cache
{
    public class TransactionLine
    {
        public int LineId { get; set; }
        public int LineNumber { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Text { get; set; }
        public Transaction Parent { get; set; }
        public TransactionLine Previous { get; set; }
        public TransactionLine Next { get; set; }

        public TransactionLine(int lineId, int lineNumber, string text, DateTime timeStamp, Transaction parent, TransactionLine previous)
        {
            LineId = lineId;
            LineNumber = lineNumber;
            Text = text;
            TimeStamp = timeStamp;
            Parent = parent;
            Previous = previous;
            Next = null;
        }
    }
}
