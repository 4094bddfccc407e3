/*
 * Declares the WCF contract of a concurrent-use registry. A caller registers one license use and
 * gets an id, refreshes or removes that use by the id, and lists the uses that match a plugin id
 * and a license type.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Platform.License;

namespace LicenseService.Background
{
    /// <summary>
    /// Interface for the license web service.
    /// </summary>
    [ServiceContract]
    public interface ILicenseService
    {
        [OperationContract]
        Guid RegisterConcurrentUse(ConcurrentLicenseUsed concurrentLicenseUsed);

        [OperationContract]
        void ReRegisterConcurrentUse(Guid registerId);

        [OperationContract]
        void UnRegisterConcurrentUse(Guid registerId);

        [OperationContract]
        List<ConcurrentLicenseUsed> GetConcurrentLicenses(Guid pluginId, string licenseType);
    }
}
