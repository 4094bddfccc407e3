/*
 * Runs net.exe to connect to or disconnect from a share on a host. Afterwards the command line,
 * with any password masked, and the captured output can be inspected. The share name is derived
 * from a destination path in the constructor. Every run first disconnects. A connect task then
 * connects with the host's short account name and password, with persistence off. A nonzero exit
 * code or any standard error text from the checked step throws with that error text.
 */
using System;
using System.Text.RegularExpressions;

using VideoOS.SoftwareManager.Core.Host;
using VideoOS.SoftwareManager.Core.Utils;

namespace VideoOS.SoftwareManager.Core.Task
{
    public class Win32NetUseTask : Task
    {
        protected HostInfo _hostInfo;
        protected bool _delete;
        protected string _commandLine;
        protected string _stdout;
        protected string _stderr;
        protected string _shareName;

        public Win32NetUseTask(HostInfo hostInfo, string destPath, bool delete)
        {
            _shareName = GetShareName(destPath);
            if (Constants.AUDITLOG_ENABLED)
                Utils.Utils.TaskLog.Win32NetUseTaskCreated(
                    "TOKEN", _id.ToString(),
                    this.GetType().ToString(), string.Empty, string.Empty,
                    DateTime.Now, hostInfo.ToString(), _shareName, delete.ToString());
            _hostInfo = hostInfo;
            _delete = delete;
        }

        /// <summary>
        /// Examples: "C:\data" gives "C$", "\\srv\share\x" gives "share", "data\in" gives "data",
        /// and null gives an empty string.
        /// </summary>
        private string GetShareName(string destPath)
        {
            if (destPath != null)
            {
                //asume windows drive letter path
                if (destPath.Length > 1 && destPath[1] == ':')
                    return destPath.Substring(0, 1) + "$";

                //assume UNC-path = \\Server\ShareName or Server\ShareName
                if (destPath.Length > 2 && destPath.ToLower().StartsWith(@"\\"))
                {
                    // "\\srv" leaves just ["srv"] after splitting, so no share part exists and an
                    // empty name is returned.
                    string[] UNCparts = destPath.Substring(2).Split('\\');
                    if (UNCparts.Length > 1)
                        return UNCparts[1];
                    return string.Empty;
                }

                //assume local path, return first part
                string[] localparts = destPath.Split('\\');
                // Split always returns at least one element, so a relative path yields its first
                // segment.
                if (localparts.Length > 0)
                    return localparts[0];

                return destPath;
            }
            return string.Empty;
        }

        public HostInfo HostInfo
        {
            get { return _hostInfo; }
        }

        public bool Delete
        {
            get { return _delete; }
        }

        public string ShareName
        {
            get { return _shareName; }
        }

        public string CommandLine
        {
            get { return _commandLine; }
        }

        public string StdOut
        {
            get { return _stdout; }
        }

        public string StdErr
        {
            get { return _stderr; }
        }

        /// <summary>
        /// Escapes the value for Windows command-line parsing. Backslashes before a quote are
        /// doubled and the quote is escaped; trailing backslashes are doubled so they do not escape
        /// the closing quote. Example: pa"ss\ becomes "pa\"ss\\". A null or empty value is returned
        /// unchanged.
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            string escaped = Regex.Replace(value, "(\\\\*)\"", "$1$1\\\"");
            escaped = Regex.Replace(escaped, "(\\\\+)$", "$1$1");
            return "\"" + escaped + "\"";
        }

        private System.Diagnostics.Process CreateProcess(bool delete)
        {
            string arguments;

            if (delete)
            {
                // Host name and share are put inside quotes but are not escaped.
                arguments = string.Format("use \"\\\\{0}\\{1}\" /DELETE", HostInfo.HostName, ShareName);
            }
            else
            {
                arguments = string.Format("use \"\\\\{0}\\{1}\" {2} /USER:{3} /PERSISTENT:NO",
                    HostInfo.HostName, ShareName, QuoteArgument(HostInfo.Password), QuoteArgument(HostInfo.ShortAccountName));
            }

            System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(
                "net.exe", arguments);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;

            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;

            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo = info;
            return process;
        }

        protected override void DoRun()
        {
            // The disconnect always runs first. For a connect task its result is ignored, so a
            // disconnect that fails because no connection existed does not stop the connect.
            System.Diagnostics.Process process = CreateProcess(true);
            process.Start();
            process.WaitForExit();

            if (Delete)
            {
                _commandLine = string.Format("{0} {1}", process.StartInfo.FileName, process.StartInfo.Arguments);
                _stdout = process.StandardOutput.ReadToEnd();
                _stderr = process.StandardError.ReadToEnd();

                // Any standard error text counts as failure, even when the exit code is 0.
                if (process.ExitCode != 0 || _stderr != string.Empty)
                {
                    throw new Exception(_stderr);
                }
            }
            else
            {
                process = CreateProcess(false);
                process.Start();
                process.WaitForExit();

                string msg = process.StartInfo.Arguments;
                if (!string.IsNullOrEmpty(HostInfo.Password))
                {
                    // The quoted form is replaced because that exact text was placed in the
                    // arguments. The log then shows "*" in its place.
                    msg = msg.Replace(QuoteArgument(HostInfo.Password), "*");
                }
                
                _commandLine = string.Format("{0} {1}", process.StartInfo.FileName, msg);
                _stdout = process.StandardOutput.ReadToEnd();
                _stderr = process.StandardError.ReadToEnd();

                if (process.ExitCode != 0 || _stderr != string.Empty)
                {
                    throw new Exception(_stderr);
                }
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
