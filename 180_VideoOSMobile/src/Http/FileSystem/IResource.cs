using System;

namespace VideoOS.Mobile.Http.FileSystem
{
    /// <summary>
    /// Represents a resource (file or a folder)
    /// </summary>
    public interface IResource : IDisposable
    {
        /// <summary>
        /// Type of the resource
        /// </summary>
        Types Type { get; }

        /// <summary>
        /// The key the parent folder uses to find this resource.
        /// </summary>
        string Name { get; }
    }

    /// <summary>
    /// Folder is the first member, value 0, so an unset Types field reads as Folder.
    /// </summary>
    public enum Types
    {
        Folder,
        File
    }
}
