using System;

namespace VideoOS.Utilities.Configuration
{
    /// <summary>
    /// This type provides access to the configuration settings for a OpenId basic service.
    /// </summary>
    public interface IOpenIdServiceConfiguration
    {
        /// <summary>
        /// Base address of the service. 
        /// </summary>
        /// <exception cref="ArgumentException">If the address is not valid.</exception>
        /// <exception cref="InvalidOperationException">If no base address is configured for the service.</exception>
        Uri BaseAddress { get; set; }

        /// <summary>
        /// OpenId Authorization Server Uri
        /// </summary>
        Uri AuthorizationServerAddress { get; set; }

        /// <summary>
        /// Base address of the Management Server.
        /// </summary>
        /// <exception cref="ArgumentException">If the address is not valid.</exception>
        Uri ManagementServerAddress { get; set; }

        /// <summary>
        /// Indication wether to require Https.
        /// </summary>
        /// <exception cref="ArgumentException">If the address is not valid.</exception>
        /// <exception cref="InvalidOperationException">If no dataCollector endpoint is configured for the service.</exception>
        bool RequireHttps { get; set; }
    }
}
