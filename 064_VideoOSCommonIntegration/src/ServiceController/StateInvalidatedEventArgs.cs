/*
 * Event data carrying the exception that caused a poll to invalidate the cache.
 */
using System;

namespace VideoOS.Common.Integration.ServiceController
{
    public class StateInvalidatedEventArgs : EventArgs
    {
        readonly Exception _exception;
        public StateInvalidatedEventArgs(Exception ex)
        {
            _exception = ex;
        }
    }
}
