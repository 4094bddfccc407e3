using System.IO;

namespace VideoOS.Mobile.Http.FileSystem
{
    /// <summary>
    /// Represents a file
    /// </summary>
    public interface IFile : IResource
    {
        /// <summary>
        /// Gets the file stream for I/O
        /// </summary>
        Stream Stream { get; }

        /// <summary>
        /// Download and NoDownload are separate flags, so an implementation has to set both of them
        /// consistently.
        /// </summary>
        bool Download { get; }

        bool NoDownload { get; }

        /// <summary>
        /// Tells whether this file may be shown inside a frame.
        /// </summary>
        bool AllowXframe { get; }

    }
}
