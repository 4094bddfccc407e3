/*
 * Hooks the Gateway Service into IIS. Install checks its arguments, grants IIS access to the
 * service account, creates the API app pool under that account, adds an "API" virtual directory
 * bound to that pool with anonymous and basic authorization, starts IIS and finally runs the
 * registration callback. Uninstall removes the virtual directory and then the pool, matching them
 * by the shared pool name. SetupSecureBinding acts only for site id "1" with an https management
 * URI. The parameterless constructor wires the default helpers, while the other takes them
 * injected.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Web.Administration;
using System;
using System.DirectoryServices;
using System.Globalization;
using VideoOS.GatewayService.Utilities;
using VideoOS.Installer.Logging;
using VideoOS.Server.Admin.Utilities;

namespace VideoOS.GatewayService.InstallerPlugin
{
    public class SetupIIS : ISetupIIS
    {
        private IIisHelperWrapper _iisHelper;
        private ILogger _logComponent;
        private IFileSystemHelper _fileSystemHelper;
        private IAppPoolHelperWrapperFactory _appPoolHelperFactory;
        private IVirtualDirectoryHelper _virtualDirectoryHelper;

        /// <summary>
        /// Install creates the pool and Uninstall deletes it under this same name, so changing it
        /// would leave pools made by earlier installs behind.
        /// </summary>
        public const string ApiGatewayAppPoolName = "VideoOS ApiGateway AppPool";

        /// <summary>
        /// SetupSecureBinding compares the site id against this value, and any other id skips the
        /// binding work.
        /// </summary>
        private const string DefaultWebSiteId = "1";

        public SetupIIS()
        {
            _logComponent = LogManager.InnerLog;
            _iisHelper = new IisHelperWrapper(_logComponent);
            _fileSystemHelper = new FileSystemHelper();
            _appPoolHelperFactory = new AppPoolHelperWrapperFactory();
            _virtualDirectoryHelper = new VirtualDirectoryHelper();
        }

        public SetupIIS(ILogger logComponent, IIisHelperWrapper iisHelper, IFileSystemHelper fileSystemHelper, IAppPoolHelperWrapperFactory appPoolHelperFactory, IVirtualDirectoryHelper virtualDirectoryHelper)
        {
            _logComponent = logComponent;
            _iisHelper = iisHelper;
            _fileSystemHelper = fileSystemHelper;
            _appPoolHelperFactory = appPoolHelperFactory;
            _virtualDirectoryHelper = virtualDirectoryHelper;
        }

        public void SetupSecureBinding(string websiteId, string managementUri)
        {
            if (!string.Equals(websiteId, DefaultWebSiteId))
            {
                // Only worry about the default site.
                return;
            }

            var normalizedUri = new UriBuilder(managementUri).Uri;
            // The existing-binding check short-circuits, so a rerun on a site that already has a
            // secure binding does not create another certificate.
            if (normalizedUri.Scheme == Uri.UriSchemeHttps && !_iisHelper.CheckSecureBindings(websiteId))
            {
                _iisHelper.CreateCertificateAndHttpsBindingIfNeeded(websiteId);
            }
        }

        /// <summary>
        /// Integrates the Gateway Service with the given website.
        /// </summary>
        /// <param name="virtualDirectoryPhysicalPath">Physical Folder path.</param>
        /// <param name="websiteId">Target website Id.</param>
        /// <param name="websiteAddress">Target website address.</param>
        /// <param name="serviceAccount">Service account owning the services.</param>
        /// <param name="registerGatewayServiceAction">Action registering the Gateway Service with the Management server.</param>
        public void Install(string virtualDirectoryPhysicalPath, string websiteId, string websiteAddress, AccountInfo serviceAccount, Action registerGatewayServiceAction)
        {
            // All checks run before any IIS change, so a bad argument leaves IIS untouched.
            if (serviceAccount == null)
            {
                throw new ArgumentException("Service account is null", nameof(serviceAccount));
            }

            if (string.IsNullOrEmpty(virtualDirectoryPhysicalPath))
            {
                throw new ArgumentException("Physical directory folder is null or empty", nameof(virtualDirectoryPhysicalPath));
            }

            if (string.IsNullOrEmpty(websiteId))
            {
                throw new ArgumentException("Website id is null or empty", nameof(websiteId));
            }

            if (string.IsNullOrEmpty(websiteAddress))
            {
                throw new ArgumentException("Website address is null or empty", nameof(websiteAddress));
            }

            if (!_fileSystemHelper.DirectoryExists(virtualDirectoryPhysicalPath))
            {
                throw new ArgumentException("The directory specified for the virtual directories was not found, virtualDirectoryParentFolder");
            }

            _iisHelper.GrantAccessToIis(serviceAccount.AccountName);

            _logComponent.LogDebug(string.Format(CultureInfo.InvariantCulture, "Granted access to the IIS User: {0}", serviceAccount.AccountName));

            // The pool is created before the virtual directory that names it as its app pool.
            SetupAppPools(serviceAccount);

            CreateVirtualDirectory(websiteId, "API", AuthorizationTypes.Anonymous | AuthorizationTypes.Basic, virtualDirectoryPhysicalPath, ApiGatewayAppPoolName);

            // IIS is started before registration runs, and a null action skips registration
            // entirely.
            _iisHelper.Control(IisAction.Start);

            registerGatewayServiceAction?.Invoke();
        }

        /// <summary>
        /// Removes the Gateway Service from the given website.
        /// </summary>
        /// <param name="websiteId">Target website Id.</param>
        public void Uninstall(string websiteId)
        {
            // Uninstall Gateway Service virtual directories
            _virtualDirectoryHelper.DeleteVirtualDirectory(websiteId, "API");

            // Delete App Pools.
            using (var appPoolHelper = _appPoolHelperFactory.CreateAppPoolHelperWrapper(_logComponent))
            {
                // A pool that is already gone is tolerated inside DeleteAppPool, so uninstalling
                // after a partial install does not fail at this step.
                DeleteAppPool(appPoolHelper, ApiGatewayAppPoolName);
            }
        }

        private void SetupAppPools(AccountInfo serviceAccount)
        {
            // The helper is disposed as soon as the pool is created.
            using (var appPoolHelper = _appPoolHelperFactory.CreateAppPoolHelperWrapper(_logComponent))
            {
                // The pool runs under the service account with the always-running start mode.
                appPoolHelper.CreateApplicationPool(ApiGatewayAppPoolName, serviceAccount, false, AppPoolHelper.StartMode.AlwaysRunning, string.Empty);
            }

            _logComponent.LogDebug("The AppPool is created.");
        }

        private void CreateVirtualDirectory(string websiteId, string virtualApplicationPath, AuthorizationTypes authorization, string physicalPath, string appPoolName)
        {
            var newVirtualDirectory = _virtualDirectoryHelper.CreateVirtualDirectory(websiteId, appPoolName, virtualApplicationPath, physicalPath);
            // The flags combine, so Anonymous | Basic enables both kinds of access; the setting
            // takes effect only when CommitChanges writes it.
            newVirtualDirectory.Authorization = authorization;
            newVirtualDirectory.CommitChanges();
            _logComponent.LogDebug(string.Format(CultureInfo.InvariantCulture, "The virtual directory is created: {0}", newVirtualDirectory.VirtualLocation));
        }

        private static void DeleteAppPool(IAppPoolHelperWrapper appPoolHelper, string appPoolName)
        {
            // A null pool or either of the two caught exceptions ends the method quietly, while
            // any other exception propagates to the caller of Uninstall.
            try
            {
                var appPoolToRemove = appPoolHelper.GetAppPool(appPoolName);
                // GetAppPool can return a wrapper whose pool is null when no pool has that name,
                // and deletion is then skipped.
                if (appPoolToRemove.AppPool != null)
                {
                    appPoolHelper.DeleteApplicationPool(appPoolToRemove);
                }
            }
            catch (System.IO.DirectoryNotFoundException)
            {
                // There is no AppPool present - because the given name could not be resolved. Nothing to do.
            }
            catch (DirectoryServicesCOMException)
            {
                // If the struct can't be initialized because the inetinfo object isn't available
            }
        }
    }
}
