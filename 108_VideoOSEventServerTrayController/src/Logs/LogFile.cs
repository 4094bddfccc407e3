/*
 * Overridable read-only view of a FileInfo, exposing the name, path, extension and creation time
 * that log selection relies on.
 */
using System;
using System.IO;

namespace VideoOS.Event.Server.TrayController.Logs
{
    public class LogFile
    {
        private readonly FileInfo _fileInfo;

        protected LogFile() { }

        public LogFile(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }

        public virtual string Name
        {
            get { return _fileInfo.Name; }
        }

        public virtual string FullName
        {
            get { return _fileInfo.FullName; }
        }

        public virtual string Extension
        {
            get { return _fileInfo.Extension; }
        }

        public virtual DateTime CreationTime
        {
            // LogHelper accepts a log only when the date part of this value equals the date in the
            // file's name.
            get { return _fileInfo.CreationTime; }
        }
    }
}
