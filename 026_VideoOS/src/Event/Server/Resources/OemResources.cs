using System;
using System.IO;
using System.Reflection;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Event.Server.Resources
{
    using System.Security;
    using System.Xml;

    /// <summary>
    /// Provides access to all OEM resource values.
    /// </summary>
    internal static class OemResources
    {
        #region Private fields

        /// <summary>
        /// This file name is looked up next to the assembly first, then under the app domain paths.
        /// </summary>
        private const string ResourceFilename = "resources.xml";

        // The OemResource package.
        private static OemResourcePackage _oemResourcePackage = null;

        #endregion

        /// <summary>
        /// Gets the full path to the VMS data directory below the common application data folder.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                // Before LoadAndValidate has run, this gives a path made of the placeholder names,
                // such as "...\[CompanyNameShort]\[EventServerApplicationNameShort]".
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CompanyNameShort, EventServerApplicationNameShort);
            }
        }

        /// <summary>
        /// Gets the OEM resource value for the <b>CompanyNameShort</b> resource item (short company name).
        /// </summary>
        public static string CompanyNameShort
        {
            // The property name itself is the resource key, through CallerMemberName. Renaming a
            // property changes which item is read.
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the OEM resource value for the <b>Manufacturer</b> resource item.
        /// </summary>
        public static string Manufacturer
        {
            get { return GetResourceString(); }
        }
        
        /// <summary>
        /// Gets the OEM resource value for the <b>EventServerApplicationNamePlain</b> resource item.
        /// </summary>
        public static string EventServerApplicationNamePlain
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the OEM resource value for the <b>EventServerApplicationNameShort</b> resource item.
        /// </summary>
        public static string EventServerApplicationNameShort
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the OEM resource value for the <b>EventServerApplicationName</b> resource item.
        /// </summary>
        public static string EventServerApplicationName
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the OEM resource value for the <b>EventServerServiceName</b> resource item.
        /// </summary>
        public static string EventServerServiceName
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the OEM resource value for the <b>EventServerServiceDisplayName</b> resource item.
        /// </summary>
        public static string EventServerServiceDisplayName
        {
            get { return GetResourceString(); }
        }
       
        /// <summary>
        /// Gets the OEM resource value for the <b>ProductNameCorporate</b> resource item.
        /// </summary>
        public static string ProductNameCorporate
        {
            get { return GetResourceString(); }
        }
        
        /// <summary>
        /// Gets the OEM resource value for the <b>ProductNameExpert</b> resource item.
        /// </summary>
        public static string ProductNameExpert
        {
            get { return GetResourceString(); }
        }
        
        /// <summary>
        /// Gets the OEM resource value for the <b>ProductNameEnterprise</b> resource item.
        /// </summary>
        public static string ProductNameEnterprise
        {
            get { return GetResourceString(); }
        }
        
        /// <summary>
        /// Gets the OEM resource value for the <b>ProductNameProfessional</b> resource item.
        /// </summary>
        public static string ProductNameProfessional
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the OEM resource value for the <b>ProductNameExpress</b> resource item.
        /// </summary>
        public static string ProductNameExpress
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the OEM resource value for the <b>ProductNameEssential</b> resource item.
        /// </summary>
        public static string ProductNameEssential
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Gets the OEM resource value for the <b>ProductNameGO</b> resource item.
        /// </summary>
        public static string ProductNameGO
        {
            get { return GetResourceString(); }
        }

        /// <summary>
        /// Loads the 'resources.xml' file and validates it. Throws <see cref="SecurityException"/>
        /// when the file is corrupted.
        /// </summary>
        public static void LoadAndValidate()
        {
            LoadAndValidate(new ResourcesFolderLocator(ResourceFilename));
        }
        
        /// <summary>
        /// Loads the OemResourcesXmlDocument.
        /// </summary>
        /// <param name="resourcesFolderLocator"></param>
        public static void LoadAndValidate(IResourcesFolderLocator resourcesFolderLocator)
        {
            var resourcesXmlDocument = new XmlDocument();
            // Throws if the file is missing or is not valid XML. In that case the earlier package,
            // if any, stays in place.
            resourcesXmlDocument.Load(resourcesFolderLocator.GetResourceFilePath);
            // The package is stored before the signature check. After a failed validation, lookups
            // still read from the unverified package.
            _oemResourcePackage = new OemResourcePackage(resourcesXmlDocument);
            if (!_oemResourcePackage.ValidateSignature())
            {
                throw new SecurityException("The OEM resource file is signed with an invalid signature.");
            }
        }
        
        /// <summary>
        /// Gets the value of the specified resource item.
        /// </summary>
        /// <remarks>
        /// No checks are performed on the validity of the specified resource item name; if no resource
        /// item exists the string "[name]" is returned.
        /// </remarks>
        /// <param name="name">The name of the resource item.</param>
        private static string GetResourceString([System.Runtime.CompilerServices.CallerMemberName] string name = "")
        {
            // If nothing has been loaded, the result is "[name]", never null.
            if (_oemResourcePackage == null)
                return "[" + name + "]";

            OemResourceItemBase item = _oemResourcePackage.GetResourceItem(name);
            if (item == null)
                return "[" + name + "]";

            // Gives null when the item exists but its value is not a string.
            return item.ResourceValueAsObject as string;
        }
    }

    /// <summary>
    /// Implements the <see cref="IResourcesFolderLocator"/> interface.
    /// </summary>
    public class ResourcesFolderLocator : IResourcesFolderLocator
    {
        private readonly string _resourceFilename;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourcesFolderLocator"/> class.
        /// </summary>
        /// <param name="resourceFileName">The name of the file containing the OEM resource.</param>
        public ResourcesFolderLocator(string resourceFileName)
        {
            _resourceFilename = resourceFileName;
        }

        /// <summary>
        /// Gets the absolute path to the file containing the OEM resources.
        /// </summary>
        /// <returns>
        /// The absolute file path to the file containing the OEM resources.
        /// </returns>
        public string GetResourceFilePath
        {
            get
            {
                // The assembly's own folder is preferred. The app domain paths are used only when
                // the file is not there.
                string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (!File.Exists(Path.Combine(folder, _resourceFilename)))
                {
                    folder = AppDomain.CurrentDomain.BaseDirectory;
                    // Hack to get the valid RelativeSearchPath
                    if (AppDomain.CurrentDomain.RelativeSearchPath != null && AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                    {
                        // RelativeSearchPath may hold several directories separated by semicolons.
                        // It is used as one path here.
                        if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                        {
                            folder = AppDomain.CurrentDomain.RelativeSearchPath;
                        }
                        else
                        {
                            DirectoryInfo di = new DirectoryInfo(Path.Combine(folder, AppDomain.CurrentDomain.RelativeSearchPath));
                            folder = di.FullName;
                        }
                    }
                }

                // The returned path is not checked for existence. The XML load reports a missing
                // file.
                return Path.Combine(folder, _resourceFilename);
            }
        }
    }
}
