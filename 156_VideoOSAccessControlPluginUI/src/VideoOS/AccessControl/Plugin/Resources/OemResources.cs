using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using VideoOS.Utilities.OemResource;

namespace VideoOS.AccessControl.Plugin.Resources
{
    /// <summary>
    /// A helper class to get Oem resource items.
    /// </summary>
    public static class OemResources
    {
        private const string ResourceFilename = @"resources.xml";

        /// <summary>
        /// Lazy loads the file once, on first use; an error while loading is cached and thrown
        /// again on every later read.
        /// </summary>
        private static Lazy<OemResourcePackage> _oemResourcePackage = new Lazy<OemResourcePackage>(() =>
        {
            var doc = new System.Xml.XmlDocument();

            doc.Load(ResourceFilePath);

            return new OemResourcePackage(doc);
        });

        /// <summary>
        /// Manufacturer.
        /// </summary>
        public static string Manufacturer => GetResourceString();

        /// <summary>
        /// AccessControl product name.
        /// </summary>
        public static string AccessControlProductName => GetResourceString();

        /// <summary>
        /// Smart Client product name.
        /// </summary>
        public static string SmartClientProductName => GetResourceString();

        private static string ResourceFilePath
        {
            get
            {
                // The entry assembly's folder is checked first because the host application may
                // ship the file beside its executable.
                var directoryPath = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
                if(File.Exists(Path.Combine(directoryPath, ResourceFilename)))
                {
                    return Path.Combine(directoryPath, ResourceFilename);
                }
                else
                {
                    // Otherwise the file is looked for in the app domain's base folder, or in its
                    // private search path when one is set.
                    directoryPath = AppDomain.CurrentDomain.BaseDirectory;
                    if(AppDomain.CurrentDomain.RelativeSearchPath != null &&
                        AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                    {
                        if (System.IO.Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                        {
                            directoryPath = AppDomain.CurrentDomain.RelativeSearchPath;
                        }
                        else
                        {
                            // A relative search path is taken against the base folder and made
                            // absolute.
                            directoryPath = new DirectoryInfo(System.IO.Path.Combine(directoryPath, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
                        }
                    }
                }

                // Returned even when the file does not exist there, so loading then fails.
                return Path.Combine(directoryPath, ResourceFilename);
            }
        }

        /// <summary>
        /// Get the string resource based on this method's name, or the name provided.
        /// </summary>
        /// <param name="name">This can be used to provide a different name from the name used in this source file.</param>
        /// <returns></returns>
        public static string GetResourceString([CallerMemberName] string name = "")
        {
            // CallerMemberName passes the calling property's name, so each property reads the item
            // of the same name, such as "Manufacturer".
            var resource = _oemResourcePackage.Value.GetResourceItem(name);
            if (resource == null)
            {
                // A missing item shows up as its name in brackets, for example "[Manufacturer]",
                // rather than failing.
                return "[" + name + "]";
            }

            // Gives null when the item's value is not a string.
            return resource.ResourceValueAsObject as string;
        }
    }
}
