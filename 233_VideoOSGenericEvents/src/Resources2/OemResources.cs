using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Generic.Events.Resources2
{
    /// <summary>
    /// Strongly typed resources accessor
    /// </summary>
    static class OemResources
    {
        /// <summary>
        /// The file is looked up first next to the entry assembly, then under the app domain's base
        /// or private search path.
        /// </summary>
        private const string ResourceFilename = "resources.xml";

        /// <summary>
        /// Lazy loads the file once on first use; a load failure throws at that first resource
        /// lookup.
        /// </summary>
        private static Lazy<OemResourcePackage> _oemResourcePackage = new Lazy<OemResourcePackage>(() =>
        {
            var doc = new System.Xml.XmlDocument();
            doc.Load(ResourceFilePath);
            return new OemResourcePackage(doc);
        });

        /// <summary>
        /// Return the setting for OEM Manufacturer
        /// </summary>
        public static string Manufacturer => GetResourceString();

        private static string ResourceFilePath
        {
            get
            {
                string resourceFolderPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                if (!File.Exists(Path.Combine(resourceFolderPath, ResourceFilename)))
                {
                    // The OEMClientCompanion process will be running in the context of server installation directory
                    resourceFolderPath = AppDomain.CurrentDomain.BaseDirectory;

                    // 'RelativeSearchPath' is null by default (which is 'the distribution unit's private directories').
                    // 'OEMClientCompanion.PlugInRunner.exe.config' can override specifying a few selected sub-folders 
                    // in semicolon separated list where to search for 'OEMClientCompanion.resources.dll'.
                    if (AppDomain.CurrentDomain.RelativeSearchPath != null && AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                    {
                        // A rooted search path replaces the base directory; a relative one is
                        // resolved against it.
                        if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                        {
                            // If any of the paths are rooted we take whole root as search path
                            resourceFolderPath = AppDomain.CurrentDomain.RelativeSearchPath;
                        }
                        else
                        {
                            // All sub-directories are combined path
                            DirectoryInfo di = new DirectoryInfo(Path.Combine(resourceFolderPath, AppDomain.CurrentDomain.RelativeSearchPath));
                            resourceFolderPath = di.FullName;
                        }
                    }
                }

                return Path.Combine(resourceFolderPath, ResourceFilename);
            }
        }

        /// <summary>
        /// Returns the value of the resource (string) item identified by the 'name'
        /// </summary>
        /// <param name="name">The name of the string as mention in the resource definition xml.</param>
        /// <returns>The value in the OEM Resource definition as a string</returns>
        public static string GetResourceString([CallerMemberName]string name = "")
        {
            var resourceItem = _oemResourcePackage.Value.GetResourceItem(name);
            return resourceItem == null ? $"[{name}]" : resourceItem.ResourceValueAsObject as string;
        }
    }
}
