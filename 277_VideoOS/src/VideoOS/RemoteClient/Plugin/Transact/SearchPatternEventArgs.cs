using System;
using System.Collections.Generic;
using ReceiptTest;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// The EventArgs class used for sending events when receipts widget patterns has been set.
    /// 
    /// @remarks This class is used by classes external to the plugin.
    /// </summary>
    public class SearchPatternEventArgs : EventArgs
    {
        /// <summary>
        /// The initial empty list is discarded by the constructor, which stores the caller's list
        /// by reference rather than a copy.
        /// </summary>
        internal List<SearchPattern> _patterns = new List<SearchPattern>();
        internal SearchPatternEventArgs(List<SearchPattern> patterns)
        {
            _patterns = patterns;
        }
    }
}
