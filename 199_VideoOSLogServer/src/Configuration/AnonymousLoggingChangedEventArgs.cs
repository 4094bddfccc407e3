using System;

namespace VideoOS.LogServer.Configuration
{
    /// <summary>
    /// Contains changed information for AnonymousLoggingChanged event handler.
    /// </summary>
    public class AnonymousLoggingChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Property containing current status of the anonymous logging, which was modified by a user.
        /// </summary>
        public bool Enabled { get; set; }
    }
}
