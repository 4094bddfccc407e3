using System;

namespace VideoOS.RemoteClient.ServiceChannel.GenericClient
{
    /// <summary>
    /// Provides data for the ServerError event of a SmartClientClient.  
    /// </summary>
    public class ServerErrorEventArgs : EventArgs
    {
        public ServerErrorEventArgs() { }    

        /// <summary>
        /// Carries a fault the server reported.
        /// </summary>
        public ServerErrorEventArgs(SCHServiceRef.RemoteClientFaultException serverException)
        {
            FaultException = serverException;
        }

        /// <summary>
        /// Remote Client Fault Exception Reference.
        /// </summary>
        public SCHServiceRef.RemoteClientFaultException FaultException { get; set; } 
    }
}
