/*
 * Handles licensing and system settings. It checks a permission for an action id, reads license
 * information as XML or as a license document, reads the DRARIVEL license item, and reads or sets
 * system settings by id. A license can be activated through a Task from a username and password,
 * updated from license bytes with owner XML and site data, or requested as bytes.
 */
using System.Threading.Tasks;
using VideoOS.Common.Interfaces.Licensing;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal interface ILicenseDataRepository
    {
        /// <summary>
        /// Returns void, so a missing permission can only be signaled by an exception.
        /// </summary>
        void HasPermission(
            IGeminiRequestContext requestContext,
            string actionId);

        string GetLicenseInformationXml();

        ILicenseDocument QueryLicenseDocument(
            IGeminiRequestContext requestContext);

        string QueryDRARIVELLicenseItem(
            IGeminiRequestContext requestContext);

        /// <summary>
        /// Gets the serverId of this management server.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>Returns the serverId of the management service.</returns>
        string GetServerId(
            IGeminiRequestContext requestContext);

        string QuerySystemSetting(
            IGeminiRequestContext requestContext,
            string id);

        bool SetSystemSetting(
            IGeminiRequestContext requestContext,
            string id,
            string value);

        Task CreateLicenseActivateTask(
            IGeminiRequestContext requestContext,
            string username,
            string password);

        void UpdateLicense(
            IGeminiRequestContext requestContext,
            byte[] license,
            string ownerXml,
            string siteInformation);

        byte[] RequestLicense();

        System.Version GetVersion(IGeminiRequestContext requestContext);
    }
}
