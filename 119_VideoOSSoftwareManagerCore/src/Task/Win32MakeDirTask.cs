/*
 * Wraps Win32Utils.CreateDirectory as a task: the constructor logs and stores the directory name,
 * and DoRun makes the single call.
 */
using System;
using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    /// <summary>
    /// Creates a directory, with its parents, giving authenticated users full control of it.
    /// </summary>
    public class Win32MakeDirTask : Task
    {
        protected Credentials _credentials;
        protected string _directoryName;

        public Win32MakeDirTask(Credentials credentials, string directoryName)
        {
            // The audit entry is written from the constructor arguments before the fields are set,
            // so credentials must be non-null when audit logging is enabled.
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.Win32MakeDirTaskCreated(
                    "TOKEN", _id.ToString(),
                    this.GetType().ToString(), string.Empty, string.Empty,
                    DateTime.Now, credentials.ToString(), directoryName);
            _credentials = credentials;
            _directoryName = directoryName;
        }

        protected override void DoRun()
        {
            Win32Utils.CreateDirectory(_directoryName);
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }
    }
}
