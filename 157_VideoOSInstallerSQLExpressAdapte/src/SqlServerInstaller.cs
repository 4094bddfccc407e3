/*
 * Runs SQL Server setup packages as hidden child processes and adapts their configuration file to
 * the local system. Unpack and Install both go through RunProcess, which forwards each non-empty
 * stdout line to OnProgress and returns the exit code; the public methods return -1 after an
 * exception. Install copies the config into the unpacked folder and, through
 * SubstituteWindowsUser, rewrites the service account lines when the name resolved from
 * NtAuthoritySid differs from NtAuthorityName. Both properties must therefore be set before
 * Install. Is64BitOS lets the caller pick the matching package.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using VideoOS.Installer.Logging;
using VideoOS.Installer.Common;

using System.Runtime.InteropServices;
using System.Text;



namespace VideoOS.Installer.SQLExpressAdapter
{
    #region Public delegate progress
    public delegate void ProgressDelegate(string info);
    #endregion

    public class SqlServerInstaller
    {

        #region Members and delegates

        private string _AssemblyPath;
        public event ProgressDelegate OnProgress;

        public StringBuilder StdOut;

        #endregion

        #region Public properties
        public string NtAuthorityName { get; set; }
        public string NtAuthoritySid { get; set; }
        #endregion

        #region Public methods

        public SqlServerInstaller()
        {
            string asm = Assembly.GetExecutingAssembly().Location;
            _AssemblyPath = Path.GetDirectoryName(asm);
        }

        /// <summary>
        /// Traces: a 32-bit process on 64-bit Windows is WOW64 and returns true; a 64-bit process
        /// is not WOW64 but has 8-byte pointers and returns true; a 32-bit process on 32-bit
        /// Windows returns false.
        /// </summary>
        public Boolean Is64BitOS()
        {
            bool bIsOs64bit = false;
            try
            {
                // Any exception leaves bIsOs64bit false, so the pointer-size test below decides.
                NativeMethods.IsWow64Process(
                    Process.GetCurrentProcess().Handle,
                    out bIsOs64bit);
            }
            catch
            {
                //Doesn't matter
            }

            if (bIsOs64bit)
            {
                return true;
            }
            else
            {
                return 8 == IntPtr.Size;
            }
        }

        private void onDataReceived(Object caller, DataReceivedEventArgs outLine)
        {
            // Empty lines, and the null Data raised when the stream closes, are not forwarded.
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                if (OnProgress != null)
                {
                    OnProgress(outLine.Data);
                }
            }
        }

        private int RunProcess(string fileName, string arguments, out StringBuilder stdOut)
        {
            LogManager.Write(string.Format("RunProcess: '{0}' {1}", fileName, arguments), TraceEventType.Information);

            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments);
            Process p = new Process();
            p.StartInfo.FileName = fileName;
            p.StartInfo.Arguments = arguments;
            p.StartInfo.RedirectStandardOutput = true;
            // UseShellExecute must be false for stdout redirection to work.
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.OutputDataReceived += onDataReceived;
            stdOut = new StringBuilder();
            StdOut = stdOut;
            p.Start();

            // Starts asynchronous line reading, which raises OutputDataReceived on another thread,
            // so OnProgress handlers run off the calling thread.
            p.BeginOutputReadLine();

            // The parameterless WaitForExit also waits for redirected output to drain, so every
            // line is forwarded before the exit code is read.
            p.WaitForExit();

            return p.ExitCode;
        }

        public int Unpack(string fileName, string destinationFolder)
        {
            try
            {
                StringBuilder stdOut = null;
                // E.g. destinationFolder C:\T\SQL_temp_x gives /X:"C:\T\SQL_temp_x"
                // /INDICATEPROGRESS="yes" /Q.
                string par = String.Format(@"/X:""{0}"" /INDICATEPROGRESS=""yes"" /Q", destinationFolder);
                return RunProcess(fileName, par, out stdOut);
            }
            catch (Exception x)
            {
                LogManager.Write(string.Format(Properties.Resources.SQL_InstallException, x.Message), TraceEventType.Error);
            }
            // Returned after an exception, e.g. when the file cannot be started; DoRun treats it
            // like any other nonzero code.
            return -1;
        }

        public int Install(string configFileName, string destinationFolder)
        {
            try
            {
                // The copy overwrites any earlier sqlsetup.ini, so the edits below never touch the
                // original config file.
                string installIni = Path.Combine(destinationFolder, "sqlsetup.ini");
                File.Copy(configFileName, installIni, true);
                // setup.exe runs only when the account substitution succeeded.
                if (SubstituteWindowsUser(installIni))
                {
                    string setupPath = Path.Combine(destinationFolder, "setup.exe");

                    string par = String.Format(@"/CONFIGURATIONFILE=""{0}""", installIni);
                    StringBuilder stdOut = null;
                    return RunProcess(setupPath, par, out stdOut);
                }
                else
                {
                    try
                    {
                        // Best-effort removal of the copy; a failed delete is ignored and -1 is
                        // still returned.
                        File.Delete(installIni);
                    }
                    catch { }
                }
            }
            catch (Exception x)
            {
                LogManager.Write(string.Format(Properties.Resources.SQL_InstallException, x.Message), TraceEventType.Error);
            }
            return -1;
        }

        private Boolean SubstituteWindowsUser(string iniPath)
        {
            try
            {
                string actualUserName = GetStandardWindowsUserName(NtAuthoritySid);
                // When the names match, the file stays as copied and the method returns true.
                if (actualUserName != NtAuthorityName)
                {
                    actualUserName = String.Format("\"{0}\"", actualUserName);

                    FileInfo info = new FileInfo(iniPath);
                    // The copy may carry a read-only attribute, and clearing it lets WriteAllLines
                    // succeed.
                    if ((info.Attributes & FileAttributes.ReadOnly) > 0)
                    {
                        info.Attributes -= FileAttributes.ReadOnly;
                    }

                    string[] lines = File.ReadAllLines(iniPath);

                    for (int lineIndex = 0; lineIndex < lines.Length; ++lineIndex)
                    {
                        // E.g. with the resolved name D\U, any line starting with SQLSVCACCOUNT
                        // becomes SQLSVCACCOUNT="D\U".
                        if (lines[lineIndex].StartsWith("SQLSVCACCOUNT"))
                        {
                            lines[lineIndex] = "SQLSVCACCOUNT=" + actualUserName;
                        }

                        if (lines[lineIndex].StartsWith("ISSVCACCOUNT"))
                        {
                            lines[lineIndex] = "ISSVCACCOUNT=" + actualUserName;
                        }
                    }

                    // Writes the file back as UTF-16 with a byte-order mark, whatever its original
                    // encoding was.
                    File.WriteAllLines(iniPath, lines, System.Text.Encoding.Unicode);
                }
            }
            catch (Exception x)
            {
                LogManager.Write(string.Format(Properties.Resources.SQL_InstallException, x.Message), TraceEventType.Error);
                // Any failure, including the SID lookup, makes Install skip setup and return -1.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Resolves an account name to its string SID with a sizing call followed by a filling
        /// call; each failure throws with the Win32 error message.
        /// </summary>
        private static string GetStandardWindowsUserSid(string name)
        {
            IntPtr sid = IntPtr.Zero;
            int sidLen = 0, domainLen = 0;
            int error = NativeMethods.ERROR_INSUFFICIENT_BUFFER, use;
            StringBuilder domain = new StringBuilder();
            string retValue = string.Empty;

            // First call. We don't want to have a resource leak if something goes wrong, so don't just go "sid = new IntPtr(sidSize);"
            NativeMethods.LookupAccountNameW(null, name, sid, ref sidLen, domain, ref domainLen, out use);
            error = Marshal.GetLastWin32Error();

            // The sizing call must leave ERROR_INSUFFICIENT_BUFFER; any other last error, such as
            // an unknown account, throws.
            if (error != NativeMethods.ERROR_INSUFFICIENT_BUFFER)
            {
                throw new Exception(new Win32Exception(error).Message);
            }

            // Construct StringBuilders with required capacity
            domain = new StringBuilder(domainLen);

            // Allocate IntPtrs
            sid = Marshal.AllocHGlobal(sidLen);

            // The second call gets sidLen bytes for the SID and room for domainLen characters of
            // domain name.
            bool rtnValue = NativeMethods.LookupAccountNameW(null, name, sid, ref sidLen, domain, ref domainLen, out use);

            if (!rtnValue)
            {
                error = Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(sid);
                throw new Exception(new Win32Exception(error).Message);
            }

            // Turns the binary SID into its S-1-... text form.
            rtnValue = NativeMethods.ConvertSidToStringSidW(sid, ref retValue);
            if (!rtnValue)
            {
                error = Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(sid);
                throw new Exception(new Win32Exception(error).Message);
            }

            // Release unmanaged resources
            Marshal.FreeHGlobal(sid);

            return retValue;
        }

        /// <summary>
        /// Resolves a string SID to DOMAIN\name. An invalid or null SID string fails the conversion
        /// and throws with the Win32 error message.
        /// </summary>
        private static string GetStandardWindowsUserName(string sid)
        {
            IntPtr pSid = IntPtr.Zero;
            int nameLen = 0;
            int domainNameLen = 0;
            int error = NativeMethods.ERROR_INSUFFICIENT_BUFFER;
            int type;

            // Local variables
            StringBuilder domainName = new StringBuilder();
            StringBuilder userName = new StringBuilder();
            bool rtnValue;

            rtnValue = NativeMethods.ConvertStringSidToSidW(sid, ref pSid);

            if (!rtnValue)
            {
                error = Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(pSid);
                throw new Exception(new Win32Exception(error).Message);
            }

            // we have to do a first test to setup the buffers.
            rtnValue = NativeMethods.LookupAccountSidW(null, pSid, userName, ref nameLen, domainName, ref domainNameLen, out type);

            // Construct StringBuilders with required capacity
            domainName = new StringBuilder(domainNameLen);
            // Capacities come from the first LookupAccountSidW call, which is expected to fail but
            // reports the needed lengths in characters; the second call fills these builders.
            userName = new StringBuilder(nameLen);

            // All the important buffers and related items are setup. Now we can call the api.
            rtnValue = NativeMethods.LookupAccountSidW(null, pSid, userName, ref nameLen, domainName, ref domainNameLen, out type);

            if (!rtnValue)
            {
                error = Marshal.GetLastWin32Error();
                // Need to get rid of this memory before we throw. Otherwise we're guaranteed a resource leak.
                Marshal.FreeHGlobal(pSid);
                throw new Exception(new Win32Exception(error).Message);
            }

            // Release unmanaged resources
            Marshal.FreeHGlobal(pSid);

            // The result is DOMAIN\name, the form compared with NtAuthorityName; e.g. domain D and
            // user U give D\U.
            return domainName.ToString() + "\\" + userName.ToString();
        }
        #endregion


    }
}
