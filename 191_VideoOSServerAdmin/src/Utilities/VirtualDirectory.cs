using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Web.Administration;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Represents Virtual Directory in IIS 7 website level
    /// </summary>
    public class VirtualDirectory
    {
        /// <summary>
        /// Gets or sets the HTTP redirect.
        /// </summary>
        /// <value>
        /// The HTTP redirect.
        /// </value>
        public string HttpRedirect { get; set; }

        /// <summary>
        /// Gets the application pool id.
        /// </summary>
        public string AppPoolId { get; }

        /// <summary>
        /// Gets or sets the anonymous user pass.
        /// </summary>
        /// <value>
        /// The anonymous user pass.
        /// </value>
        public string AnonymousUserPass { get; set; }

        /// <summary>
        /// Backing field for the physical path
        /// </summary>
        private string _path;

        /// <summary>
        /// Gets or sets the physical path.
        /// </summary>
        /// <value>
        /// The physical path.
        /// </value>
        public string PhysicalPath
        {
            get => _path;
            set
            {
                _path = value;
                // Setting a path creates the folder on disk when it is missing; null or empty
                // leaves the file system alone.
                if (_path != null && _path.Length > 0 && !Directory.Exists(_path))
                    Directory.CreateDirectory(_path);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable default document].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable default document]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableDefaultDoc { get; set; }

        /// <summary>
        /// Gets or sets the default document.
        /// </summary>
        /// <value>
        /// The default document.
        /// </value>
        public string DefaultDoc { get; set; }

        /// <summary>
        /// Gets or sets the access rights.
        /// </summary>
        /// <value>
        /// The access rights.
        /// </value>
        public AccessRightTypes AccessRights { get; set; }

        /// <summary>
        /// Gets or sets the authorization.
        /// </summary>
        /// <value>
        /// The authorization.
        /// </value>
        public AuthorizationTypes Authorization { get; set; }

        /// <summary>
        /// Gets or sets the SSL settings.
        /// </summary>
        /// <value>
        /// The SSL settings.
        /// </value>
        public SslFlags SslSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable directory browsing].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable directory browsing]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableDirectoryBrowsing { get; set; }

        /// <summary>
        /// Gets or sets the script maps to add.
        /// </summary>
        /// <value>
        /// The script maps to add.
        /// </value>
        public IEnumerable<HandlerMapping> ScriptMapsToAdd { get; set; }

        /// <summary>
        /// Gets or sets the script maps to remove.
        /// </summary>
        /// <value>
        /// The script maps to remove.
        /// </value>
        public IEnumerable<HandlerMapping> ScriptMapsToRemove { get; set; }

        /// <summary>
        /// Gets the virtual location.
        /// </summary>
        public string VirtualLocation { get; }

        /// <summary>
        /// Opens the specified web site id.
        /// </summary>
        /// <param name="websiteId">The web site id.</param>
        /// <param name="virtualDirectoryName">Name of the virtual directory.</param>
        /// <returns></returns>
        public static VirtualDirectory Open(string websiteId, string virtualDirectoryName)
        {
            // Returns null when the directory does not exist in the site, rather than creating it
            // as the constructor would.
            using (var serverManager = new ServerManager())
            {
                var site = Iis7ConfigHelpers.GetSite(websiteId, serverManager);
                var (virtualDirectoryConfiguration, _) = Iis7ConfigHelpers.FindVirtualDirectoryConfiguration(site.Name, virtualDirectoryName, serverManager);

                if (virtualDirectoryConfiguration == null)
                    return null;

                // Passing no app pool and no physical path makes the constructor create nothing
                // new beyond ensuring the directory entry, and leaves the pool as it is.
                var virtualDirectory = new VirtualDirectory(websiteId, null, virtualDirectoryName, null);

                // Since we've just found the virtual directory no physical path is passed to the constructor.
                // We therefore need to set all the actual values from what the virtual directory holds
                virtualDirectory.PopulateProperties(virtualDirectoryConfiguration, serverManager);

                return virtualDirectory;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VirtualDirectory"/> class.
        /// </summary>
        /// <param name="websiteId">The web site id.</param>
        /// <param name="appPoolId">The application pool id.</param>
        /// <param name="virtualApplicationPath">The virtual application path.</param>
        /// <param name="physicalPath">The physical path.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.InvalidOperationException">Element not found!</exception>
        public VirtualDirectory(string websiteId, string appPoolId, string virtualApplicationPath, string physicalPath)
        {
            AppPoolId = appPoolId;

            // IIS virtual paths use forward slashes, so "api\\v1" becomes "api/v1". Null is
            // rejected before any IIS work is done.
            virtualApplicationPath = virtualApplicationPath?.Replace("\\", "/")
                                                            ?? throw new ArgumentNullException(nameof(virtualApplicationPath));

            // Defaults are set before IIS is touched: read and script access, no authentication.
            InitializeDefaultVariableValues();

            using (var serverManager = new ServerManager())
            {
                var siteName = Iis7ConfigHelpers.GetSite(websiteId, serverManager).Name;
                // Location path used by later section lookups, for example "Default Web Site/api".
                VirtualLocation = siteName + "/" + virtualApplicationPath;

                var siteElement = Iis7ConfigHelpers.GetSiteConfiguration(siteName, serverManager) ??
                                  throw new InvalidOperationException("Element not found!");

                var (virtualDirectoryConfiguration, virtualApplicationConfiguration) = Iis7ConfigHelpers.FindVirtualDirectoryConfiguration(siteElement, virtualApplicationPath);

                if (virtualDirectoryConfiguration == null)
                {
                    // This will create both a virtual directory and a virtual application.
                    (virtualDirectoryConfiguration, virtualApplicationConfiguration) = Iis7ConfigHelpers.CreateVirtualDirectory(siteElement, virtualApplicationPath);
                }

                // An empty physical path keeps whatever IIS already holds and creates no folder.
                if (!string.IsNullOrEmpty(physicalPath))
                {
                    PhysicalPath = physicalPath;
                    virtualDirectoryConfiguration.SetAttributeValue(AttributeName.PhysicalPath, physicalPath);
                }

                if (!string.IsNullOrEmpty(appPoolId))
                {
                    virtualApplicationConfiguration.SetAttributeValue(AttributeName.ApplicationPool, appPoolId);
                }

                // Commits the directory, its application and their attributes in one write.
                serverManager.CommitChanges();
            }
        }

        private void InitializeDefaultVariableValues()
        {
            AccessRights = AccessRightTypes.Read | AccessRightTypes.Script;
            Authorization = AuthorizationTypes.None;
        }

        /// <summary>
        /// Populates the properties based on a virtual directory configuration element
        /// </summary>
        /// <param name="virtualDirectoryConfiguration"></param>
        /// <param name="serverManager"></param>
        private void PopulateProperties(ConfigurationElement virtualDirectoryConfiguration, ServerManager serverManager)
        {
            var hostSection = new HostSection(serverManager, VirtualLocation);
            var webSection = new WebSection(serverManager, VirtualLocation);

            // Password is read back so that a later CommitChanges writes it unchanged.
            AnonymousUserPass = ((object)hostSection.AnonymousAuthentication.GetAttributeValue(AttributeName.Password)).ToString();

            // Assigning through the property creates the folder if IIS points to one that no
            // longer exists.
            PhysicalPath = ((object) virtualDirectoryConfiguration.GetAttributeValue(AttributeName.PhysicalPath)).ToString();

            EnableDefaultDoc =
                (bool) webSection.DefaultDocument.GetAttributeValue(AttributeName.Enabled);
            // Only the first default document is kept; SetDefaultDoc later replaces the whole list
            // with that one entry.
            DefaultDoc = EnableDefaultDoc
                ? webSection.DefaultDocument.GetCollection(CollectionName.Files)?.FirstOrDefault()?.GetAttributeValue(AttributeName.Value)?.ToString()
                : null;

            EnableDirectoryBrowsing =
                (bool) webSection.DirectoryBrowse.GetAttributeValue(AttributeName.Enabled);

            var accessPolicy =
                (AccessPolicy) webSection.Handlers.GetAttributeValue(
                    AttributeName.AccessPolicy);
            // Rebuilt from the IIS flags so stale defaults from the constructor do not remain.
            AccessRights = AccessRightTypes.None;
            if (FlagIsSet(accessPolicy, AccessPolicy.Read))
                AccessRights |= AccessRightTypes.Read;
            if (FlagIsSet(accessPolicy, AccessPolicy.Execute))
                AccessRights |= AccessRightTypes.Execute;
            if (FlagIsSet(accessPolicy, AccessPolicy.Write))
                AccessRights |= AccessRightTypes.Write;
            if (FlagIsSet(accessPolicy, AccessPolicy.Script))
                AccessRights |= AccessRightTypes.Script;

            SslSettings = (SslFlags) hostSection.Access.GetAttributeValue(AttributeName.SslFlags);

            // Windows authentication is represented by the Ntlm flag.
            Authorization = AuthorizationTypes.None;
            if ((bool) hostSection.BasicAuthentication.GetAttributeValue(AttributeName.Enabled))
                Authorization |= AuthorizationTypes.Basic;
            if ((bool)hostSection.WindowsAuthentication.GetAttributeValue(AttributeName.Enabled))
                Authorization |= AuthorizationTypes.Ntlm;
            if ((bool)hostSection.AnonymousAuthentication.GetAttributeValue(AttributeName.Enabled))
                Authorization |= AuthorizationTypes.Anonymous;
            if ((bool)hostSection.DigestAuthentication.GetAttributeValue(AttributeName.Enabled))
                Authorization |= AuthorizationTypes.Digest;

            bool httpRedirectEnabled = (bool) webSection.HttpRedirect.GetAttributeValue(AttributeName.Enabled);
            HttpRedirect = httpRedirectEnabled
                ? webSection.HttpRedirect.GetAttributeValue(AttributeName.Destination).ToString()
                : null;
        }

        /// <summary>
        /// Works only for enums whose underlying type is int; the cast through object throws
        /// otherwise.
        /// </summary>
        private static bool FlagIsSet<T>(T value, T flag)
        {
            var bitmask = (int) (object) value;
            var theFlag = (int) (object) flag;

            return (bitmask & theFlag) == theFlag;
        }

        /// <summary>
        /// Commits changes made to the virtual directory configuration
        /// </summary>
        public void CommitChanges()
        {
            using (var serverManager = new ServerManager())
            {
                var hostSection = new HostSection(serverManager, VirtualLocation);
                var webSection = new WebSection(serverManager, VirtualLocation);

                // An empty password is not written, so an existing one is kept.
                if (!string.IsNullOrEmpty(AnonymousUserPass))
                {
                    hostSection.AnonymousAuthentication.SetAttributeValue(AttributeName.Password, AnonymousUserPass);
                }

                hostSection.AnonymousAuthentication.SetAttributeValue(AttributeName.Enabled, (Authorization & AuthorizationTypes.Anonymous) == AuthorizationTypes.Anonymous);

                SetDefaultDoc(webSection, DefaultDoc);

                webSection.Handlers.SetAttributeValue(AttributeName.AccessPolicy, GetAccessPolicy(AccessRights));
                hostSection.Access.SetAttributeValue(AttributeName.SslFlags, SslSettings);
                hostSection.BasicAuthentication.SetAttributeValue(AttributeName.Enabled, (Authorization & AuthorizationTypes.Basic) == AuthorizationTypes.Basic);
                hostSection.WindowsAuthentication.SetAttributeValue(AttributeName.Enabled, (Authorization & AuthorizationTypes.Ntlm) == AuthorizationTypes.Ntlm);

                webSection.DefaultDocument.SetAttributeValue(AttributeName.Enabled, EnableDefaultDoc);
                webSection.DirectoryBrowse.SetAttributeValue(AttributeName.Enabled, EnableDirectoryBrowsing);
                hostSection.DigestAuthentication.SetAttributeValue(AttributeName.Enabled, (Authorization & AuthorizationTypes.Digest) == AuthorizationTypes.Digest);

                // An empty redirect disables redirection but leaves the old destination in the
                // configuration.
                SetHttpRedirect(webSection, HttpRedirect);

                // Set script maps from derived classes
                if (ScriptMapsToAdd?.Any() == true)
                {
                    var metaDataCollection = webSection.Handlers.GetCollection();
                    foreach (var script in ScriptMapsToAdd)
                    {
                        SetHandlerMapping(metaDataCollection, script);
                    }
                }

                if (ScriptMapsToRemove?.Any() == true)
                {
                    var metaDataCollection = webSection.Handlers.GetCollection();
                    foreach (var script in ScriptMapsToRemove)
                    {
                        RemoveHandlerMapping(metaDataCollection, script);
                    }
                }

                serverManager.CommitChanges();
            }
        }

        private static void SetHandlerMapping(ConfigurationElementCollection handlersCollection, HandlerMapping mapping)
        {
            // Names compare case-insensitively; an existing mapping with the same name is kept
            // unchanged, not updated.
            if (!handlersCollection.Any(x => ((string)x.GetAttributeValue(AttributeName.Name)).Equals(mapping.Name, StringComparison.OrdinalIgnoreCase)))
            {
                var newElement = handlersCollection.CreateElement("add");
                newElement.SetAttributeValue(AttributeName.Name, mapping.Name);
                newElement.SetAttributeValue(AttributeName.Path, mapping.Path);
                newElement.SetAttributeValue(AttributeName.Verb, mapping.Verb);
                newElement.SetAttributeValue(AttributeName.Modules, mapping.Module);
                newElement.SetAttributeValue(AttributeName.ScriptProcessor, mapping.ScriptProcessor);
                newElement.SetAttributeValue(AttributeName.RequireAccess, mapping.RequireAccess);
                newElement.SetAttributeValue(AttributeName.ResponseBufferLimit, mapping.ResponseBufferLimit);
                // Inserted at the front so it takes precedence over inherited handlers that match
                // the same path.
                handlersCollection.AddAt(0, newElement);
            }
        }

        /// <summary>
        /// SingleOrDefault throws if more than one handler shares the name.
        /// </summary>
        private static void RemoveHandlerMapping(ConfigurationElementCollection handlersCollection, HandlerMapping mapping)
        {
            // search by name
            var matchElememt =
                handlersCollection.SingleOrDefault(x =>
                    ((string)x[AttributeName.Name]).Equals(mapping.Name, StringComparison.OrdinalIgnoreCase)) ??
                // search by module, path, verb and script path
                FindLegacyHandlerMapping(handlersCollection, mapping);

            if (matchElememt != null)
                handlersCollection.Remove(matchElememt);
        }

        /// <summary>
        /// Matches older mappings whose names start with "AboMapperCustom" and whose path is either
        /// the same or the same with a leading "*", for example ".abc" and "*.abc". More than one
        /// match throws.
        /// </summary>
        private static ConfigurationElement FindLegacyHandlerMapping(ConfigurationElementCollection handlersCollection, HandlerMapping mapping)
        {
            return handlersCollection
                // search by path regardless of the extension
                .Where(x => ((string)x.GetAttributeValue(AttributeName.Path)).Equals(mapping.Path, StringComparison.OrdinalIgnoreCase) || ((string)x[AttributeName.Path]).Equals("*" + mapping.Path, StringComparison.OrdinalIgnoreCase))
                .Where(x => ((string)x.GetAttributeValue(AttributeName.Name)).StartsWith("AboMapperCustom", StringComparison.OrdinalIgnoreCase))
                .Where(x => ((string)x.GetAttributeValue(AttributeName.Verb)).Equals(mapping.Verb, StringComparison.OrdinalIgnoreCase))
                .Where(x => ((string)x.GetAttributeValue(AttributeName.Modules)).Equals(mapping.Module, StringComparison.OrdinalIgnoreCase))
                .Where(x => ((string)x.GetAttributeValue(AttributeName.ScriptProcessor)).Equals(mapping.ScriptProcessor, StringComparison.OrdinalIgnoreCase))
                .SingleOrDefault();
        }

        private static void SetHttpRedirect(WebSection webSection, string httpRedirect)
        {
            bool enabled = !string.IsNullOrEmpty(httpRedirect);
            webSection.HttpRedirect.SetAttributeValue(AttributeName.Enabled, enabled);
            if (enabled)
            {
                webSection.HttpRedirect.SetAttributeValue(AttributeName.Destination, httpRedirect);
            }
        }

        private static string GetAccessPolicy(AccessRightTypes accessRights)
        {
            var policy = new List<string>();
            if ((accessRights & AccessRightTypes.Execute) == AccessRightTypes.Execute)
                policy.Add(Utilities.AccessRights.Execute);
            if ((accessRights & AccessRightTypes.Read) == AccessRightTypes.Read)
                policy.Add(Utilities.AccessRights.Read);
            if ((accessRights & AccessRightTypes.Script) == AccessRightTypes.Script)
                policy.Add(Utilities.AccessRights.Script);
            if ((accessRights & AccessRightTypes.Write) == AccessRightTypes.Write)
                policy.Add(Utilities.AccessRights.Write);

            // Produces a list such as "Execute, Read, Script"; no rights gives "None".
            return policy.Any() ? string.Join(", ", policy) : "None";
        }

        private static void SetDefaultDoc(WebSection webSection, string defaultDoc)
        {
            // An empty default document leaves the existing list untouched.
            if (!string.IsNullOrEmpty(defaultDoc))
            {
                // Clear out existing defaults
                var fcollection = webSection.DefaultDocument.GetCollection(CollectionName.Files);
                fcollection.Clear();

                var fpage = fcollection.CreateElement(ElementTag.Add);
                fpage.SetAttributeValue(AttributeName.Value, defaultDoc);

                fcollection.AddAt(0, fpage);
            }
        }

        /// <summary>
        /// Deletes the virtual directory.
        /// </summary>
        /// <param name="websiteId">Id of the web site.</param>
        /// <param name="webPath">The web path.</param>
        /// <exception cref="System.InvalidOperationException">Element not found!</exception>
        public static void DeleteVirtualDirectory(string websiteId, string webPath)
        {
            using (var serverManager = new ServerManager())
            {
                var site = Iis7ConfigHelpers.GetSite(websiteId, serverManager);
                var fullIisPathQuery = site.Name + "/" + webPath;

                var siteElement = Iis7ConfigHelpers.GetSiteConfiguration(site.Name, serverManager) ??
                                  throw new InvalidOperationException("Element not found!");

                var (virtualDirectoryConfiguration, virtualApplicationConfiguration) = Iis7ConfigHelpers.FindVirtualDirectoryConfiguration(siteElement, webPath);

                // The location entry is removed even when the directory is already gone, so
                // leftover per-path settings are also cleared.
                if (virtualDirectoryConfiguration != null)
                    Iis7ConfigHelpers.DeleteVirtualDirectory(siteElement, virtualApplicationConfiguration);

                serverManager.GetApplicationHostConfiguration().RemoveLocationPath(fullIisPathQuery);

                serverManager.CommitChanges();
            }
        }
    }
}
