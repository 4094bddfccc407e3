/*
 * Gives the process one lazily built access point to OEM branding resources read from two XML
 * resource packages. The static Instance getter creates one OemResources with an
 * ApplicationFolderLocater under a double-checked lock. Each per-application property then builds
 * its resources object once, under the shared sync lock, from the package it needs: SmartClient
 * reads resourcesSharedComponent.xml and every other property reads resources.xml. Packages load
 * on first demand, and the first load fixes the package directory unless one was set beforehand. A
 * package that fails signature validation sets the static InDemoMode flag, and Refresh drops the
 * singleton so the next Instance access starts over.
 */
using System;
using System.Xml;
using VideoOS.Utilities.OemResource;


namespace VideoOS.Vms.Utilities.Oem
{
    ///<summary>
    /// Base class that is used to access OEM resources.
    ///</summary>
    public class OemResources : IOemResources
    {
        /// <summary>
        /// Consulted only when a package is loaded while resourcePackageDirectory is still null, to
        /// find the folder that holds that package file.
        /// </summary>
        private IApplicationFolderLocater applicationFolderLocater;

        ///<summary>Singleton instance of OemResources class.</summary>
        static volatile OemResources instance;

        /// <summary>Current resourcepackage.</summary>
        private OemResourcePackage xpcoResourcePackage;

        /// <summary>Current resourcepackage.</summary>
        private OemResourcePackage scResourcePackage;

        /// <summary>The directory to search for the resource package.</summary>
        private string resourcePackageDirectory;

        /// <summary>AppResources class instance.</summary>
        private AppResources appResources;

        /// <summary>SqlServerResources class instance.</summary>
        private SqlServerResources sqlResources;

        /// <summary>ManagerResources class instance.</summary>
        private ManagerResources managerResources;

        /// <summary>ServerResources class instance.</summary>
        private ServerResources serverResources;

        /// <summary>FailoverServerResources class instance.</summary>
        private FailoverServerResources failoverServerResources;

        /// <summary>RecordingServerResources class instance.</summary>
        private RecorderResources recorderResources;

        /// <summary>MobileServerResources class instance.</summary>
        private MobileServerResources mobileServerResources;

        /// <summary>ReportWebServerResources class instance.</summary>
        private ReportWebServerResources reportWebServerResources;

        /// <summary>VideoWallResources class instance.</summary>
        private VideoWallResources videoWallResources;

        /// <summary>ServiceChannelResources class instance.</summary>
        private ServiceChannelResources serviceChannelResources;

        /// <summary>SmartClientResources class instance.</summary>
        private SmartClientResources smartClientResources;

        /// <summary>DataCollectorResources class instance.</summary>
        private DataCollectorResources dataCollectorResources;

        /// <summary>
        /// Goes through the static Instance rather than this object, so callers using the interface
        /// get the App resources of whichever object is the current singleton.
        /// </summary>
        IAppResources IOemResources.App
        {
            get
            {
                return Instance.App;
            }
        }

        /// <summary>
        /// Set to true when any loaded package fails ValidateSignature; it is static, and Refresh
        /// does not clear it, so it stays true for the rest of the process.
        /// </summary>
        public static bool InDemoMode { get; private set; }

        public static OemResources Instance
        {
            get
            {
                // Unlocked fast path; the field is volatile, so a reference published by another
                // thread is read directly without taking instanceSync.
                if (instance != null)
                    return instance;

                lock (instanceSync)
                {
                    // Takes a lock and tests for null again in case another already performed the operation.
                    if (instance == null)
                        instance = new OemResources(new ApplicationFolderLocater());
                }

                return instance;
            }
        }

        /// <summary>
        /// Guards only creation of the singleton, while sync below is per object and guards the
        /// lazily loaded packages, the resources objects and the package directory.
        /// </summary>
        private static object instanceSync = new object();
        private Object sync = new Object();

        /// <summary>Constructor</summary>
        public OemResources(IApplicationFolderLocater locater)
        {
            applicationFolderLocater = locater;
            // Storing this into the static field means that constructing any OemResources, for
            // example with a different locater, makes it the object Instance returns from then on.
            instance = this;
        }

        /// <summary>
        /// The next Instance access builds a new object, which reloads both packages from disk and
        /// rebuilds every resources object; references callers already hold keep the old data.
        /// </summary>
        public static void Refresh()
        {
            instance = null;
        }

        ///<summary>
        /// The directory to search for the resource package.
        /// Default is the applications exe directory, or the application folder.
        ///</summary>
        public string ResourcePackageDirectory
        {
            get
            {
                if (resourcePackageDirectory == null)
                {
                    // Reading the package forces resources.xml to load, and that load fills
                    // resourcePackageDirectory through the locater when it is unset, so the getter
                    // returns the located folder.
                    OemResourcePackage t = XPCOResourcePackage;
                }
                return resourcePackageDirectory;
            }
            set
            {
                // Packages that are already cached are not reloaded, so a new directory only
                // affects packages that are loaded after it is set.
                lock (sync)
                {
                    resourcePackageDirectory = value;
                }
            }
        }

        #region Resource Packages
        /// <summary>Gets the current resourcepackage</summary>
        private OemResourcePackage XPCOResourcePackage
        {
            get
            {
                if (xpcoResourcePackage != null)
                {
                    return xpcoResourcePackage;
                }
                lock (sync)
                {
                    // Checked again under the lock so that two threads racing past the first check
                    // do not both load and parse the file.
                    if (xpcoResourcePackage != null)
                    {
                        return xpcoResourcePackage;
                    }
                    // Resource getters call this while already holding sync; C# lock is reentrant
                    // for the same thread, so taking sync again here does not deadlock.
                    xpcoResourcePackage = LoadAndValidateOemResourceFile("resources.xml");
                }
                return xpcoResourcePackage;
            }
        }

        /// <summary>Gets the current resourcepackage</summary>
        private OemResourcePackage SCResourcePackage
        {
            get
            {
                if (scResourcePackage != null)
                {
                    return scResourcePackage;
                }
                lock (sync)
                {
                    if (scResourcePackage != null)
                    {
                        return scResourcePackage;
                    }
                    // The directory comes from whichever package loaded first: if resources.xml
                    // was loaded earlier, this file is looked for in that same folder rather than
                    // being located by its own name.
                    scResourcePackage = LoadAndValidateOemResourceFile("resourcesSharedComponent.xml");
                }
                return scResourcePackage;
            }
        }

        /// <summary>Loads an OEM resource file and validates the signature</summary>
        private OemResourcePackage LoadAndValidateOemResourceFile(string fileName)
        {
            // The locater returns the executing assembly's folder when fileName exists there, and
            // otherwise falls back to the AppDomain base directory or its relative search path.
            if (resourcePackageDirectory == null)
                resourcePackageDirectory = applicationFolderLocater.GetApplicationFolder(fileName);

            string path = System.IO.Path.Combine(resourcePackageDirectory, fileName);
            XmlDocument doc = new XmlDocument();
            // A missing or malformed file throws here and is not caught, so the exception leaves
            // whatever property triggered the load, and the cached field stays null so the next
            // access tries again.
            doc.Load(path);
            OemResourcePackage package = new OemResourcePackage(doc);
            // A package with a bad signature is not rejected: it is still returned and used, and
            // only the demo flag records the failure.
            if (!package.ValidateSignature())
                InDemoMode = true;
            return package;
        }

        #endregion

        #region Resources

        ///<summary>Gets the app resources.</summary>
        ///<Example>OemResources.Instance.App.CompanyName</Example>
        public AppResources App
        {
            get
            {
                if (appResources != null)
                {
                    return appResources;
                }
                lock (sync)
                {
                    if (appResources != null)
                    {
                        return appResources;
                    }
                    // Built inside the lock after the second null check, so each OemResources
                    // holds at most one AppResources, shared by every caller.
                    appResources = new AppResources(XPCOResourcePackage);
                    return appResources;
                }
            }
        }

        public SqlServerResources SqlServer
        {
            get
            {
                if (sqlResources != null)
                {
                    return sqlResources;
                }

                lock (sync)
                {
                    if (sqlResources != null)
                    {
                        return sqlResources;
                    }
                    sqlResources = new SqlServerResources(XPCOResourcePackage);
                    return sqlResources;
                }
            }
        }

        ///<summary>Gets the manager resources</summary>
        public IManagerResources Manager
        {
            get 
            {
                if (managerResources != null)
                {
                    return managerResources;
                }

                lock (sync)
                {
                    if (managerResources != null)
                    {
                        return managerResources;
                    }

                    // Like every resources object except SmartClient, this one wraps the
                    // resources.xml package, so the first access also triggers that file's load if
                    // it has not happened yet.
                    managerResources = new ManagerResources(XPCOResourcePackage);
                    return managerResources;
                }
            }
        }

        ///<summary>Gets the server resources.</summary>
        public IServerResources Server
        {
            get
            {
                if (serverResources != null)
                {
                    return serverResources;
                }

                lock (sync)
                {
                    if (serverResources != null)
                    {
                        return serverResources;
                    }
                    // Server is also reached from other resources classes through Instance, for
                    // example for DefaultInstallDir in folder paths, so its package must load
                    // without error for those paths to resolve.
                    serverResources = new ServerResources(XPCOResourcePackage);
                    return serverResources;
                }
            }
        }

        public FailoverServerResources FailoverServer
        {
            get
            {
                if (failoverServerResources != null)
                {
                    return failoverServerResources;
                }
                
                lock (sync)
                {
                    if (failoverServerResources != null)
                    {
                        return failoverServerResources;
                    }
                    failoverServerResources = new FailoverServerResources(XPCOResourcePackage);
                    return failoverServerResources;
                }
            }
        }

        public IRecorderResources Recorder
        {
            get
            {
                if (recorderResources != null)
                {
                    return recorderResources;
                }

                lock (sync)
                {
                    if (recorderResources != null)
                    {
                        return recorderResources;
                    }
                    recorderResources = new RecorderResources(XPCOResourcePackage);
                    return recorderResources;
                }
            }
        }

        ///<summary>Gets the mobile server resources.</summary>
        public MobileServerResources MobileServer
        {
            get
            {
                if (mobileServerResources != null)
                {
                    return mobileServerResources;
                }

                lock (sync)
                {
                    if (mobileServerResources != null)
                    {
                        return mobileServerResources;
                    }
                    mobileServerResources = new MobileServerResources(XPCOResourcePackage);
                    return mobileServerResources;
                }
            }
        }

        ///<summary>Gets the report web server resources.</summary>
        public ReportWebServerResources ReportWebServer
        {
            get 
            {
                if (reportWebServerResources != null)
                {
                    return reportWebServerResources;
                }
                
                lock (sync)
                {
                    if (reportWebServerResources != null)
                    {
                        return reportWebServerResources;
                    }
                    reportWebServerResources = new ReportWebServerResources(XPCOResourcePackage);
                    return reportWebServerResources;
                }
            }
        }

        ///<summary>Gets the VideowWall resources.</summary>
        public VideoWallResources VideoWall
        {
            get
            {
                if (videoWallResources != null)
                {
                    return videoWallResources;
                }

                lock (sync)
                {
                    if (videoWallResources != null)
                    {
                        return videoWallResources;
                    }
                    videoWallResources = new VideoWallResources(XPCOResourcePackage);
                    return videoWallResources;
                }
            }
        }

        ///<summary>Gets the servicechannel resources.</summary>
        public ServiceChannelResources ServiceChannel
        {
            get
            {
                if (serviceChannelResources != null)
                {
                    return serviceChannelResources;
                }

                lock (sync)
                {
                    if (serviceChannelResources != null)
                    {
                        return serviceChannelResources;
                    }
                    serviceChannelResources = new ServiceChannelResources(XPCOResourcePackage);
                    return serviceChannelResources;
                }
            }
        }

        ///<summary>Gets the smart client resources.</summary>
        public SmartClientResources SmartClient
        {
            get
            {
                if (smartClientResources != null)
                {
                    return smartClientResources;
                }

                lock (sync)
                {
                    if (smartClientResources != null)
                    {
                        return smartClientResources;
                    }
                    // The only resources object built from resourcesSharedComponent.xml; accessing
                    // it loads that second package, which can also set InDemoMode on its own.
                    smartClientResources = new SmartClientResources(SCResourcePackage);
                    return smartClientResources;
                }
            }
        }

        ///<summary>Gets the data collector resources.</summary>
        public DataCollectorResources DataCollector
        {
            get
            {
                if (dataCollectorResources != null)
                {
                    return dataCollectorResources;
                }

                lock (sync)
                {
                    if (dataCollectorResources != null)
                    {
                        return dataCollectorResources;
                    }
                    dataCollectorResources = new DataCollectorResources(XPCOResourcePackage);
                    return dataCollectorResources;
                }
            }
        }
        #endregion

        #region String resource alias replacements

        /// <summary>
        /// Replaces the following OEM specific aliases.
        /// Matrix -> OemResources.Instance.Manager.MatrixApplicationName
        /// {PRODUCT NAME} -> ""
        /// {MANAGEMENT CLIENT} -> OemResources.Instance.Manager.ApplicationNameShort
        /// {SMARTWALL} -> OemResources.Instance.VideoWall.ApplicationNameShort
        /// {SC} -> OemResources.Instance.SmartClient.ClientName
        /// </summary>
        /// <param name="value">the source string to modify</param>
        /// <returns>string with replaced values</returns>
        public static string ReplaceAliases(string value)
        {
            // An empty string still passes this check and, because the replacement values are read
            // eagerly, still loads the Manager, VideoWall and SmartClient resources before
            // returning empty.
            if (value == null)
                throw new ArgumentNullException("value");

            // Replacements run in this order and are ordinal and case-sensitive. "Matrix" is
            // replaced anywhere, even inside longer words, and a value inserted earlier that
            // contains a later token such as {SC} is replaced too; for example "{PRODUCT NAME}{SC}
            // help" becomes the client name followed by " help".
            return value.Replace("{PRODUCT NAME}", "")
                        .Replace("Matrix", Instance.Manager.MatrixApplicationName)
                        .Replace("{MANAGEMENT CLIENT}", Instance.Manager.ApplicationNameShort)
                        .Replace("{SMARTWALL}", Instance.VideoWall.ApplicationNameShort)
                        .Replace("{SC}", Instance.SmartClient.ClientName);
        }

        #endregion
    }
}
