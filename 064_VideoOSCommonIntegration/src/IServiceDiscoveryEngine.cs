using System;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Provide top-level interface to the discovery engine.
    /// </summary>
    public interface IServiceDiscoveryEngine
    {
        /// <summary>
        /// Convenience method for reporting, a known-to-be-working connection against a specific service..
        /// </summary>
        /// <param name="serviceId"></param>
        void CommunicationConfirmed(Guid serviceId);

        /// <summary>
        /// Convenience method for reporting, a known-to-be-broken connection against a specific service..
        /// </summary>
        /// <param name="serviceId"></param>
        void CommunicationError(Guid serviceId);
    }
}
