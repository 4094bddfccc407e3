using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.UI.Notification;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Makes it possible to open the Evidence lock list
    /// </summary>
    public class ShowEvidenceLockListAction : ActionBase, IButtonAction
    {
        /// <summary>
        /// The Guid uniquely identifying this class.
        /// </summary>
        public override Guid Id
        {
            get { return new Guid("86D9DC95-A14B-4C6B-8BE5-C7C72798EB7F"); }
        }

        /// <summary>
        /// Gets information about the method to be called when an action has to be performed - for instance when the user activates an action button.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get
            {
                // The method is looked up by name, so this string must match ShowEvidenceLockList.
                return GetType().GetMethod("ShowEvidenceLockList");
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
        /// Opens the evidence lock list (the notification window's evidence lock section) owned by the
        /// main window. It has no IsReady check, unlike most actions here.
        /// </summary>
        public void ShowEvidenceLockList()
        {
            var notificationWindow = new NotificationWindow(ControllerManager) { Owner = System.Windows.Application.Current.MainWindow };
            notificationWindow.ShowDialog(NotificationWindowSection.EvidenceLocks);
        }
        /// <summary>
        /// Gets whether this instance is included in exports.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }

    }
}
