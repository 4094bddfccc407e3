using System;
using VideoOS.RemoteClient.Plugin.Transact.Cache;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// The EventArgs class used for sending events when receipts widget has moved to a new matched line.
    /// 
    /// @remarks This class is used by classes external to the plugin.
    /// </summary>
    public class GotoMatchEventArgs : EventArgs
    {
        /// <summary>
        /// The matched line the receipts widget has just moved to; set once at construction.
        /// </summary>
        internal TransactionLine Line { get; private set; }
        internal GotoMatchEventArgs(TransactionLine line)
        {
            Line = line;
        }
    }
}
