/*
 * Declares two disposable component contracts, one that records an integration registration and
 * one that reads and writes license data, so each instance can be released with a using block.
 */
using System;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Authentication;
using VideoOS.Management.Server.DataComponents;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    internal interface IIntegrationRegistrationsComponent : IDisposable
    {
        /// <summary>
        /// The integration arrives both as an instance string and as a Guid, with
        /// allowIntegrationRegistration as a separate flag, and the call returns nothing.
        /// </summary>
        void CreateIntegrationRegistration(string instanceId,
                                            Guid integrationId,
                                            VideoOS.WebService.Common.ServerCommandService.IntegrationType integrationType,
                                            string integrationVersion,
                                            string integrationName,
                                            string manufacturerName,
                                            bool allowIntegrationRegistration);
    }

    internal interface ILicenseComponent : IDisposable
    {
        DateTime QueryLicenseModifiedTime();
        ILicenseDocument QueryLicenseDocument();
        ILicenseInfo QueryLicenseItemById(Guid id);
        /// <summary>
        /// Takes the item id, the last-modified time the caller holds for that item, and the new
        /// raw bytes.
        /// </summary>
        void SafelyAddOrUpdateLicenseItem(Guid id, DateTime previousLastModified, byte[] data);
    }
}
