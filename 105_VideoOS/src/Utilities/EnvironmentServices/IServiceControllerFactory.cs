using System;

namespace VideoOS.Utilities.EnvironmentServices
{
    /// <summary>
    /// Factory class to create <see cref="IServiceControllerService"/> instances.
    /// </summary>
    [CLSCompliant(true)]
    [Obsolete("Use type from VideoOS.Common.EnvironmentServices package")]
    public interface IServiceControllerFactory
    {
        /// <summary>
        /// Creates instance of <see cref="IServiceControllerService"/> for the service with the given
        /// name.
        /// </summary>
        /// <param name="serviceName"> Name of the service managed by the <see cref="IServiceControllerService"/> instance. </param>
        /// <returns> Instance of <see cref="IServiceControllerService"/> required by the caller. </returns>
        IServiceControllerService Create(string serviceName);
    }
}
