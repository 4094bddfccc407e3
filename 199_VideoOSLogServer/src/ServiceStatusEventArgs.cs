/*
 * Carries the status text that Service's StatusChanged event hands to the window view model.
 */
using System;

namespace VideoOS.LogServer
{
    internal class ServiceStatusEventArgs : EventArgs
    {
        public string StatusText { get; }

        public ServiceStatusEventArgs(string statusText)
        {
            StatusText = statusText;
        }
    }
}
