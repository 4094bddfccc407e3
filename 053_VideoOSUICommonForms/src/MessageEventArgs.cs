/*
 * Event data carrying one DatabaseErrors value, fixed at construction and only readable by
 * handlers.
 */
using System;

namespace VideoOS.UI.Common.Forms
{
    internal class MessageEventArgs : EventArgs
    {
        public DatabaseErrors DatabaseErrors { get; private set; }

        internal MessageEventArgs(DatabaseErrors databaseErrors)
        {
            DatabaseErrors = databaseErrors;
        }
    }
}
