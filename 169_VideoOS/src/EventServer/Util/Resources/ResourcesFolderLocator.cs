using System;
using System.IO;
using System.Reflection;

namespace VideoOS.EventServer.Util.Resources
{
    /// <summary>
    /// Locates the OEM resource file.
    /// </summary>
    public class ResourcesFolderLocator : IResourcesFolderLocator
    {
        private readonly string _resourceFilename;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourcesFolderLocator"/> class.
        /// </summary>
        /// <param name="resourceFileName">Name of the resource file.</param>
        public ResourcesFolderLocator(string resourceFileName)
        {
            _resourceFilename = resourceFileName;
        }

        /// <summary>
        /// Gets the resource file path.
        /// </summary>
        /// <value>
        /// The resource path.
        /// </value>
        public string GetResourceFilePath
        {
            get
            {
                var rootDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Falls back only when the file is absent beside the executing assembly, for
                // example when assemblies are shadow-copied.
                if (!File.Exists(Path.Combine(rootDir, _resourceFilename)))
                {
                    rootDir = AppDomain.CurrentDomain.BaseDirectory;
                    // A private bin path, if set, overrides the base directory; a relative path is
                    // resolved against the base directory.
                    if (AppDomain.CurrentDomain.RelativeSearchPath != null && AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                    {
                        if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                        {
                            rootDir = AppDomain.CurrentDomain.RelativeSearchPath;
                        }
                        else
                        {
                            rootDir = new DirectoryInfo(Path.Combine(rootDir, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
                        }
                    }
                }

                return Path.Combine(rootDir, _resourceFilename);
            }
        }
    }
}
