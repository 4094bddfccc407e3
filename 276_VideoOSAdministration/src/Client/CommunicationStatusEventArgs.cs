using System;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Event Status Event arguments
    /// </summary>
    public class CommunicationStatusEventArgs : EventArgs
    {
        /// <summary>
        /// is the client connected to the server (true) or disconnected (false)
        /// </summary>
        public bool Connected { get; set; }
        /// <summary>
        /// are we receiving data
        /// </summary>
        public bool IncomingData { get; set; }

        /// <summary>
        /// Creates a new instance of the CommunicationStatusEventArgs class
        /// </summary>
        /// <param name="connected"></param>
        /// <param name="incomingData"></param>
        public CommunicationStatusEventArgs(bool connected, bool incomingData)
        {
            // The two flags are stored as passed and never checked against each other, so
            // Connected true with IncomingData false is a valid combination.
            Connected = connected;
            IncomingData = incomingData;
        }
    }
}
