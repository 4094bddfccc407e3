/*
 * Writes a string to a file as the task's whole work, creating the file or replacing whatever it
 * held.
 */
using System;
using System.IO;

using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    public class Win32FileWriteTask : Task
    {
        protected string _destFileName;
        protected string _content;

        public Win32FileWriteTask(string content, string destFileName)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.Win32FileWriteTaskCreated(
                    "TOKEN", _id.ToString(),
                    this.GetType().ToString(), string.Empty, string.Empty,
                    DateTime.Now, string.Empty, content, destFileName);
            _content = content;
            _destFileName = destFileName;
        }

        public string DestFileName
        {
            get { return _destFileName; }
        }

        public string Content
        {
            get { return _content; }
        }

        protected override void DoRun()
        {
            // WriteAllText encodes as UTF-8 without a byte-order mark. The target directory must
            // already exist, or this throws.
            File.WriteAllText(_destFileName, _content);
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }
    }
}
