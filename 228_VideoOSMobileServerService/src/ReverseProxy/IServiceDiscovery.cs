using System;

namespace VideoOS.Mobile.ReverseProxy
{
    /// <summary>
    /// Tells a <see cref="ReverseProxy"/> where the service it forwards to is found now.
    /// </summary>
    public interface IServiceDiscovery
    {
        /// <summary>
        /// The address of the service, or null while none is known.
        /// </summary>
        Uri GetServiceUri();
    }
}
