using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Represents connection status of a specific service connection.
    /// </summary>
    public interface IServiceConnectionStatus
    {
        /// <summary>
        /// Indicate communication status has been confirmed against the current service.
        /// </summary>
        void CommunicationConfirmed();

        /// <summary>
        /// Indicate communication error against the current service.
        /// </summary>
        void CommunicationError();

        /// <summary>
        /// Indicate authentication error against the current service.
        /// </summary>
        void AuthenticationError();

        /// <summary>
        /// Indicate endpoint was not found against the current service.
        /// </summary>
        void EndpointNotFound();

        /// <summary>
        /// Indicate invalid certificate error against the current service.
        /// </summary>
        void InvalidCertificate();

        /// <summary>
        /// Whether or not to check if connection has timed out.
        /// </summary>
        void CheckTimeout();

        /// <summary>
        /// Gets or sets the timeout before automatically going offline.
        /// </summary>
        TimeSpan Timeout { get; set; }

        /// <summary>
        /// Gets raised whenever a service has been approved for communication.
        /// </summary>
        event EventHandler<ServiceConnectionOnlineEventArgs> ServiceOnline;

        /// <summary>
        /// Gets raised whenever a service has been considered to be unable to communicate.
        /// </summary>
        event EventHandler<ServiceConnectionOfflineEventArgs> ServiceOffline;
        
        /// <summary>
        /// Gets raised whenever a communication has been considered to be broken in between communication attempts.
        /// </summary>
        event EventHandler<ServerCommunicationBrokenEventArgs> CommunicationBroken;
    }
}
