/*
 * Starts the alarm desk application. Before any SDK call, it may redirect the process temp folder
 * and switch this thread to invariant culture. It then initializes the four SDK environments and
 * runs the main form on this STA thread. The temp and culture changes come first so that the
 * initialization calls after them see the changes, and each step is logged through the shared
 * logging instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SELRANO.SmartDesk.Alarm
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string originalTempPath = Path.GetTempPath();
            // A character above 255 lies outside Latin-1, for example a user folder name with
            // Cyrillic or CJK letters, and it triggers the redirect. ASCII or accented Latin-1
            // paths are kept.
            if (originalTempPath.Any(c => c > 255))
            {
                try
                {
                    string safeTempPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "BrateVik", "SELRANO.SmartAlarm.Desk", "Temp");
                    if (!Directory.Exists(safeTempPath))
                    {
                        Directory.CreateDirectory(safeTempPath);
                    }
                    // Only this process's TMP and TEMP change. Path.GetTempPath reads these
                    // variables, so later calls in the process return the new folder.
                    System.Environment.SetEnvironmentVariable("TMP", safeTempPath, EnvironmentVariableTarget.Process);
                    System.Environment.SetEnvironmentVariable("TEMP", safeTempPath, EnvironmentVariableTarget.Process);
                    Logging.Logging.getLoggingInstance(true).printOut("SDK FIX: Overrode TEMP path to " + safeTempPath + ". Original contained non-ASCII chars: " + originalTempPath, false);
                }
                catch (Exception ex)
                {
                    // A failure is only logged, and startup continues with the original temp path.
                    Logging.Logging.getLoggingInstance(true).printOut("SDK FIX ERROR: Failed to override TEMP path. " + ex.Message, false);
                }
            }

            int codePage = CultureInfo.CurrentCulture.TextInfo.ANSICodePage;
            // Only code page 1252 keeps the native culture. Any other value switches both the
            // formatting and UI culture of this thread to invariant.
            if (!new int[] { 1252 }.Contains(codePage))
            {
                Logging.Logging.getLoggingInstance(true).printOut(string.Format("SDK FIX: Forcing InvariantCulture. Detected unsafe ANSI Code Page: {0} (System Culture: {1})", codePage, CultureInfo.CurrentCulture.Name), false);
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            }
            else
            {
                Logging.Logging.getLoggingInstance(true).printOut(string.Format("SDK FIX: Culture check passed. Code Page {0} is safe. Keeping native culture: {1}", codePage, CultureInfo.CurrentCulture.Name), false);
            }

            VideoOS.Platform.SDK.Environment.Initialize();
            VideoOS.Platform.SDK.UI.Environment.Initialize();
            VideoOS.Platform.SDK.Export.Environment.Initialize();
            VideoOS.Platform.SDK.Media.Environment.Initialize();
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SmartDeskForm());
        }
    }
}
