using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace VideoOS.Utilities.Database
{
    /*<summary>
    * Provides automation for VideoOS Database Configuration.
    * </summary>
    */
    [ProgId("VideoOSDatabase.Config")]
    [Guid("37114494-94C3-47D0-B5FF-294DA3B6ED3A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class DatabaseConfigCom : IDatabaseConfigCOM
    {
        const string serverConnectionString = @"SOFTWARE\VideoOS\Server\Common";
        #region IDatabaseConfigCOM Members

        /* <summary>
        * Calls dbupdate.exe to enable CLR.
        * Use this method if you're sure that the database version is supported and database name is known.
        * </summary>
        * <param name="dbupdatePath">The path to the Dbupdate.exe.</param>
        * <param name="serverName">Database server name</param>
        * <returns>
        * Returns 0 on success,
        * 1 when dbupdate exits with code 3,
        * 3 when dbupdate exits with code 2 or on other errors,
        * 4 when dbupdate exits with code 4,
        * 100 on any other exit code
        * </returns>
        */
        public int setClrEnabled(string dbupdatePath, string serverName)
        {
            // initialize to error
            int rc = 1; ;

            WriteDebugLog("DatabaseConfigCom.setClrEnabled(): enter");

            // Throws on a null path, and the catch below does not cover this line. The caller gets
            // an exception rather than a result code.
            string updatePath = dbupdatePath.Trim();

            // Clear null character
            updatePath = updatePath.Replace("\0", string.Empty);

            // Construct commandline
            string arg = @"EnableClr /server:{0}";
            // The server name is quoted so that spaces or quotes in it cannot split it into more
            // arguments.
            string args = string.Format(CultureInfo.InvariantCulture, arg, QuoteArgument(serverName));

            // This logs the raw server name, not the quoted argument that is actually passed.
            WriteDebugLog(string.Format(CultureInfo.InvariantCulture, "DatabaseConfigCom.setClrEnabled(): construct commandline done: " + arg, serverName));

            // Execute it
            try
            {
                // Create process
                ProcessStartInfo processInfo = new ProcessStartInfo();
                // Actual update.exe is under sql directory
                processInfo.FileName = Path.Combine(updatePath, "sql\\dbupdate.exe");
                processInfo.Arguments = args;
                //the command shouldn't show output to users
                processInfo.UseShellExecute = false;
                // Redirection needs UseShellExecute set to false, which is set just above.
                processInfo.RedirectStandardOutput = true;    // we need to read the output to debug issue.
                processInfo.WindowStyle = ProcessWindowStyle.Hidden;
                processInfo.CreateNoWindow = true;

                int exitCode = 0;
                string outputString;
                using (var pProcess = Process.Start(processInfo))
                {
                    // Output is read to the end before waiting, because waiting first can block if
                    // the child fills the redirected output pipe.
                    outputString = pProcess.StandardOutput.ReadToEnd();
                    pProcess.WaitForExit();
                    exitCode = pProcess.ExitCode;
                }

                WriteDebugLog(string.Format(CultureInfo.InvariantCulture, "DatabaseConfigCom.setClrEnabled(): dbupdate exit code: {0} output: {1}", exitCode, outputString));

                if (exitCode != 0)
                {
                    // Exit codes are not passed through. Here 3 maps to 1, 2 maps to 3, 4 stays 4,
                    // and any other nonzero code maps to 100.
                    if (exitCode == 3)
                        rc = 1;
                    else if (exitCode == 2)
                        rc = 3;
                    else if (exitCode == 4)
                        rc = 4;
                    else
                        rc = 100;
                }
                else
                {
                    rc = 0;
                }
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown rather than being turned into a result code.
                throw;
            }
            catch (Exception ex)
            {
                WriteDebugLog(string.Format(CultureInfo.InvariantCulture, "DatabaseConfigCom.setClrEnabled(): Exception occured, Message: {0} Stack trace: {1}", ex.Message, ex.StackTrace));
                // Failing to start the process or read its output is reported like dbupdate exit
                // code 2.
                rc = 3;
            }
            return rc;
        }
        #endregion
        #region Private methods
        /*<summary>
        * Quotes a value as a single command line argument.
        * </summary>
        */
        private static string QuoteArgument(string value)
        {
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            // A null value yields an empty quoted argument ("").
            foreach (char c in value ?? string.Empty)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    // A quote is preceded by 2n+1 backslashes: n pairs keep the n literal
                    // backslashes, and one more escapes the quote. Example: a\" becomes "a\\\"".
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    // Backslashes that are not before a quote are written back unchanged.
                    sb.Append('\\', backslashes);
                }
                sb.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so that they do not escape the closing quote.
            // Example: C:\ becomes "C:\\".
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
        /*<summary>
        * Simple debug logging to a file
        * </summary>
        * <param name="message">message to be stored in file</param>
        */
        public static void WriteDebugLog(string message)
        {
            // Uses the machine-level TEMP variable, so the log location is the same whatever the
            // caller's user profile is.
            using (StreamWriter file = File.AppendText(Path.Combine(Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine), "VideoOS.DatabaseConfig.log")))
            {
                file.WriteLine("{0} {1}", DateTime.Now.ToString("G", CultureInfo.InvariantCulture), message);
                file.Flush();
            }
        }
        /// <summary>
        /// Gets connection string from ManagementServer's registry
        /// </summary>
        /// <returns>The connection string in ManagementServer's registry, return 0 on error</returns>
        public string GetConnectionString()
        {
            try
            {
                string connString;
                // A missing key gives a null subkey, and the resulting exception is caught and
                // returns "0".
                Microsoft.Win32.RegistryKeyEx subkey = Microsoft.Win32.RegistryEx.LocalMachine.OpenSubKey(serverConnectionString, false, true);
                // A missing value reads as empty and is then reported as "0".
                connString = Convert.ToString(subkey.GetValue("Connectionstring", string.Empty), CultureInfo.InvariantCulture);
                subkey.Close();
                if (String.IsNullOrEmpty(connString))
                {
                    // "0" is the error sentinel, since a COM string return carries no separate
                    // status.
                    return "0";
                }
                return connString;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                return "0";
            }
        }
        #endregion
    }
}
