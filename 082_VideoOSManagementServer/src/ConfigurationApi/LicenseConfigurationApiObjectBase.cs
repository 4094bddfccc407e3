/*
 * Adapts license operations to the configuration API. Abstract subclasses implement the five
 * IConfigurationApiSupport members and reach license data only through the protected Repository.
 * The constructor accepts any ILicenseDataRepository and otherwise uses a nested default that
 * works against live services. That default uses three channels: license and management server
 * components created from the request context and disposed after each call, a
 * ServerWebServiceManager built on the configured server port, and ServerInformation for the
 * server id and version. System setting values are converted between internal and database forms
 * on the way out and on the way in.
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
    /// <summary>
    /// Glue for <see cref="VideoOS.ConfigurationAPI.ConfigurationApiManager"/> API and Server "outside" API.
    /// </summary>
    internal abstract class LicenseConfigurationApiObjectBase : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Default repository used whenever a subclass passes null. It holds no state of its own,
        /// so one shared instance serves every request.
        /// </summary>
        private class DefaultLicenseDataRepository : ILicenseDataRepository
        {
            public static ILicenseDataRepository Instance { get; } = new DefaultLicenseDataRepository();

            /// <summary>
            /// The private constructor keeps Instance as the only object of this type.
            /// </summary>
            private DefaultLicenseDataRepository() { }

            public void HasPermission(IGeminiRequestContext requestContext, string actionId)
            {
                // The check uses the security manager taken from the same request context. The
                // method returns nothing, so any outcome of the check comes from
                // CheckApplicationPermission itself.
                requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, actionId);
            }

            public string GetLicenseInformationXml()
            {
                // The port comes from the ServerPort app setting, defaulting to 8080, and is
                // parsed with the invariant culture. A non-numeric setting makes int.Parse throw a
                // FormatException before any call is made. The manager is disposed when the using
                // block ends.
                using (var serverManager = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    var xml = serverManager.CallWithRetry(client => client.GetLicenseInformation(), null, (exception, action) => false);
                    return xml ?? null;
                }                 
            }

            public ILicenseDocument QueryLicenseDocument(IGeminiRequestContext requestContext)
            {
                using (var component = requestContext.CreateLicenseComponent())
                {
                    return component.QueryLicenseDocument();
                }
            }

            public string QueryDRARIVELLicenseItem(IGeminiRequestContext requestContext)
            {
                using (var component = requestContext.CreateLicenseComponent())
                {
                    // Returns null when no item exists for the DRARIVEL plugins license id, so callers
                    // must treat null as "no plugin license".
                    var info = component.QueryLicenseItemById(License.QuadaRoLicenseId);
                    if (info == null) return null;
                    return info.DataAsString;
                }
            }

            public string GetServerId(IGeminiRequestContext requestContext)
            {
                var info = ServerInformation.GetServerInformation(requestContext);
                return info.Id;
            }

            public string QuerySystemSetting(IGeminiRequestContext requestContext, string id)
            {
                using (var option = requestContext.CreateManagementServerComponent())
                {
                    var value = option.GetSystemSetting(id);
                    // The stored value is passed through ConvertToInternalServerValue for this id.
                    // SetSystemSetting applies ConvertToDatabaseValue before writing, so values
                    // round-trip through these two conversions and both must change together.
                    return SystemSettingsManager.ConvertToInternalServerValue(requestContext, id, value);
                }
            }

            public bool SetSystemSetting(IGeminiRequestContext requestContext, string id, string value)
            {
                var valueToUse = SystemSettingsManager.ConvertToDatabaseValue(requestContext, id, value);

                using (var option = requestContext.CreateManagementServerComponent())
                {
                    return option.SetSystemSetting(id, valueToUse);
                }
            }

            public Task CreateLicenseActivateTask(IGeminiRequestContext requestContext, string username, string password)
            {
                return Task.ActivateLicense(requestContext, username, password);
            }

            public void UpdateLicense(IGeminiRequestContext requestContext, byte[] license, string ownerXml, string siteInformation)
            {
                using (var serverManager = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    // Unlike GetLicenseInformationXml and RequestLicense, this call passes an
                    // exception predicate that answers true for every failure.
                    serverManager.CallWithRetry(client => client.UpdateLicense(license, ownerXml, siteInformation), null, (exception, action) => true);                    
                }
                // Runs after the web service call returns and the manager is disposed, so the
                // feature cache update always follows the license update. If CallWithRetry throws,
                // this line is skipped.
                GeminiApplicationCore.FeatureCacheManager.Update(requestContext);
            }

            public byte[] RequestLicense()
            {
                using (var serverManager = new ServerWebServiceManager(int.Parse(Config.Instance.GetAppSetting("ServerPort", "8080"), System.Globalization.CultureInfo.InvariantCulture)))
                {
                    var result = serverManager.CallWithRetry(client => client.GetLicenseRequestFromConfiguration(), null, (exception, action) => false);
                    return result ?? null;
                }
            }

            public Version GetVersion(IGeminiRequestContext requestContext)
            {
                var info = ServerInformation.GetServerInformation(requestContext);
                return info.Version;
            }
        }

        protected ILicenseDataRepository Repository { get; }

        protected LicenseConfigurationApiObjectBase(ILicenseDataRepository repository)
        {
            // A null repository falls back to the shared default. Callers can pass another
            // implementation to redirect all license data access made by the subclass.
            Repository = repository ?? DefaultLicenseDataRepository.Instance;
        }

        public abstract ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path, ConfigurationItemPath parentPath);

        public abstract ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        public abstract ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);

        public abstract ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId);
    }
}
