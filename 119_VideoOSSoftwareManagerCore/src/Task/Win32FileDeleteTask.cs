/*
 * Deletes the path through System.IO on the machine running the task. A file goes through
 * File.Delete, a directory through Directory.Delete, and a path that is neither returns without
 * error. Before each delete, ClearAttributes resets the attributes of the target, and for a
 * recursive delete those of everything beneath it, so read-only entries do not block the delete. A
 * failure there is only logged.
 */
using System;
using System.IO;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Deletes a file, or a directory (with its content when recursive). Read-only attributes
    /// are cleared first. A path that does not exist leaves nothing to delete.
    /// </summary>
    public class Win32FileDeleteTask : Task
    {
        protected Credentials _credentials;
        protected string _fileName;
        protected bool _recursive;

        public Win32FileDeleteTask(Credentials credentials, string fileName, bool recursive)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.Win32FileDeleteTaskCreated(
                    "TOKEN", _id.ToString(),
                    this.GetType().ToString(), string.Empty, string.Empty,
                    DateTime.Now, credentials.ToString(), fileName);
            _credentials = credentials;
            _fileName = fileName;
            _recursive = recursive;
        }

        protected override void DoRun()
        {
            // Files are tested first, so the directory branch runs only for paths that are not
            // files.
            if (File.Exists(_fileName))
            {
                ClearAttributes(_fileName);
                File.Delete(_fileName);
            }
            else if (Directory.Exists(_fileName))
            {
                // A non-recursive delete leaves the content alone, so a directory that is not
                // empty makes Directory.Delete throw.
                if (_recursive)
                {
                    foreach (string entry in Directory.GetFileSystemEntries(_fileName, "*", SearchOption.AllDirectories))
                    {
                        ClearAttributes(entry);
                    }
                }
                ClearAttributes(_fileName);
                Directory.Delete(_fileName, _recursive);
            }
        }

        private void ClearAttributes(string path)
        {
            try
            {
                // Normal replaces every attribute, including read-only and hidden.
                File.SetAttributes(path, FileAttributes.Normal);
            }
            catch (Exception e)
            {
                // The delete itself reports whether it failed.
                if (Constants.AUDITLOG_ENABLED)
                    Utils.Utils.TaskLog.RemovingFileAttributesFailed("TOKEN", _id.ToString(), GetType().ToString(), string.Empty, string.Empty, DateTime.Now, path, e.Message);
            }
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }
    }
}
