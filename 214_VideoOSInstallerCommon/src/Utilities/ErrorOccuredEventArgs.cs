/*
 * Event data that carries one exception, settable after construction, to handlers of an error
 * event.
 */
using System;

namespace VideoOS.Installer.Common.Utilities
{
    public class ErrorOccuredEventArgs : EventArgs
    {
        public Exception Exception { get; set; }

        public ErrorOccuredEventArgs(Exception ex)
        {
            Exception = ex;
        }
        
    }

}
