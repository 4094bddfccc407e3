using System;
using System.IO;

namespace VideoOS.Common.EnvironmentServices
{
    /// <summary>
    /// Mirrors FileSystemWatcher so watch logic can be tested without real file changes.
    /// </summary>
    public interface IFileSystemWatcher : IDisposable
    {
        /// <summary>
        /// Events are raised only while this is true; setting the path and filters first avoids
        /// events for the wrong location.
        /// </summary>
        bool EnableRaisingEvents { get; set; }
        string Filter { get; set; }
        NotifyFilters NotifyFilter { get; set; }
        bool IncludeSubdirectories { get; set; }
        /// <summary>
        /// Changes that arrive faster than this buffer can hold raise Error instead of the
        /// individual change events.
        /// </summary>
        int InternalBufferSize { get; set; }
        string Path { get; set; }
        /// <summary>
        /// Blocks until a matching change occurs; the timeout overload takes milliseconds.
        /// </summary>
        WaitForChangedResult WaitForChanged(WatcherChangeTypes changeType);
        WaitForChangedResult WaitForChanged(WatcherChangeTypes changeType, int timeout);

        /// <summary>
        /// Occurs when a file or directory in the specified Path is created.
        /// </summary>
        event FileSystemEventHandler Created;

        /// <summary>
        /// Occurs when a file or directory in the specified Path is changed.
        /// </summary>
        event FileSystemEventHandler Changed;

        /// <summary>
        /// Occurs when a file or directory in the specified Path is deleted.
        /// </summary>
        event FileSystemEventHandler Deleted;

        /// <summary>
        /// Occurs when a file or directory in the specified Path is renamed.
        /// </summary>
        event RenamedEventHandler Renamed;
      
        /// <summary>
        /// Occurs when the instance of FileSystemWatcher is unable to continue monitoring changes or when the internal buffer overflows.
        /// </summary>
        event ErrorEventHandler Error;
    }
}
