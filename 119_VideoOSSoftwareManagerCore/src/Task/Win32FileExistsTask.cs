/*
 * Checks that a path names an existing file or directory and throws Win32Exception with
 * ERROR_FILE_NOT_FOUND otherwise, so the failure carries the system's "file not found" message.
 */
using System;
using System.ComponentModel;
using System.IO;

using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Host;

namespace VideoOS.SoftwareManager.Core.Task
{
    public class Win32FileExistsTask : Task
    {
        public string _fileName;
        public Credentials _credentials;
        public const int ERROR_FILE_NOT_FOUND = 2;

        public Win32FileExistsTask(Credentials credentials, string fileName)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.Win32FileExistsTaskCreated(
                    "TOKEN", _id.ToString(),
                    this.GetType().ToString(), string.Empty, string.Empty,
                    DateTime.Now, fileName, credentials.ToString());
            _credentials = credentials;
            _fileName = fileName;
        }

        public Credentials Credentials
        {
            get { return _credentials; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

        protected override void DoRun()
        {
            bool isDirectory = false;
            bool fileFound = System.IO.File.Exists(_fileName);
            if (!fileFound)
            {
                // The directory check only runs when the file check fails. Both calls return false
                // instead of throwing for a null, malformed or inaccessible path, so a permission
                // problem also surfaces as "not found".
                isDirectory = System.IO.Directory.Exists(_fileName);
            }

            if (!fileFound && !isDirectory)
            {
                throw new Win32Exception(ERROR_FILE_NOT_FOUND);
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
