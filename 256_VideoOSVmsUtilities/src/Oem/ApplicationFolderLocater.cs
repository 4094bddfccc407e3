using System;
using System.IO;
using System.Reflection;

namespace VideoOS.Vms.Utilities.Oem
{
    /// <summary>
    /// Default implementation of IApplicationFolderLocater interface.
    /// </summary>
    public class ApplicationFolderLocater : IApplicationFolderLocater
    {
        /// <summary>
        /// Returns the directory of application root directory where .exe and associated files are located,
        /// by using the executing assembly's location (and the AppDomain setting if any).
        /// </summary>
        ///  <exception cref="ArgumentNullException">Exception is thrown if resourceFileName param is null.</exception>
        public string GetApplicationFolder(string resourceFileName)
        {
            // Looks first next to this library's assembly; the AppDomain folders are used only
            // when the resource file is not there.
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!File.Exists(Path.Combine(dir, resourceFileName)))
            {
                // The fallback folder is returned even if the file is absent there too, so a
                // missing file shows up later as a load error.
                dir = AppDomain.CurrentDomain.BaseDirectory;
                if (null != AppDomain.CurrentDomain.RelativeSearchPath && AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                {
                    if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                    {
                        dir = AppDomain.CurrentDomain.RelativeSearchPath;
                    }
                    else
                    {
                        // A relative RelativeSearchPath is resolved against BaseDirectory; when it
                        // lists several paths, the whole string is used as one path.
                        dir = new DirectoryInfo(Path.Combine(dir, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
                    }
                }
            }
            return dir;
        }
    }
}
