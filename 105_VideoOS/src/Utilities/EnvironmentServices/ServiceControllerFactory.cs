using System;

namespace VideoOS.Utilities.EnvironmentServices
{
    /// <summary>
    /// Factory for <see cref="ServiceControllerService"/>
    /// </summary>
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    public class ServiceControllerFactory : IServiceControllerFactory
    {
        /// <param name="serviceName">The name used by the system to identify this service.</param>
        /// <returns>A new instance of <see cref="ServiceControllerService"/></returns>
        public IServiceControllerService Create(string serviceName)
        {
            // The caller owns the returned instance and must dispose it.
            return new ServiceControllerService(serviceName);
        }
    }
}
