/*
 * Installs the product's web applications on one IIS website and then writes the chosen ports back
 * into two XML files. Install validates its arguments and calls Uninstall to clear applications
 * and pools left by an earlier setup. It then grants the service account IIS access, prepares the
 * HTTPS certificate and binding, creates the five app pools and then the virtual directories that
 * name them, sets SSL on IDP, turns off IIS logging and starts IIS. After that it runs the
 * optional callback, patches the ManagementServer Web.config endpoints and stores both ports in
 * ServerConfig.xml.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Security.AccessControl;
using System.Xml;
using Microsoft.Web.Administration;
using VideoOS.Server.Admin.Utilities;
using VideoOS.Utilities;
using VideoOS.Vms.BackupRestore;
using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.Server.Admin.Tasks
{
    public class SetupIisTask
    {
        /// <summary>
        /// App pool names shared by SetupAppPools, CreateVirtualDirectories and Uninstall; changing
        /// one here changes which pool is created, assigned to directories and deleted.
        /// </summary>
        private const string ReportServerAppPoolName = "VideoOS ReportServer AppPool";
        private const string ClassicAppPoolName = "VideoOS Classic AppPool";
        private const string ManagementServerAppPoolName = "VideoOS Management Server AppPool";
        /// <summary>
        /// The IDP and IM pool names are public, unlike the other three, so code outside this class
        /// can refer to them.
        /// </summary>
        public const string IdentityProviderAppPoolName = "VideoOS IDP AppPool";
        public const string IncidentManagerAppPoolName = "VideoOS IM AppPool";
        /// <summary>
        /// Created once in the constructor with the same log component; the instance is used for
        /// the certificate binding, starting IIS and reading the HTTPS port, while the static
        /// IisHelper calls need no instance.
        /// </summary>
        private IisHelper iisHelper;

        public IServerAdminLog LogComponent { get; internal set; }

        public SetupIisTask(IServerAdminLog logComponent)
        {
            this.LogComponent = logComponent;
            iisHelper = new IisHelper(logComponent);
        }

        /// <summary>
        /// All argument checks run before anything in IIS is touched: a null account, an empty
        /// folder or website id, or a port of zero or less throws ArgumentException. The folder's
        /// existence is checked only after the start of setup is logged, and it also throws
        /// ArgumentException.
        /// </summary>
        public void Install(string virtualDirectoryParentFolder, string websiteId, int websitePort, AccountInfo serviceAccount, bool securedServer, string certificateHash, Action registerManagementServerAction)
        {
            if (serviceAccount == null)
            {
                throw new ArgumentException(SetupIISTask_Resources.Service_account_is_null, "serviceAccount");
            }

            if (String.IsNullOrEmpty(virtualDirectoryParentFolder))
            {
                throw new ArgumentException(SetupIISTask_Resources.Virtual_directory_parent_folder_is_null_or_empty, "virtualDirectoryParentFolder");
            }

            if (String.IsNullOrEmpty(websiteId))
            {
                throw new ArgumentException(SetupIISTask_Resources.Website_id_is_null_or_empty, "websiteId");
            }

            if (websitePort <= 0)
            {
                throw new ArgumentException(SetupIISTask_Resources.Website_port_must_be_higher_than_0, "websitePort");
            }

            LogComponent.WriteDebugLog(SetupIISTask_Resources.Starting_the_IIS_setup);

            if (!Directory.Exists(virtualDirectoryParentFolder))
            {
                throw new ArgumentException(SetupIISTask_Resources.The_directory_specified_for_the_virtual_directories_was_not_found, virtualDirectoryParentFolder);
            }

            // Delete the existing websites and app pools if db upgrade.
            Uninstall(websiteId);

            // Grant the service account access to IIS
            IisHelper.GrantAccessToIis(serviceAccount.AccountName);
            LogComponent.WriteDebugLog(String.Format(CultureInfo.InvariantCulture, SetupIISTask_Resources.Granted_access_to_the_IIS_User, serviceAccount.AccountName));

            // Create the https certificate and binding if needed.
            iisHelper.CreateCertificateAndHttpsBindingIfNeeded(websiteId, certificateHash, true);

            // Pools are created here, before CreateVirtualDirectories assigns them to each
            // directory by the same constant names.
            SetupAppPools(serviceAccount);

            CreateVirtualDirectories(virtualDirectoryParentFolder, serviceAccount, websiteId);

            // IDP uses SSL
            // ReSharper disable StringLiteralTypo
            if (securedServer)
            // ReSharper restore StringLiteralTypo
            {
                // With securedServer true SSL is enabled on this website's IDP application;
                // otherwise it is explicitly disabled, so running again with the flag cleared
                // turns off an earlier setting.
                SslHelper.EnableSsl(websiteId, "IDP");
            }
            else
            {
                SslHelper.DisableSsl(websiteId, "IDP");
            }

            IisHelper.DisableIisLogging(websiteId);

            // The registration callback runs only after IIS has been started; a null callback is
            // skipped.
            iisHelper.Control(IisAction.Start);

            if (registerManagementServerAction != null)
            {
                registerManagementServerAction();
            }

            // The ManagementServer folder is resolved under the same parent folder as the virtual
            // directories, so the Web.config edited is the one in the ManagementServer
            // application's physical path.
            string managementServerVirtualDirectoryFolder = Path.Combine(virtualDirectoryParentFolder, SetupIISTask_Resources.ManagementServer);
            UpdateManagementWebConfig(managementServerVirtualDirectoryFolder, websitePort);

            // The HTTPS port is read back from IIS for this website after the certificate and
            // binding step, and stored beside the HTTP port.
            int httpsPort = iisHelper.GetHttpsPort(websiteId);

            UpdateServerConfig(websitePort, httpsPort);
        }

        /// <summary>
        /// Creates ten applications on the website, each mapped to a subfolder of the parent folder
        /// normalized by Path.GetFullPath; a parent of C:\Web gives C:\Web\Httpdocs for
        /// Installation. Installation, Installation\Admin and HtmlHelp allow NTLM or anonymous
        /// access with a default document; ManagementServer, ServerConnector and Reporting allow
        /// anonymous only; RCServer and ServerAPI use NTLM only; IDP and IncidentManager allow both
        /// without a default document.
        /// </summary>
        private void CreateVirtualDirectories(string virtualDirectoryPhysicalPath, AccountInfo serviceAccount, string webSiteId)
        {
            //installation
            string physicalpath = Path.GetFullPath(Path.Combine(virtualDirectoryPhysicalPath, ".\\Httpdocs"));
            CreateVirtualDirectory(webSiteId, "Installation", AuthorizationTypes.Ntlm | AuthorizationTypes.Anonymous,
                                   true, "default.htm",
                                   physicalpath,
                                   ClassicAppPoolName);
            //admin
            physicalpath = Path.GetFullPath(Path.Combine(virtualDirectoryPhysicalPath, ".\\Httpdocs\\Admin"));
            CreateVirtualDirectory(webSiteId, "Installation\\Admin", AuthorizationTypes.Ntlm | AuthorizationTypes.Anonymous,
                                   true, "default.htm",
                                   physicalpath,
                                   ClassicAppPoolName);

            //RC Server (NT)
            physicalpath = Path.GetFullPath(Path.Combine(virtualDirectoryPhysicalPath, ".\\RCServer"));
            // RCServer gets one extra handler mapping so requests for *.xml with GET, HEAD, POST
            // or DEBUG go to the .NET 4.0 aspnet_isapi.dll with script access; no mappings are
            // removed.
            IEnumerable<HandlerMapping> handlerMappings = new[]
                {
                    new HandlerMapping(
                        "XmlHandlerMapping",
                        "*.xml",
                        "GET,HEAD,POST,DEBUG",
                        "IsapiModule",
                        Path.Combine(DotNetFrameworkHelper.GetFramework40Path, "aspnet_isapi.dll"),
                        AccessRights.Script)};
            CreateVirtualDirectory(webSiteId, "RCServer",
                                                        AuthorizationTypes.Ntlm, false, "",
                                                        physicalpath,
                                                        ClassicAppPoolName, handlerMappings, null);

            //ServerAPI (AD)
            physicalpath = Path.GetFullPath(Path.Combine(virtualDirectoryPhysicalPath, ".\\ServerAPI"));
            CreateVirtualDirectory(webSiteId, "ServerAPI", AuthorizationTypes.Ntlm, true, "default.aspx",
                                                        physicalpath,
                                                        ClassicAppPoolName);

            //Management Server (Anonymous)
            physicalpath = Path.GetFullPath(Path.Combine(virtualDirectoryPhysicalPath, ".\\ManagementServer"));
            CreateVirtualDirectory(webSiteId, "ManagementServer", AuthorizationTypes.Anonymous, true, "default.aspx",
                                                        physicalpath,
                                                        ManagementServerAppPoolName);

            //Management Server Connector (Anonymous)
            physicalpath = Path.GetFullPath(Path.Combine(virtualDirectoryPhysicalPath, ".\\ServerConnector"));
            // A new array with the same XML mapping is built for ServerConnector.
            handlerMappings = new[]
                {
                    new HandlerMapping(
                        "XmlHandlerMapping",
                        "*.xml",
                        "GET,HEAD,POST,DEBUG",
                        "IsapiModule",
                        Path.Combine(DotNetFrameworkHelper.GetFramework40Path, "aspnet_isapi.dll"),
                        AccessRights.Script)};
            CreateVirtualDirectory(webSiteId, "ServerConnector", AuthorizationTypes.Anonymous, false, "",
                                   physicalpath,
                                   ClassicAppPoolName, handlerMappings, null);

            // HelpFiles (NTLM)
            physicalpath = Path.GetFullPath(Path.Combine(virtualDirectoryPhysicalPath, ".\\HtmlHelp"));
            CreateVirtualDirectory(webSiteId, "HtmlHelp", AuthorizationTypes.Ntlm | AuthorizationTypes.Anonymous, true, "help.htm",
                                                        physicalpath,
                                                        ClassicAppPoolName);

            //Reporting
            physicalpath = Path.GetFullPath(Path.Combine(virtualDirectoryPhysicalPath, ".\\Reporting"));

            CreateVirtualDirectory(webSiteId, "Reporting", AuthorizationTypes.Anonymous, true, "default.aspx",
                                                        physicalpath,
                                                        ReportServerAppPoolName);

            // At this point physicalpath still holds the Reporting folder, so only Reporting's
            // subfolders and files get FullControl for the service account. This step must stay
            // between the Reporting call and the IDP assignment below, or the rule would land on
            // another folder.
            FileSystemAccessRule applicationPoolIdentity = new FileSystemAccessRule(
                serviceAccount.AccountName,
                FileSystemRights.FullControl,
                AccessControlType.Allow);

            VideoOS.Utilities.Security.Computer.ReplaceAllDescendantPermissions(new DirectoryInfo(physicalpath), applicationPoolIdentity);
            // Preload is switched on for /Reporting, which runs in the report pool created with
            // the AlwaysRunning start mode.
            IisHelper.SetPreloadEnabled("/Reporting", true);

            //IdentityProvider
            physicalpath = Path.GetFullPath(Path.Combine(virtualDirectoryPhysicalPath, ".\\IDP"));

            CreateVirtualDirectory(webSiteId, "IDP", AuthorizationTypes.Ntlm | AuthorizationTypes.Anonymous, false, "",
                                   physicalpath,
                                   IdentityProviderAppPoolName);

            //IDM
            physicalpath = Path.GetFullPath(Path.Combine(virtualDirectoryPhysicalPath, ".\\IncidentManager"));

            CreateVirtualDirectory(webSiteId, "IncidentManager", AuthorizationTypes.Ntlm | AuthorizationTypes.Anonymous, false, "",
                                   physicalpath, IncidentManagerAppPoolName);
        }

        /// <summary>
        /// Overload that passes null for both handler lists, so the VirtualDirectory's own handler
        /// settings are left as they are.
        /// </summary>
        private void CreateVirtualDirectory(string websiteId, string websiteName, AuthorizationTypes authorization, bool enableDefaultDocument, string defaultDocument, string physicalpath, string appPoolName)
        {
            CreateVirtualDirectory(websiteId, websiteName, authorization, enableDefaultDocument, defaultDocument, physicalpath, appPoolName, null, null);
        }

        /// <summary>
        /// Sets authorization and default document on one VirtualDirectory, assigns only the
        /// handler lists that are non-null, then applies everything with a single CommitChanges
        /// call before logging the virtual location.
        /// </summary>
        private void CreateVirtualDirectory(string websiteId, string virtualApplicationPath, AuthorizationTypes authorization, bool enableDefaultDocument, string defaultDocument, string physicalPath, string appPoolName, IEnumerable<HandlerMapping> scriptMapsToAdd, IEnumerable<HandlerMapping> scriptMapsToRemove)
        {
            VirtualDirectory virtualDirectory = new VirtualDirectory(websiteId, appPoolName, virtualApplicationPath, physicalPath);
            virtualDirectory.Authorization = authorization;
            virtualDirectory.EnableDefaultDoc = enableDefaultDocument;
            virtualDirectory.DefaultDoc = defaultDocument;
            if (scriptMapsToAdd != null)
            {
                virtualDirectory.ScriptMapsToAdd = scriptMapsToAdd;
            }
            if (scriptMapsToRemove != null)
            {
                virtualDirectory.ScriptMapsToRemove = scriptMapsToRemove;
            }
            virtualDirectory.CommitChanges();
            LogComponent.WriteDebugLog(String.Format(CultureInfo.InvariantCulture, SetupIISTask_Resources.Created_virtual_directory_Directory, virtualDirectory.VirtualLocation));
        }

        /// <summary>
        /// Creates all five pools with the service account through one AppPoolHelper, disposed
        /// after the last call. The Classic and Management Server pools start on demand; the
        /// report, IDP and IM pools use AlwaysRunning. All but the IDP pool get runtime version
        /// v4.0; the IDP call passes a different version argument and one more boolean.
        /// </summary>
        private void SetupAppPools(AccountInfo serviceAccount)
        {
            using (var appPoolHelper = new AppPoolHelper(LogComponent))
            {
                appPoolHelper.CreateApplicationPool(ClassicAppPoolName, serviceAccount, true, AppPoolHelper.StartMode.OnDemand, "v4.0");
                appPoolHelper.CreateApplicationPool(ManagementServerAppPoolName, serviceAccount, false, AppPoolHelper.StartMode.OnDemand, "v4.0");
                appPoolHelper.CreateApplicationPool(ReportServerAppPoolName, serviceAccount, true, AppPoolHelper.StartMode.AlwaysRunning, "v4.0");
                appPoolHelper.CreateApplicationPool(IdentityProviderAppPoolName, serviceAccount, false, AppPoolHelper.StartMode.AlwaysRunning, "", false);
                appPoolHelper.CreateApplicationPool(IncidentManagerAppPoolName, serviceAccount, false, AppPoolHelper.StartMode.AlwaysRunning, "v4.0");
            }
            LogComponent.WriteDebugLog(SetupIISTask_Resources.Created_the_App_Pools);
        }

        /// <summary>
        /// Removes twelve virtual directory names, including Server and SystemInformation, which
        /// Install does not create, then deletes the five app pools. Install calls this first, so a
        /// repeated install replaces the applications instead of adding to them.
        /// </summary>
        public void Uninstall(string websiteId)
        {
            //Remove existing VideoOS websites and application pools in cause of db upgrade
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "Server");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "Installation");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "Installation/Admin");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "RCServer");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "ServerAPI");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "ManagementServer");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "SystemInformation");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "ServerConnector");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "HtmlHelp");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "Reporting");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "IDP");
            VirtualDirectory.DeleteVirtualDirectory(websiteId, "IncidentManager");

            //Remove existing Application Pools in cause of db upgrade
            using (var appPoolHelper = new AppPoolHelper(LogComponent))
            {
                DeleteAppPool(appPoolHelper, ClassicAppPoolName);
                DeleteAppPool(appPoolHelper, ManagementServerAppPoolName);
                DeleteAppPool(appPoolHelper, ReportServerAppPoolName);
                DeleteAppPool(appPoolHelper, IdentityProviderAppPoolName);
                DeleteAppPool(appPoolHelper, IncidentManagerAppPoolName);
            }
        }

        /// <summary>
        /// Looks the pool up first and deletes it only when found, so a missing pool is not an
        /// error. The two caught exception types are swallowed as the comments below describe; any
        /// other exception still propagates to Uninstall and Install.
        /// </summary>
        private static void DeleteAppPool(AppPoolHelper appPoolHelper, string appPoolName)
        {
            try
            {
                ApplicationPool appPoolToDelete = appPoolHelper.GetAppPool(appPoolName);
                if (appPoolToDelete != null)
                {
                    appPoolHelper.DeleteApplicationPool(appPoolToDelete);
                }
            }
            catch (DirectoryNotFoundException)
            {
                // Catch the exception when the app pool is located on a disconnected remote server. Ignore the servers that are not available.
            }
            catch (DirectoryServicesCOMException)
            {
                // Catch the exception when the app pool is located on a disconnected remote server. Ignore the servers that are not available.
                // See well known error 0x800708ad if selecting e.g. Management Server app pool located on a server turned off.
            }
        }

        private static void UpdateManagementWebConfig(string managementServerFolder, int webSitePort)
        {
            string configfile = Path.Combine(managementServerFolder, "Web.config");

            XmlDocument doc;
            // A read-only Web.config would make doc.Save fail, so the flag is cleared first;
            // setting FileAttributes.Normal also drops any other attributes the file had.
            if ((File.GetAttributes(configfile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                File.SetAttributes(configfile, FileAttributes.Normal);

            doc = new XmlDocument();
            doc.Load(configfile);
            XmlElement root = doc.DocumentElement;
            XmlNodeList services = root.SelectNodes("system.serviceModel/services/service/endpoint");

            foreach (XmlNode node in services)
            {
                if (node.Attributes.GetNamedItem("listenUri") != null)
                {
                    //Java samples connect to http://<source_computer>/ManagementServer/<service> - see bug # 3926
                    node.Attributes.GetNamedItem("listenUri").Value = node.Attributes.GetNamedItem("listenUri").Value.Replace("http://localhost/", "http://localhost:" + webSitePort.ToString(CultureInfo.InvariantCulture) + "/");
                }
                if (node.Attributes.GetNamedItem("address") != null)
                {
                    node.Attributes.GetNamedItem("address").Value = node.Attributes.GetNamedItem("address").Value.Replace("http://localhost/", "http://localhost:" + webSitePort.ToString(CultureInfo.InvariantCulture) + "/");
                }
            }

            // Only on IIS versions below 7 is an httpModules element with the GeminiAuthentication
            // module appended under system.web; later versions leave that section as it is.
            if (IisHelper.GetIisVersion() < 7)
            {
                // install module on web
                XmlNode web = root.SelectSingleNode("system.web");
                XmlElement modules = doc.CreateElement("httpModules");
                XmlElement add = doc.CreateElement("add");
                add.SetAttributeNode("name", String.Empty).Value = "GeminiAuthentication";
                add.SetAttributeNode("type", String.Empty).Value = "VideoOS.Management.Server.GeminiAuthenticationModule, VideoOS.Management.Server";
                modules.AppendChild(add);
                web.AppendChild(modules);
            }

            // commit the changes to disk
            doc.Save(configfile);
        }

        /// <summary>
        /// Stores both ports in ServerConfig.xml under ProgramData, the OEM company name and the
        /// server install folder. The file must already exist, since File.GetAttributes is called
        /// on it first; a missing Port or HttpsPort node is skipped while the other is still
        /// written.
        /// </summary>
        private static void UpdateServerConfig(int atPort, int atHttpsPort)
        {
            var pathToServerConfig = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            pathToServerConfig = Path.Combine(pathToServerConfig, OemResources.Instance.App.CompanyName);
            pathToServerConfig = Path.Combine(pathToServerConfig, OemResources.Instance.Server.DefaultInstallDir);
            pathToServerConfig = Path.Combine(pathToServerConfig, "ServerConfig.xml");

            if ((File.GetAttributes(pathToServerConfig) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                File.SetAttributes(pathToServerConfig, FileAttributes.Normal);
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(pathToServerConfig);
            XmlElement root = doc.DocumentElement;

            XmlNode mydoc;

            // The XPath starts with a slash, so it is resolved from the document root and matches
            // only when the root element is named server.
            mydoc = root.SelectSingleNode("/server/VMOCommunication/Port");
            if (mydoc != null)
            {
                mydoc.InnerText = atPort.ToString(CultureInfo.InvariantCulture);
            }

            mydoc = root.SelectSingleNode("/server/VMOCommunication/HttpsPort");
            if (mydoc != null)
            {
                mydoc.InnerText = atHttpsPort.ToString(CultureInfo.InvariantCulture);
            }

            doc.Save(pathToServerConfig);
        }
    }
}
