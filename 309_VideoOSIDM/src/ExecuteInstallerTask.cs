/*
 * Final step of the download suite: starts the downloaded file elevated, passing the language,
 * partner id and IDM id as command-line options, and returns without waiting for it.
 * DownloadTaskSuite must fill in DownloadPath before DoRun. Failures to start are logged and not
 * rethrown.
 */
using System;
using System.Diagnostics;

using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;


using VideoOS.IDM.IDM2LocalService;
using VideoOS.IDM.Properties;

namespace VideoOS.IDM
{
    /// <summary>
    /// Start the downloaded installation file
    /// </summary>
    public class ExecuteInstallerTask : InstallerTask
    {
        private string _languageId;
        private string _partnerId;
        private Guid _idmId;

        public string DownloadPath { get; set; }

        /// <summary>
        /// Constructor for ExecuteInstallerTask
        /// </summary>
        /// <param name="languageId">Language id to do the query for</param>
        public ExecuteInstallerTask(string languageId, string partnerId, Guid idmId) : base()
        {
            _languageId = languageId;
            _partnerId = partnerId;
            _idmId = idmId;

            CurrentProgress = 0;
            // A single step; DoRun sets progress to 1 immediately.
            MaximumProgress = 1;
        }

        protected override void DoRun()
        {
            CurrentProgress = 1;

            // Force the user to notice that the installer is starting
            Message = Resources.Download_StartingInstaller;
            NotifyObservers();

            try
            {
                // For example, language en-US and partner P1 give --language="en-US"
                // --partner_id="P1" --idm_id= followed by the GUID in its default hyphenated form.
                var arguments = "--language=" + QuoteArgument(_languageId) + " --partner_id=" + QuoteArgument(_partnerId) + " --idm_id=" + _idmId;
                LogManager.Write(string.Format(Resources.Log_Installer_Started, DownloadPath, arguments), TraceEventType.Information);

                var myProcess = new Process();

                myProcess.StartInfo.FileName = DownloadPath;
                myProcess.StartInfo.Arguments = arguments;

                // Set "UseShellExecute" to force elevation
                // Workaround for TaskDialogIndirect-2xxx error on .NET Framework 3.5/Windows 7
                // http://connect.microsoft.com/VisualStudio/feedback/details/557417/%5Bsts-com-task-dialog%5D-net-3-5-task-dialog-taskdialogindirect-failures-due-to-numerous-window-message-links
                myProcess.StartInfo.UseShellExecute = true;
                // Run As Administrator
                myProcess.StartInfo.Verb = "runas";
                // Verb runas needs UseShellExecute and brings up the elevation prompt. If the
                // prompt is declined or the path is null, Start throws and the catch below logs
                // it.
                myProcess.Start();
            }
            catch (Exception ex)
            {
                var message = string.Format("{0}{1}\n{2}", Resources.Log_Failed_To_Start_Install, ex.Message, ex.StackTrace);
                LogManager.Write(message, TraceEventType.Error);
            }
        }

        private static string QuoteArgument(string value)
        {
            // Strips embedded quotes and trailing backslashes so the value cannot end the quoted
            // argument early, since a backslash before the closing quote would escape it: a"b\
            // becomes "ab", and null becomes "".
            return "\"" + (value ?? string.Empty).Replace("\"", string.Empty).TrimEnd('\\') + "\"";
        }

        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {
        }
    }
}
