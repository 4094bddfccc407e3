using System.IO;
using System.Reflection;

namespace VideoOS.Utilities.OemResource
{
    /// <summary>
    /// Class for locating the OEM Resource Package in the current folder.
    /// </summary>
    public class ResourcesFolderLocator : IResourcesFolderLocator
    {
        private const string ResourceFilename = "resources.xml";

        #region IResourcesFolderLocator Members

        /// <summary>
        /// Gets the complete, absolute folder location of the OEM Resource Package.
        /// </summary>
        public string ResourceFilePath
        {
            get
            {
                // The file is looked for beside this library's assembly, not in the working
                // directory or beside the host executable.
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ResourceFilename);
            }
        }

        #endregion
    }
}
