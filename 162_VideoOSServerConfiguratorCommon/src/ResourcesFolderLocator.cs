/*
 * Builds the resource file path by joining a given file name to the folder of the assembly that
 * contains this code.
 */
using System.Reflection;
using System.IO;

namespace VideoOS.ServerConfigurator.Common
{
    /// <summary>
    /// Locates the resource file in the directory of the executing assembly.
    /// </summary>
    public class ResourcesFolderLocator : IResourcesFolderLocator
    {
        private readonly string _resourceFilename;

        public ResourcesFolderLocator(string resourceFileName)
        {
            _resourceFilename = resourceFileName;
        }

        public string GetResourceFilePath
        {
            get
            {
                // Recomputed on every read; Location is the loaded file's path, not the CodeBase
                // URI used by Activator.
                var finalPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), _resourceFilename);
                return finalPath;
            }
        }
    }
}
