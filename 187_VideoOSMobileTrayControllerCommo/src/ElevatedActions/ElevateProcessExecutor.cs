/*
 * Starts a prepared process and reports start failures to the tray user. ExecuteElevatedProcess
 * does not wait for the process to finish. It attaches an error-output handler only when a process
 * object comes back. A null process and any exception thrown by Process.Start are both turned into
 * one error text. The finally block reports that text together with the generic elevated-process
 * failure message.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using VideoOS.Mobile.TrayController.Common.Properties;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public class ElevateProcessExecutor : IElevateProcessExecutor
    {
        private IResourceProvider _resourceProvider;

        private bool IsRunAsAdministrator()
        {
            WindowsPrincipal wp = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return wp.IsInRole(WindowsBuiltInRole.Administrator);
        }

        public ElevateProcessExecutor(IResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void ExecuteElevatedProcess(ProcessStartInfo psi)
        {
            string error = string.Empty;
            // When the caller requests the runas verb through the shell, declining the elevation
            // prompt makes Process.Start throw, and the throw lands in the catch below.
            try
            {
                Process process = System.Diagnostics.Process.Start(psi);
                if (process != null)
                {
                    process.ErrorDataReceived += (sender, e) =>
                    {
                        TrayUtil.ReportError(Properties.Resources.MsgElevatedProcessFailed + " " + e.Data);
                    };
                }
                else
                {
                    error = $"{psi.FileName} could no start";
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            finally
            {
                if (!string.IsNullOrWhiteSpace(error))
                {
                    TrayUtil.ReportError(Properties.Resources.MsgElevatedProcessFailed + " " + error);
                }
            }            
        }
    }
}
