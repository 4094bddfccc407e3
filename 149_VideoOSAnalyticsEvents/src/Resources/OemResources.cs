/*
 * Supplies OEM strings by name from a resources.xml package that is loaded once, on first use. The
 * file is looked for beside the entry assembly first, then under the app domain's base and private
 * search path. Callers read a property such as Manufacturer, whose name becomes the lookup key.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Analytics.Events.Resources
{
    internal static class OemResources
    {
        private const string ResourceFilename = @"resources.xml";

        public static string Manufacturer
        {
            get
            {
                return GetResourceString();
            }
        }

        /// <summary>
        /// The factory runs on the first Value access; if the file is missing or malformed, the
        /// exception from Load surfaces there.
        /// </summary>
        static Lazy<OemResourcePackage> _oemResourcePackage = new Lazy<OemResourcePackage>(() => 
        {
            var doc = new XmlDocument();
            doc.Load(ResourceFilePath);
            return new OemResourcePackage(doc);
        });

        private static string ResourceFilePath
        {
            get
            {
                // The entry assembly's folder is used only when it already contains resources.xml.
                // Otherwise the path is the app domain base, replaced by a rooted private search
                // path or combined with a relative one.
                string filePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                string filePath2 = Path.Combine(filePath, ResourceFilename);
                if (File.Exists(filePath2))
                    return filePath2;
                filePath = AppDomain.CurrentDomain.BaseDirectory;
                if (AppDomain.CurrentDomain.RelativeSearchPath != null && AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                {
                    if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                        filePath = AppDomain.CurrentDomain.RelativeSearchPath;
                    else
                    {
                        System.IO.DirectoryInfo info = new DirectoryInfo(Path.Combine(filePath, AppDomain.CurrentDomain.RelativeSearchPath));
                        filePath = info.FullName;
                    }
                }
                return Path.Combine(filePath, ResourceFilename);
            }
        }

        /// <summary>
        /// CallerMemberName fills name with the calling member, so Manufacturer looks up the item
        /// named Manufacturer. A missing item yields the name in brackets, e.g. [Manufacturer], and
        /// a value that is not a string yields null.
        /// </summary>
        public static string GetResourceString([CallerMemberName] string name = "")
        {
            OemResourceItemBase resourceItem = _oemResourcePackage.Value.GetResourceItem(name);
            if (resourceItem == null)
                return "[" + name + "]";
            return resourceItem.ResourceValueAsObject as string;
        }
    }
}
