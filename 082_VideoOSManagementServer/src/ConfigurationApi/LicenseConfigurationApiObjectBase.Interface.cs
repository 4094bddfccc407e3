/*
 * Declares what the license configuration code needs from its data source: permission checks,
 * license information and the license document, reading and writing system settings, activating,
 * updating and requesting a license, and the server id and version.
 */
using System;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.ServerLog;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Exceptions;
using VideoOS.Management.Server.ConfigurationApi.Helpers;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform;
using VideoOS.Server.Webservice.Shared;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal interface ILicenseDataRepository
    {
        void HasPermission(IGeminiRequestContext requestContext, string actionId);

        string GetLicenseInformationXml();

        ILicenseDocument QueryLicenseDocument(IGeminiRequestContext requestContext);

        string QueryDRARIVELLicenseItem(IGeminiRequestContext requestContext);

        string GetServerId(IGeminiRequestContext requestContext);

        string QuerySystemSetting(IGeminiRequestContext requestContext, string id);

        bool SetSystemSetting(IGeminiRequestContext requestContext, string id, string value);

        /// <summary>
        /// The returned Task is not System.Threading.Tasks.Task, because that namespace is not
        /// imported here. It is the activation task handed back for the given user name and
        /// password.
        /// </summary>
        Task CreateLicenseActivateTask(IGeminiRequestContext requestContext, string username, string password);

        void UpdateLicense(IGeminiRequestContext requestContext, byte[] license, string ownerXml, string siteInformation);

        byte[] RequestLicense();

        Version GetVersion(IGeminiRequestContext requestContext);
    }
}
