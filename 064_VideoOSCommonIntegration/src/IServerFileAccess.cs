using System.Collections.Generic;
using System.IO;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Common methods, primarily intended for accessing files in CommonAppData.
    /// </summary>
    public interface IServerFileAccess
    {
        /// <summary>
        /// Determines whether the given file, or directory, exists.
        /// </summary>
        /// <param name="path">Path to file or directory.</param>
        /// <returns>True if file or directory exists.</returns>
        bool Exists(string path);

        /// <summary>
        /// Deletes a particular file.
        /// </summary>
        /// <param name="path">Path to file.</param>
        void Delete(string path);

        /// <summary>
        /// Moves a file to a new file location.
        /// </summary>
        /// <param name="source">Current location.</param>
        /// <param name="destination">New location.</param>
        void Move(string source, string destination);

        /// <summary>
        /// Opens a particular file as a stream.
        /// </summary>
        /// <param name="path">Path to file.</param>
        /// <param name="mode">File mode.</param>
        /// <returns>Opened stream or null if something went wrong.</returns>
        Stream Open(string path, FileMode mode);

        /// <summary>
        /// Creates a directory, if rooted then on that path (assumed to be legal) otherwise as a subdirectory to root directory.
        /// </summary>
        /// <param name="path">Path to directory.</param>
        void CreateDirectory(string path);
        
        /// <summary>
        /// Retrieves a path of files from a particular root directory.
        /// </summary>
        /// <param name="path">Path to root directory.</param>
        /// <returns>Enumerable object containing file paths.</returns>
        IEnumerable<string> GetFiles(string path);
    }
}
