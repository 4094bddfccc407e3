using System;
using System.Linq;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// Event fired when a problem has been occured with the background task that is fetching messages from the service channel
    /// Event types (enum values) and meaning:
    /// Running - The background task is now running or running again.
    /// RunningError - The query for service channel messages from the server failed with some error message - error will be shown with the next event.
    /// Stopped - The query for messages has been stopped by StopMessageCheck() or similar call.
    /// </summary>
    public class ErrorRecievedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the state message; its TypeOfError tells the meaning, as listed above, and the
        /// message may be carried by a later event.
        /// </summary>
        public ErrorRecievedEventArgs(ServiceChannelErrorRecievedMessage message)
        {
            RecievedMessage = message;
        }
        public ServiceChannelErrorRecievedMessage RecievedMessage { get; }
    }
}
