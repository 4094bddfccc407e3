using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;

using VideoOS.IM.Plugin.WPFControls.CommonCode.OEM;
using VideoOS.IM.Plugin.Service.Properties;
using VideoOS.Utilities.OemResource;
using VideoOS.Utilities.Validation;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.OEM
{
    /// <summary>
    /// Uses the VideoOS.Utilities.OemResources to read resource items and store them statically, ready for easy reuse in OEM specific code.
    /// </summary>
    internal class OemResources : IOemResourcesController
    {
        private const string ResourceFilename = "resources.xml";

        /// <summary>
        /// Each property name doubles as the key looked up in resources.xml, so renaming a property
        /// changes which resource it reads.
        /// </summary>
        [NotNull]
        public string ProductVersion => GetResourceString();

        [NotNull]
        public string ManagerApplicationHelpUrl => GetResourceString();

        [NotNull]
        public string IncidentManagerApplicationNameLong => GetResourceString();

        [NotNull]
        public string IncidentManagerApplicationName => GetResourceString();

        public string SmartClientProductName => GetResourceString();

        [NotNull]
        public string Manufacturer => GetResourceString();

        [NotNull]
        public string ManagerApplicationName => GetResourceString();

        [NotNull]
        public string PrivacyGuideUrl => GetResourceString();

        [NotNull]
        public string ProductNameWithoutCompany => GetResourceString();
       
        [NotNull]
        public Image BannerLeft => (Image) GetResourceImage();
        [NotNull]
        public Image BannerMiddle => (Image) GetResourceImage();
        [NotNull]
        public Image BannerRight => (Image) GetResourceImage();


        /// <summary>
        /// Private so that Instance is the only way to obtain an object.
        /// </summary>
        private OemResources() { }

        /// <summary>
        /// Singleton instance of OemResources class.
        /// </summary>
        public static OemResources Instance => Lazy.Value;

        /// <summary>
        /// The path to the resources.xml file containing the OEM specific strings, images and other resources.
        /// </summary>
        private static string ResourceFilePath
        {
            get
            {
                string pathRoot;
                // The entry assembly's folder wins when it holds resources.xml. Otherwise the app
                // domain's base directory or its RelativeSearchPath is used.
                string managedOutputPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                if (File.Exists(Path.Combine(managedOutputPath, ResourceFilename)))
                {
                    pathRoot = managedOutputPath;
                }
                else
                {
                    // The location resources.xml is related to the application domain base directory.
                    pathRoot = AppDomain.CurrentDomain.BaseDirectory;
                    if (!string.IsNullOrEmpty(AppDomain.CurrentDomain.RelativeSearchPath))
                    {
                        // A relative search path is resolved against the base directory, so
                        // C:\App\ with "bin" gives C:\App\bin.
                        if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                        {
                            pathRoot = AppDomain.CurrentDomain.RelativeSearchPath;
                        }
                        else
                        {
                            pathRoot = new DirectoryInfo(Path.Combine(pathRoot, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
                        }
                    }
                }

                return Path.Combine(pathRoot, ResourceFilename);
            }
        }
        
        /// <summary>
        /// The Lazy instance of OemResourcePackage containing all OEM mapped resource names and values
        /// </summary>
        private static readonly Lazy<OemResourcePackage> _oemResourcePackage = new Lazy<OemResourcePackage>(() =>
        {
            // Runs once, on the first resource lookup. With the default Lazy mode an exception
            // from Load is cached and rethrown on every later access.
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(ResourceFilePath);
            var oemResourcePackage = new OemResourcePackage(xmlDocument);
            return oemResourcePackage;
        });

        /// <summary>
        /// This is used to retrieve a string from the resource.xml file where the key is the calling method/property name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string GetResourceString([CallerMemberName] string name = "")
        {
            // The key is the caller's member name. The "as" cast returns null when the stored
            // value is not a string.
            var value = _oemResourcePackage.Value.GetResourceItem(name).ResourceValueAsObject as string;
            return value;
        }

        /// <summary>
        /// This is used to retrieve an Image from the resource.xml file where the key is the calling method/property name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static Image GetResourceImage([CallerMemberName] string name = "")
        {
            // Returns null when the stored value is not an Image.
            return _oemResourcePackage.Value.GetResourceItem(name).ResourceValueAsObject as Image;
        }

        /// <summary>
        /// This is used for creating a singleton instance of OemResources without implementing a double checked lock.  
        /// </summary>
        private static readonly Lazy<OemResources> Lazy = new Lazy<OemResources>(() =>
        {
            // Lazy's default thread-safety mode runs this factory at most once, even when several
            // threads ask at the same time.
            var oemRessources = new OemResources();
            return oemRessources;
        });
    }
}
