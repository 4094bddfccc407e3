/*
 * Starts the application only when the single-instance check passes; otherwise it exits quietly
 * after the other instance's window is brought forward. It points logging at the program's path
 * and at a log file in the common application data folder, then runs IDMForm. Any exception during
 * setup or from the form's message loop is shown in a message box and sets exit code 1.
 */
using System;
using System.Windows.Forms;
using VideoOS.Installer.Logging;
using System.IO;
using VideoOS.IDM;
using VideoOS.IDM.Properties;


namespace VideoOS.IDM
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (ApplicationInstanceCheck.CheckForRunningInstance())
            {
                try
                {
                    // Master Path to install executables
                    LogManager.ApplicationPath = Path.Combine(Environment.CurrentDirectory, Environment.GetCommandLineArgs()[0]);

                    // List Path to installer log file(s)
                    var location = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"ExampleVendor\IDM");
                    // Keeps only the default log file's name and moves it into a vendor subfolder
                    // of the common application data folder.
                    var logFile = Path.Combine(location, Path.GetFileName(LogManager.GetLogFilename()));
                    LogManager.SetLogFilename(logFile);

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new IDMForm());
                }
                catch (Exception ex)
                {
                    // Could not even display exception data box - use system's builtin
                    MessageBox.Show(ex.Message,
                                Resources.IDM_ErrorOccurred,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                    Environment.ExitCode = 1;
                }
            }
        }
    }
}
