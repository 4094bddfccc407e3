/*
 * Implements IDirectoryService with each method forwarding its arguments unchanged, so results and
 * exceptions are those of the framework calls.
 */
using System.IO;
using System.Security.AccessControl;

namespace VideoOS.Common.EnvironmentServices
{
    /// <summary>
    /// Pass-through to System.IO.Directory; access control goes through DirectoryInfo, which both
    /// target frameworks offer.
    /// </summary>
    public class DirectoryService : IDirectoryService
    {
        public void CreateDirectory(string directoryName)
        {
            // Also creates any missing parent directories, and does nothing when the directory
            // already exists.
            Directory.CreateDirectory(directoryName);
        }

        public bool Exists(string directoryName)
        {
            return Directory.Exists(directoryName);
        }

        public string[] GetFiles(string path, string searchPattern, SearchOption searchOption)
        {
            // Returns full paths matching the pattern, and searches subdirectories only when the
            // search option asks for it.
            return Directory.GetFiles(path, searchPattern, searchOption);
        }

        public string[] GetDirectories(string path, string searchPattern)
        {
            return Directory.GetDirectories(path, searchPattern);
        }

        public DirectorySecurity GetAccessControl(string path)
        {
            return new DirectoryInfo(path).GetAccessControl();
        }

        public void SetAccessControl(string path, DirectorySecurity directorySecurity)
        {
            new DirectoryInfo(path).SetAccessControl(directorySecurity);
        }
    }
}
