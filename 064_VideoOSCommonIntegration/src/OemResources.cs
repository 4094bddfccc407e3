using System;
using System.IO;
using System.Reflection;
using System.Xml;
using VideoOS.Common.Integration.Oem;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// In case you need to customize resources beyond what is supported in this default implementation, you can override all methods of this class in a
    /// subclass, such that products integrated with VideoOS platform can use this subclass that can provide custom resources.
    /// </summary>
    public class OemResources : IOemResources
    {
        /// <summary>
        /// Used only to find the folder of the first package loaded; once resourcePackageDirectory
        /// is set it is no longer consulted.
        /// </summary>
        private IApplicationFolderLocater applicationFolderLocater;

        /// <summary>
        /// Volatile so the unlocked null check in Instance sees a fully published object; the
        /// constructor and Refresh also write it without the lock.
        /// </summary>
        private static volatile OemResources instance;
        private static object instanceSync = new Object();
        private OemResourcePackage xpcoResourcePackage;
        private OemResourcePackage scResourcePackage;
        private String resourcePackageDirectory;

        private AppResources appResources;
        private SqlServerResources sqlResources;
        private ManagerResources managerResources;
        private ServerResources serverResources;
        private FailoverServerResources failoverServerResources;
        private ManagementFailoverResources managementFailoverResources;
        private RecorderResources recorderResources;
        private MobileServerResources mobileServerResources;
        private IncidentManagerResources incidentManagerResources;
        private ReportWebServerResources reportWebServerResources;
        private VideoWallResources videoWallResources;
        private ServiceChannelResources serviceChannelResources;
        private SmartClientResources smartClientResources;
        private DataCollectorResources dataCollectorResources;

        /// <summary>
        /// Explicit interface member routes through the singleton, not this object, so a
        /// non-singleton instance still answers with the singleton's App.
        /// </summary>
        IAppResources IOemResources.App { get { return Instance.App; } }

        /// <summary>
        /// Indicates if OES XML has valid signature or not.
        /// </summary>
        public static bool InDemoMode
        {
            // Only ever set to true; a later valid package does not clear it, and Refresh does not
            // reset it either.
            get;
            private set;
        }

        /// <summary>
        /// Default resources singleton instance.
        /// </summary>
        public static OemResources Instance
        {
            get
            {
                // Double-checked locking: the fast path skips the lock once an instance exists,
                // and the second check inside stops two threads that both saw null from each
                // building one.
                if (instance != null)
                    return instance;

                lock (instanceSync)
                {
                    if (instance == null)
                        instance = new OemResources(new ApplicationFolderLocater());
                }
                return instance;
            }
        }

        private object sync = new Object();

        /// <summary>
        /// Creates a singleton instance of the resource class and sets the specified application folder locater for loading
        /// the resource package.
        /// </summary>
        /// <param name="locater">Locater object to specify how to locate the resource package.
        /// This class is giving you the flexibility of defining the lookup.</param>
        public OemResources(IApplicationFolderLocater locater)
        {
            applicationFolderLocater = locater;
            
            // Every construction replaces the singleton, so creating a subclass with a custom
            // locater makes Instance return it from then on.
            instance = this;
        }

        /// <summary>
        /// Reset singleton instance to make sure the resources files are reloaded.
        /// </summary>
        public static void Refresh()
        {
            // Only drops the reference; the next Instance access builds a fresh object that
            // reloads both XML files. Holders of the old object keep its cached packages.
            instance = null;
        }

        /// <summary>
        /// Defines the directory where the oem resource xml resides. 
        /// Set this before referencing any resource properties, otherwise the default executing folder or current working
        /// directory is used.
        /// 
        /// </summary>
        public String ResourcePackageDirectory 
        { 
            // Reading the property forces a load of resources.xml, because the folder is resolved
            // as a side effect of loading.
            get { 
                // this is to auto-load oem resource XML file if this property is accessed before it is loaded.
                if (resourcePackageDirectory == null)
                {
                    OemResourcePackage rp = XPCOResourcePackage;
                }
                return resourcePackageDirectory; 
            } 
            // Has effect only before the first package loads; after that the cached packages
            // already point at the old folder.
            set { lock (sync) { resourcePackageDirectory = value; } } }

        /// <summary>
        /// Lazily loaded package behind most resource groups; loaded once per instance under sync.
        /// </summary>
        private OemResourcePackage XPCOResourcePackage
        {
            get
            {
                if (xpcoResourcePackage != null)
                    return xpcoResourcePackage;
                lock (sync)
                {
                    if (xpcoResourcePackage != null)
                        return xpcoResourcePackage;

                    xpcoResourcePackage = LoadAndValidateOemResourceFile("resources.xml");
                }
                return xpcoResourcePackage;
            }
        }

        /// <summary>
        /// Separate package file used only by SmartClient; it shares the folder resolved by
        /// whichever package loaded first.
        /// </summary>
        private OemResourcePackage SCResourcePackage
        {
            get
            {
                if (scResourcePackage != null)
                    return scResourcePackage;
                lock (sync)
                {
                    if (scResourcePackage != null)
                        return scResourcePackage;

                    scResourcePackage = LoadAndValidateOemResourceFile("resourcesSharedComponent.xml");
                }
                return scResourcePackage;
            }
        }

        /// <summary>
        /// Runs under sync from both package getters. A missing or malformed file throws from
        /// XmlDocument.Load and leaves the cached field null, so the next access retries.
        /// </summary>
        private OemResourcePackage LoadAndValidateOemResourceFile(string fileName)
        {
            // Load resource package of resource XML file
            if (resourcePackageDirectory == null)
                resourcePackageDirectory = applicationFolderLocater.GetApplicationFolder(fileName); // this object's ResourcePackageDirectory will be set when loading and parsing the resources.xml file

            // Both files must sit in the same folder, because the folder is located using only the
            // first file's name.
            string path = Path.Combine(resourcePackageDirectory, fileName);
            XmlDocument xmlFileDocument = new XmlDocument();
            xmlFileDocument.Load(path);
            OemResourcePackage package = new OemResourcePackage(xmlFileDocument);

            // to check if resource XML file is valid. 
            // the hashcode has to match, otherwise it is unrecognized XML data source. Assume hackers manipulated the data or XML file corrupted
            if (!package.ValidateSignature())
            {
                // A bad signature does not stop loading; the package is still returned and used,
                // and only the demo flag records the failure.
                InDemoMode = true;
            }

            return package;
        }

        /// <summary>
        /// Access the vendor's resource objects of the shared instance.
        /// </summary>
        public static VendorResources Vendor
        {
            get { return new VendorResources(Instance.XPCOResourcePackage); }
        }

        /// <summary>
        /// Access App-specific resource objects.
        /// </summary>
        public AppResources App
        {
            get
            {
                if (appResources != null)
                    return appResources;
                lock (sync)
                {
                    if (appResources != null)
                        return appResources;
                    // Each resource group is created once and wraps the shared package; lock
                    // ordering is safe because XPCOResourcePackage takes the same reentrant sync
                    // lock.
                    appResources = new AppResources(XPCOResourcePackage);
                    return appResources;
                }
            }
        }

        /// <summary>
        /// Access Sql Server-specific resource objects.
        /// </summary>
        public SqlServerResources SqlServer
        {
            get
            {
                if (sqlResources != null)
                    return sqlResources;
                lock (sync)
                {
                    if (sqlResources != null)
                        return sqlResources;
                    sqlResources = new SqlServerResources(XPCOResourcePackage);
                    return sqlResources;
                }
            }
        }

        /// <summary>
        /// Access Management Client-specific resource objects.
        /// </summary>
        public IManagerResources Manager
        {
            get
            {
                if (managerResources != null)
                    return managerResources;
                lock (sync)
                {
                    if (managerResources != null)
                        return managerResources;
                    managerResources = new ManagerResources(XPCOResourcePackage);
                    return managerResources;
                }
            }
        }

        /// <summary>
        /// Access Management Server-specific resource objects.
        /// </summary>
        public IServerResources Server
        {
            get
            {
                if (serverResources != null)
                    return serverResources;
                lock (sync)
                {
                    if (serverResources != null)
                        return serverResources;
                    serverResources = new ServerResources(XPCOResourcePackage);
                    return serverResources;
                }
            }
        }

        /// <summary>
        /// Access Failover Server-specific resource objects.
        /// </summary>
        public IFailoverServerResources FailoverServer
        {
            get
            {
                if (failoverServerResources != null)
                    return failoverServerResources;
                lock (sync)
                {
                    if (failoverServerResources != null)
                        return failoverServerResources;
                    failoverServerResources = new FailoverServerResources(XPCOResourcePackage);
                    return failoverServerResources;
                }
            }
        }

        /// <summary>
        /// Access Failover Management Server-specific resource objects.
        /// </summary>
        public IManagementFailoverResources ManagementFailoverServer
        {
            get
            {
                if (managementFailoverResources != null)
                    return managementFailoverResources;
                lock (sync)
                {
                    if (managementFailoverResources != null)
                        return managementFailoverResources;
                    managementFailoverResources = new ManagementFailoverResources(XPCOResourcePackage);
                    return managementFailoverResources;
                }
            }
        }

        /// <summary>
        /// Access Recording Server-specific resource objects.
        /// </summary>
        public IRecorderResources Recorder
        {
            get
            {
                if (recorderResources != null)
                    return recorderResources;
                lock (sync)
                {
                    if (recorderResources != null)
                        return recorderResources;
                    recorderResources = new RecorderResources(XPCOResourcePackage);
                    return recorderResources;
                }
            }
        }

        /// <summary>
        /// Access Mobile Server-specific resource objects.
        /// </summary>
        public MobileServerResources MobileServer
        {
            get
            {
                if (mobileServerResources != null)
                    return mobileServerResources;
                lock (sync)
                {
                    if (mobileServerResources != null)
                        return mobileServerResources;
                    mobileServerResources = new MobileServerResources(XPCOResourcePackage);
                    return mobileServerResources;
                }
            }
        }

        /// <summary>
        /// Access Incident Manager-specific resource objects.
        /// </summary>
        public IncidentManagerResources IncidentManagerResources
        {
            get
            {
                if (incidentManagerResources != null)
                    return incidentManagerResources;
                lock (sync)
                {
                    if (incidentManagerResources != null)
                        return incidentManagerResources;
                    incidentManagerResources = new IncidentManagerResources(XPCOResourcePackage);
                    return incidentManagerResources;
                }
            }
        }

        /// <summary>
        /// Access Report Web Server-specific resource objects.
        /// </summary>
        public ReportWebServerResources ReportWebServer
        {
            get
            {
                if (reportWebServerResources != null)
                    return reportWebServerResources;
                lock (sync)
                {
                    if (reportWebServerResources != null)
                        return reportWebServerResources;
                    reportWebServerResources = new ReportWebServerResources(XPCOResourcePackage);
                    return reportWebServerResources;
                }
            }
        }

        /// <summary>
        /// Access Video Wall-specific resource objects.
        /// </summary>
        public VideoWallResources VideoWall
        {
            get
            {
                if (videoWallResources != null)
                    return videoWallResources;
                lock (sync)
                {
                    if (videoWallResources != null)
                        return videoWallResources;
                    videoWallResources = new VideoWallResources(XPCOResourcePackage);
                    return videoWallResources;
                }
            }
        }

        /// <summary>
        /// Access Service Channel-specific resource objects.
        /// </summary>
        public ServiceChannelResources ServiceChannel
        {
            get
            {
                if (serviceChannelResources != null)
                    return serviceChannelResources;
                lock (sync)
                {
                    if (serviceChannelResources != null)
                        return serviceChannelResources;
                    serviceChannelResources = new ServiceChannelResources(XPCOResourcePackage);
                    return serviceChannelResources;
                }
            }
        }


        /// <summary>
        /// Access Data Collector-specific resource objects.
        /// </summary>
        public DataCollectorResources DataCollector
        {
            get
            {
                if (dataCollectorResources != null)
                    return dataCollectorResources;
                lock (sync)
                {
                    if (dataCollectorResources != null)
                        return dataCollectorResources;
                    dataCollectorResources = new DataCollectorResources(XPCOResourcePackage);
                    return dataCollectorResources;
                }
            }
        }

        /// <summary>
        /// Access Smart Client-specific resource objects.
        /// </summary>
        public SmartClientResources SmartClient
        {
            get
            {
                if (smartClientResources != null)
                    return smartClientResources;
                lock (sync)
                {
                    if (smartClientResources != null)
                        return smartClientResources;
                    // The only group built from the shared-component package, so its values come
                    // from resourcesSharedComponent.xml.
                    smartClientResources = new SmartClientResources(SCResourcePackage);
                    return smartClientResources;
                }
            }
        }

        /// <summary>
        /// Replaces all aliases in the given value and returns the resulting value.
        /// 
        /// NOTE: the value has to be valid for replacement even if no alias is found in the value.
        /// 
        /// It is an anti-pattern to overriding object members, use parameter instead.
        /// </summary>
        /// <param name="value">the value to replace aliases in</param>
        /// <returns>the value with aliases replaced</returns>
        public static string ReplaceAliases(String value)
        {
            // Replacements run in order on the growing string. "Matrix" is a bare word, not a
            // placeholder, so any occurrence of it in the text is replaced, including one brought
            // in by an earlier substitution.
            if (value == null)
                throw new ArgumentNullException("value");

            // Each call goes through Instance, so it forces loading of both resource packages even
            // when no placeholder is present.
            return value.Replace("{PRODUCT NAME}", "")
                        .Replace("Matrix", OemResources.Instance.Manager.MatrixApplicationName)
                        .Replace("{MANAGEMENT CLIENT}", OemResources.Instance.Manager.ApplicationNameShort)
                        .Replace("{SMARTWALL}", OemResources.Instance.VideoWall.ApplicationNameShort)
                        .Replace("{SC}", OemResources.Instance.SmartClient.ClientName);
        }
    }

    /// <summary>
    /// Default implementation of the application folder locater.
    /// </summary>
    public class ApplicationFolderLocater : IApplicationFolderLocater
    {
        /// <summary>
        /// Search order: the folder of this assembly, if the file is there; otherwise the AppDomain
        /// base folder, overridden by its private bin path when one is set. The returned folder is
        /// not checked for the file in the fallback case.
        /// </summary>
        public String GetApplicationFolder(String resourceFileName)
        {

            String path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); // the directory where interface file resides.
            if (File.Exists(Path.Combine(path, resourceFileName)))
                return path;

            path = AppDomain.CurrentDomain.BaseDirectory; // the application folder
            
            if (AppDomain.CurrentDomain.RelativeSearchPath != null &&
                AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
            {
                if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                {
                    path = AppDomain.CurrentDomain.RelativeSearchPath;
                }
                else
                {
                    // A relative search path is resolved against the base folder; with several
                    // paths separated by semicolons the whole string is combined as one path.
                    path = new DirectoryInfo(Path.Combine(path, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
                }
            }

            return path;
        }
    }
}
