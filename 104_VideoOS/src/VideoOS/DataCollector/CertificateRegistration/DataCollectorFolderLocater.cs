/*
 * Finds the folder that holds a named resource file. It prefers the directory of the executing
 * assembly, and only when the file is absent there falls back to the app domain base directory,
 * which the relative search path may redirect.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using VideoOS.Vms.Utilities.Oem;

namespace VideoOS.DataCollector.CertificateRegistration
{
    internal class DataCollectorFolderLocater : IApplicationFolderLocater
    {
        public string GetApplicationFolder(string resourceFileName)
        {
            var stream = Assembly.GetExecutingAssembly().Location;
            string path = Path.GetDirectoryName(stream);
            
            // If the file is not in the same folder, try finding it by looking for a search path in configuration
            if (!File.Exists(Path.Combine(path, resourceFileName)))
            {
                Debug.WriteLine("File '" + resourceFileName + "' not found in '" + path + "'");
                path = AppDomain.CurrentDomain.BaseDirectory;
                if (AppDomain.CurrentDomain.RelativeSearchPath != null && AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                {
                    // A rooted search path replaces the base directory, while a relative one is
                    // joined to it and expanded to a full path.
                    if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                        path = AppDomain.CurrentDomain.RelativeSearchPath; // use it directly
                    else
                    {
                        var root = Path.Combine(path, AppDomain.CurrentDomain.RelativeSearchPath);
                        path = new DirectoryInfo(root).FullName;
                    }
                }
                Debug.WriteLine("Using search path '" + path + "'");
            }
            
            // The fallback folder is returned without checking that the file exists there.
            return path;
        }
    }
}
