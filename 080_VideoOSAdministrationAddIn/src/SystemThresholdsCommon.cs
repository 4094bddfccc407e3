/*
 * Holds shared helpers for the threshold dialogs: one shows the missing-permission error box owned
 * by a given window, and one checks whether the logged-on user may edit system monitor thresholds.
 */
using System.Windows.Forms;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Administration.Client;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    using VideoOS.Administration.AddIn.Properties;
    using VideoOS.Administration.WpfControls;

    class SystemThresholdsCommon
    {
        internal static DialogResult ShowUnauthorizedAccessException(IWin32Window owner)
        {
            return Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, AddInResources.MsgBoxAccountMissingPermissions, owner);
        }
       
        /// <summary>
        /// Asks the security section for the single action GENERIC_WRITE on the system monitor
        /// namespace at the root path "/", for the logged-on user's SID, and reads the first entry
        /// of the result.
        /// </summary>
        internal static bool HasEditSystemMonitorThresholdPermission()
        {
            bool hasPermission;
            // With no logged-on identity, no server call is made and the answer is false.
            if (StaticApp.App.LogOnUserIdentity != null)
            {
                try
                {
                    hasPermission = HandledVmoAccess.Instance.VmoAccess(() => StaticApp.App.VmoClient.ManagementServer.SecuritySection
                        .HasPermissionByActionList(
                            SecurityNamespaceIdentifier.SystemMonitor.ToString(),
                            StaticApp.App.LogOnUserIdentity.Sid, new[] { "GENERIC_WRITE" }, "/")).Result[0];
                }
                catch (VmoUnauthorizedAccessException)
                {
                    // An explicit authorization failure means no permission.
                    hasPermission = false;
                }
                catch (VmoException)
                {
                    // Any other management error counts as having permission, so the caller still
                    // allows editing.
                    hasPermission = true;
                }
            }
            else
            {
                return false;
            }
            return hasPermission;
        }
    }
}
