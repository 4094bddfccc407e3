/*
 * Builds a configuration item for an LPR license plate list at a path under a parent path,
 * exposing the given method ids.
 */
using VideoOS.ConfigurationAPI;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.Management.Server.ConfigurationApi.BusinessObjects.LprMatchList.Builders
{
    internal interface IConfigurationItemBuilder
    {
        /// <summary>
        /// Same as Build but also receives the list's plates, which it carries as the registration
        /// property.
        /// </summary>
        ConfigurationItem BuildWithRegistrationProperty(
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath,
            LicensePlateList list,
            LicensePlateInfo[] licensePlates,
            string[] methodIds);
        
        ConfigurationItem Build(
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath,
            LicensePlateList list,
            string[] methodIds);
    }
}
