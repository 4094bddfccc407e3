using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// Service contract for registering concurrent use of licenses.
    /// </summary>
    [ServiceContract]
    public interface ILicenseService
    {
        /// <summary>
        /// Register a concurrent use of a license.
        /// </summary>
        /// <param name="concurrentLicenseUsed">The license use to register.</param>
        /// <returns>Id of the registration.</returns>
        [OperationContract]
        Guid RegisterConcurrentUse(ConcurrentLicenseUsed concurrentLicenseUsed);

        /// <summary>
        /// Renew a registration.
        /// </summary>
        /// <param name="registerId">Id of the registration.</param>
        [OperationContract]
        void ReRegisterConcurrentUse(Guid registerId);

        /// <summary>
        /// Remove a registration.
        /// </summary>
        /// <param name="registerId">Id of the registration.</param>
        [OperationContract]
        void UnRegisterConcurrentUse(Guid registerId);

        /// <summary>
        /// Get the concurrent license uses of a plugin and license type.
        /// </summary>
        /// <param name="pluginId">Id of the plugin.</param>
        /// <param name="licenseType">Type of license.</param>
        /// <returns>The registered license uses.</returns>
        [OperationContract]
        List<ConcurrentLicenseUsed> GetConcurrentLicenses(Guid pluginId, string licenseType);
    }
}
