/*
 * Event data that passes the exception from a failed connection to its handlers; it is read-only
 * after construction.
 */
using System;

namespace VideoOS.UI.Common.Forms
{
    internal sealed class ConnectionErrorEventArgs : EventArgs
    {
        Exception _exception;

        internal ConnectionErrorEventArgs(Exception ex)
        {
            _exception = ex;
        }

        public Exception Exception
        {
            get { return _exception;}
        }
        
    }
}
