using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Raised when a service has been approved for communication.
    /// </summary>
    public class ServiceConnectionOnlineEventArgs : EventArgs
    {
        public ServiceConnectionOnlineEventArgs(Guid serviceId)
        {
            ServiceId = serviceId;
        }

        public Guid ServiceId { get; }
    }

    /// <summary>
    /// Raised when a service is considered unable to communicate.
    /// </summary>
    public class ServiceConnectionOfflineEventArgs : EventArgs
    {
        public ServiceConnectionOfflineEventArgs(Guid serviceId)
        {
            ServiceId = serviceId;
        }

        public Guid ServiceId { get; }
    }

    /// <summary>
    /// Raised when communication with the server broke between attempts, with the reason.
    /// </summary>
    public class ServerCommunicationBrokenEventArgs : EventArgs
    {
        public ServerCommunicationBrokenEventArgs(ServerCommunicationBrokenReason reason, Guid serviceId)
        {
            Reason = reason;
            ServiceId = serviceId;
        }

        public ServerCommunicationBrokenReason Reason { get; }

        public Guid ServiceId { get; }
    }
}
