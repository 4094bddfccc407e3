using System;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Provides data for the ClientError event of a SmartClientClient.  
    /// </summary>
    public class ClientErrorEventArgs : EventArgs
    {
        public ClientErrorEventArgs() { }

        /// <summary>
        /// Wraps an exception raised on the client side.
        /// </summary>
        public ClientErrorEventArgs(Exception clientException)
        {
            ClientException = clientException;
        }

        /// <summary>
        /// Client Exception.
        /// </summary>
        public Exception ClientException { get; set; }
    }
}
