namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Basic set of file system methods needed if user is supposed to browse the file system for folders.
    /// </summary>
    public interface IFileSystemLoader
    {
        /// <summary>
        /// Returns the logical drives (e.g. "C:\") that are visible in the logged in user's network. This information is retrieved from the management server. 
        /// (multi-tenancy doesn't affect result).
        /// </summary>
        string[] QueryDrives();

        /// <summary>
        /// Returns the directories and file names within the path specified. This information is retrieved from the management server. 
        /// (multi-tenancy doesn't affect result).
        /// </summary>
        /// <param name="path">The relative or absolute path</param>
        string[] QueryDirectories(string path);

        /// <summary>
        /// Creates the specified directory. This happens from the management server. (multi-tenancy doesn't affect result). In case of succesful
        /// create no error is throw.
        /// </summary>
        /// <param name="path">The directory to create</param>
        void CreateDirectory(string path);
    }
}
