/*
 * Overridable wrapper over a DirectoryInfo that exposes the folder's path and existence and lists
 * its files as LogFile objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VideoOS.Event.Server.TrayController.Logs
{
    public class LogDirectory
    {
        private readonly DirectoryInfo _directoryInfo;

        protected LogDirectory() { }

        public LogDirectory(DirectoryInfo directoryInfo)
        {
            _directoryInfo = directoryInfo;
        }

        public virtual string FullName
        {
            get { return _directoryInfo.FullName; }
        }

        public virtual bool Exists
        {
            // Queries the file system on every read instead of using cached DirectoryInfo state.
            get { return Directory.Exists(FullName); }
        }

        public virtual IEnumerable<LogFile> Files
        {
            // The enumeration is lazy and top-level only, and each enumeration lists the folder
            // again.
            get { return _directoryInfo.EnumerateFiles().Select(f => new LogFile(f)); }
        }
    }
}
