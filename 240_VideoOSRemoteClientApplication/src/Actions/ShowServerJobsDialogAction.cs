using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.UI.GlobalTools.ServerJobs;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Makes it possible to open the playback server jobs dialog.
    /// </summary>
    public class ShowServerJobsDialogAction : ActionBase, IButtonAction
    {
        /// <summary>
        /// The Guid uniquely identifying this class.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("746F78ED-0005-4C3E-99E2-FFAA2ADF76F3"); }
        }

        /// <summary>
        /// Gets information about the method to be called when an action has to be performed - for instance when the user activates an action button.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // The method is looked up by name, so this string must match ShowServerJobsDialog.
                return GetType().GetMethod("ShowServerJobsDialog");
            }
        }

        /// <summary>
        /// Gets the associated ActionGroup for this Action.
        /// </summary>
        public override IActionGroup Group
        {
            get
            {
                return ActionGroupManager.ApplicationGroup;
            }
        }

        /// <summary>
        /// Check license
        /// </summary>
        public override bool PluginLicenseOk
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Check server version
        /// </summary>
        public override bool ApiVisible
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Opens the server jobs dialog as a single instance owned by the main window, with no
        /// IsReady check.
        /// </summary>
        public void ShowServerJobsDialog()
        {
            ServerJobsDialog.ShowSingleInstance(ControllerManager, System.Windows.Application.Current.MainWindow);
        }

        /// <summary>
        /// Gets whether this instance is included in exports.
        /// </summary>
        public bool IncludeInExport
        {
            // This is the only action in this group that is left out of exports.
            get { return false; }
        }
    }
}
