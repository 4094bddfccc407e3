/*
 * Wraps an update of the management server. Before it, the code stops the service, the matching
 * IIS pools and the tray controller. After it, the code repairs IIS and failover files, then
 * restarts the tray controller, pools and service. MCC1078 ensures the ServerAPI application
 * exists under the Default Web Site with Windows authentication only, or removes it in uninstall
 * mode. XPF2259 overwrites a failover PowerShell script with a copy embedded in this assembly,
 * only for product versions starting with 26.1.
 */
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;

namespace Calbevia.Patch.CustomActions
{
    /// <summary>
    ///     VideoOS Management Server (extends CustomActionBase)
    /// </summary>
    public class ManagementServerInstallerCustomAction : CustomActionBase
    {
        #region Private members

        private const string ExecutableName = "VideoOS.Server.Service.exe";
        private const string TrayControllerMutexName = @"Global\VideoOS.Server.Service.TrayController";
        private const string TrayControllerExecutableName = "VideoOS.Server.Service.TrayController.exe";
        private const string IISAppPoolName = "VideoOS Classic AppPool";
        private const string IISDefaultSiteName = "Default Web Site";
        private const string IISServerApi = "ServerAPI";
        private const string IISServerApiVirtualPath = "/ServerAPI";

        #endregion


        public override void BeforeUpdateAction(Session session)
        {
            //Call Base
            base.BeforeUpdateAction(session);

            CustomActionHelper.StopWindowsService(session, ExecutableName);
            CustomActionHelper.ChangeIISAppPoolsState(session, ObjectState.Stopped, TimeSpan.FromMinutes(5));
            CustomActionHelper.StopTrayController(session, TrayControllerExecutableName, TrayControllerMutexName);
        }

        public override void AfterUpdateAction(Session session)
        {
            //Call Base
            base.AfterUpdateAction(session);

            var installLocation = session["INSTALLLOCATION"];
            // An exception from MCC1078 propagates and stops the rest of AfterUpdateAction,
            // including the restarts.
            MCC1078(session);
            XPF2259(session);
            CustomActionHelper.StartTrayController(session, TrayControllerExecutableName, installLocation);
            CustomActionHelper.ChangeIISAppPoolsState(session, ObjectState.Started, TimeSpan.FromMinutes(5));
            CustomActionHelper.StartWindowsService(session, ExecutableName);
        }

        /// <summary>
        /// Replaces apppoolcheck.ps1 in the failover folder with the version from Calbevia.Patch.CustomActions/Resources with the correct encoding for 2024R2.
        /// </summary>
        /// <param name="session"></param>
        public void XPF2259(Session session)
        {
            // Only apply for version 26.1.x
            var productVersion = session["ProductVersion"];
            // A prefix test on the ProductVersion property: 26.1.0 and 26.1.3 pass, while 25.2 or
            // an empty value returns early.
            if (string.IsNullOrEmpty(productVersion) || !productVersion.StartsWith("26.1"))
            {
                session.Log("XPF2259: Skipping version " + productVersion + ".");
                return;
            }

            const string targetFileName = "apppoolcheck.ps1";
            const string embeddedResourceName = "Calbevia.Patch.CustomActions.Resources.apppoolcheck.ps1";
            var installLocation = session["INSTALLLOCATION"];
            if (string.IsNullOrEmpty(installLocation))
            {
                session.Log("XPF2259: INSTALLLOCATION is empty or null!");
                return;
            }

            // Get the root (e.g., C:\Program Files\Brand (x64))
            string rootPath = Path.GetDirectoryName(installLocation.TrimEnd(Path.DirectorySeparatorChar));
            // rootPath is the parent of INSTALLLOCATION. The trailing separator is trimmed first,
            // because otherwise GetDirectoryName returns the folder itself; for example, C:\A\B\
            // gives C:\A.
            if (string.IsNullOrEmpty(rootPath))
            {
                session.Log("XPF2259: Could not determine brand folder from INSTALLLOCATION.");
                return;
            }

            // List all *Management Server Failover directories (supporting multiple brands)
            var failoverServerDirs = Directory.GetDirectories(rootPath, "*Management Server Failover");
            // Only folders directly under rootPath whose names end in Management Server Failover
            // are candidates, and there may be several.
            if (failoverServerDirs.Length == 0)
            {
                session.Log("XPF2259: No '*Management Server Failover' folder found under '" + rootPath + "', skipping.");
                return;
            }

            // Supported modules and private modules
            var moduleNames = new[] { "videoos", "videoosnosql" };
            // Records whether the last attempted folder succeeded, which decides whether the outer
            // loop stops.
            var success = false;

            foreach (var failoverServerDir in failoverServerDirs)
            {
                foreach (var module in moduleNames)
                {
                    // Each module has a public and a private copy of the script. Both must already
                    // exist, so a module with only one copy is skipped.
                    var filePaths = new[]
                    {
                        Path.Combine(failoverServerDir, "safekit", "modules", module, "bin", targetFileName),
                        Path.Combine(failoverServerDir, "safekit", "private", "modules", module, "bin", targetFileName)
                    };

                    // Check if both files exist
                    if (File.Exists(filePaths[0]) && File.Exists(filePaths[1]))
                    {
                        try
                        {

                            // Read embedded resource content
                            var embeddedContent = GetEmbeddedResourceContent(embeddedResourceName);

                            // WriteAllText overwrites each file as UTF-8 without a byte order
                            // mark. If the first write succeeds and the second throws, the first
                            // file stays replaced and success is false.
                            File.WriteAllText(filePaths[0], embeddedContent);
                            File.WriteAllText(filePaths[1], embeddedContent);

                            session.Log("XPF2259: Successfully replaced apppoolcheck.ps1 at '" + filePaths[0] + "' and '" + filePaths[1] + "'.");

                            success = true;
                        }
                        catch (Exception ex)
                        {
                            session.Log("XPF2259: Failed to replace apppoolcheck.ps1 at '" + filePaths[0] + "' and '" + filePaths[1] + "': " + ex.Message);
                            success = false;
                        }
                        // Leaves the module loop after the first module whose two files exist,
                        // whether or not the writes worked. After a failure, the next failover
                        // folder is still tried.
                        break; // Only process the first found module
                    }
                }
                if (success) break; // Only process the first found failover folder
            }
        }

        /// <summary>
        /// Reads the content of an embedded resource as a string.
        /// </summary>
        /// <param name="resourceName">Full resource name (namespace + path).</param>
        /// <returns>Content as string.</returns>
        private string GetEmbeddedResourceContent(string resourceName)
        {
            // The name must match the manifest resource name exactly, namespace and folder path
            // joined with dots. A mismatch yields a null stream.
            using (var stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    throw new FileNotFoundException(@"Embedded resource '" + resourceName + "' not found.");
                // StreamReader defaults to UTF-8 and detects a byte order mark, so a BOM in the
                // resource is not carried into the returned text.
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
        /// <summary>
        /// Handle the AppPools state / Default Web Site 
        /// </summary>
        /// <param name="session"></param>
        public void MCC1078(Session session)
        {
            string PropertyInstallLocation = session["INSTALLLOCATION"];
            bool isUninstall = session["SETUP_MODE"] == "Uninstall";

            using (var serverManager = new ServerManager())
            {
                var defaultWebSite = serverManager.Sites[IISDefaultSiteName];
                var serverApiApp = defaultWebSite.Applications[IISServerApiVirtualPath];

                // Three cases: if the application is present and this is an uninstall, it is
                // removed. If it is missing, it is added in any mode, even uninstall. If it is
                // present otherwise, nothing changes.
                if ((serverApiApp != null) && isUninstall)
                {
                    defaultWebSite.Applications.Remove(serverApiApp);
                    serverManager.CommitChanges();
                }
                else if (serverApiApp == null)
                {
                    // The physical path is plain concatenation, so INSTALLLOCATION must end with a
                    // separator; for example, C:\App\ gives C:\App\IIS\ServerAPI.
                    defaultWebSite.Applications.Add(IISServerApiVirtualPath, PropertyInstallLocation + @"IIS\ServerAPI").ApplicationPoolName = IISAppPoolName;
                    string websiteApi = IISDefaultSiteName + "/" + IISServerApi;

                    Microsoft.Web.Administration.Configuration config = serverManager.GetApplicationHostConfiguration();

                    // The sections are fetched for the location path Default Web Site/ServerAPI in
                    // applicationHost.config. The single CommitChanges below saves the new
                    // application and both authentication flags together.
                    ConfigurationSection windowsAuthenticationSection = config.GetSection("system.webServer/security/authentication/windowsAuthentication", websiteApi);
                    ConfigurationSection anonymousAuthenticationSection = config.GetSection("system.webServer/security/authentication/anonymousAuthentication", websiteApi);
                    windowsAuthenticationSection["enabled"] = true;
                    anonymousAuthenticationSection["enabled"] = false;
                    serverManager.CommitChanges();

                }
            }
        }
    }
}
