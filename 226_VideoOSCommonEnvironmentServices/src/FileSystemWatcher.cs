/*
 * Subclasses System.IO.FileSystemWatcher and also implements IFileSystemWatcher, so one object
 * serves code written against either type. The explicit interface members forward to the inherited
 * properties, methods and events. Interface event accessors attach handlers to the inherited
 * events, so a handler added through IFileSystemWatcher fires whenever the base watcher raises
 * that event. The constructors pass path and filter straight to the base class.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Versioning;
using System.IO;

namespace VideoOS.Common.EnvironmentServices
{
    [SupportedOSPlatform("Windows")]
    [ExcludeFromCodeCoverage]
    public class FileSystemWatcher : System.IO.FileSystemWatcher, IFileSystemWatcher
    {
        public FileSystemWatcher() : base()
        {
        }

        public FileSystemWatcher(string path) : base(path)
        {
        }

        public FileSystemWatcher(string path, string filter) : base(path, filter)
        {
        }

        /// <summary>
        /// Watching begins only when this is set to true, normally after Path, Filter and
        /// NotifyFilter are set.
        /// </summary>
        bool IFileSystemWatcher.EnableRaisingEvents
        {
            get { return EnableRaisingEvents; }
            set { EnableRaisingEvents = value; }
        }

        string IFileSystemWatcher.Filter
        {
            get { return Filter; }
            set { Filter = value; }
        }

        NotifyFilters IFileSystemWatcher.NotifyFilter
        {
            get { return NotifyFilter; }
            set { NotifyFilter = value; }
        }

        bool IFileSystemWatcher.IncludeSubdirectories
        {
            get { return IncludeSubdirectories; }
            set { IncludeSubdirectories = value; }
        }

        int IFileSystemWatcher.InternalBufferSize
        {
            // Values below 4096 bytes are raised to 4096; when the buffer overflows, changes are
            // lost and Error is raised.
            get { return InternalBufferSize; }
            set { InternalBufferSize = value; }
        }

        string IFileSystemWatcher.Path
        {
            get { return Path; }
            set { Path = value; }
        }

        /// <summary>
        /// Blocks the calling thread until a matching change occurs; the overload with a timeout in
        /// milliseconds returns a result with TimedOut set if nothing arrives in time.
        /// </summary>
        WaitForChangedResult IFileSystemWatcher.WaitForChanged(WatcherChangeTypes changeType)
        {
            return WaitForChanged(changeType);
        }

        WaitForChangedResult IFileSystemWatcher.WaitForChanged(WatcherChangeTypes changeType, int timeout)
        {
            return WaitForChanged(changeType, timeout);
        }

        event FileSystemEventHandler IFileSystemWatcher.Created
        {
            add => Created += value;
            remove => Created -= value;
        }

        event FileSystemEventHandler IFileSystemWatcher.Changed
        {
            add => Changed += value;
            remove => Changed -= value;
        }

        event FileSystemEventHandler IFileSystemWatcher.Deleted
        {
            add => Deleted += value;
            remove => Deleted -= value;
        }

        event RenamedEventHandler IFileSystemWatcher.Renamed
        {
            add => Renamed += value;
            remove => Renamed -= value;
        }

        event ErrorEventHandler IFileSystemWatcher.Error
        {
            add => Error += value;
            remove => Error -= value;
        }
    }
}
