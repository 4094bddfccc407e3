/*
 * Reads an exit code stored as text in a file and turns it into the task's outcome. 0 means
 * success and 3010 a warning that a reboot is needed. Any other code, an unreadable file or text
 * that is not a number throws an exception.
 */
using System;
using System.IO;

using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    public class Win32FileReadExitCodeTask : Task
    {
        protected string _remoteFileName;
        /// <summary>
        /// Stays -1 until a code is parsed. A failed TryParse overwrites it with 0, although the
        /// task then throws.
        /// </summary>
        protected int _exitCode = -1;

        public Win32FileReadExitCodeTask(string remoteFileName)
        {
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.Win32FileReadInstallerExitCodeTaskCreated(
                    "TOKEN", _id.ToString(),
                    this.GetType().ToString(), string.Empty, string.Empty,
                    DateTime.Now, string.Empty, remoteFileName);
            _remoteFileName = remoteFileName;
        }

        public string RemoteFileName
        {
            get { return _remoteFileName; }
        }

        public int ExitCode
        {
            get { return _exitCode; }
        }

        protected override void DoRun()
        {
            string exitCodeString = string.Empty;
            try
            {
                exitCodeString = System.IO.File.ReadAllText(_remoteFileName);
            }
            catch (Exception e)
            {
                // The original I/O exception is kept as the inner exception.
                throw new Exception(string.Format("Unable to open file: {0}", _remoteFileName), e);
            }

            // TryParse allows leading and trailing whitespace, so file content "3010\r\n" parses
            // as 3010.
            if (int.TryParse(exitCodeString, out _exitCode))
            {
                switch (_exitCode)
                {
                    case 0:
                        _result = TaskResult.Success;
                        break;
                    case 3010:
                        _result = TaskResult.Warning;
                        LastWarning = new Exception("Exit code 3010 from service process. A reboot is needed");
                        break;
                    default:
                        throw new Exception(string.Format("Exit code {0} from service process.", _exitCode));
                }
            }
            else
            {
                throw new Exception(string.Format("Unable to parse exit code from: {0}", _remoteFileName));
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
