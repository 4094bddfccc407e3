using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Represents a service for providing connection status to services.
    /// </summary>
    public interface IServiceConnectionStatusProvider
    {
        /// <summary>
        /// Attempts to retrieve a specific service based on a specified service id.
        /// </summary>
        /// <param name="serviceId">Service id.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"><paramref name="serviceId"/> was empty.</exception>
        IServiceConnectionStatus GetService(Guid serviceId);

        /// <summary>
        /// Returns all services known to this user.
        /// </summary>
        IServiceConnectionStatus[] GetServices();
    }
}
