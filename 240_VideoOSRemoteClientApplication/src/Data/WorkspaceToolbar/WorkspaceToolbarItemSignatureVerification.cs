/*
 * Offers a button that opens the export signature verification dialog. The button is shown only in
 * offline mode during playback when at least one offline source is both signed and ready.
 * Workspace item changes, workspace mode changes and system information changes each re-run
 * UpdateState, which re-evaluates IsVisible.
 */
using VideoOS.UI.Common.WPF.Annotations;
using System;
using System.Linq;
using System.Windows;
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    ///<summary>
    ///Toolbar item to verify export
    ///</summary>
    public class WorkspaceToolbarItemSignatureVerification : WorkspaceToolbarItem
    {
        #region Construction

        ///<summary>
        ///construction
        ///</summary>
        ///<param name="workroom"></param>
        public WorkspaceToolbarItemSignatureVerification([NotNull] ITabWorkroom workroom) : base(workroom)
        {
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            // This handler is attached to the workspace item the workroom exposes at construction
            // time.
            Workroom.WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;
            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;

            Title = Strings.ToolbarItemSignatureVerificationTitle;
            Tooltip = Strings.ToolbarItemSignatureVerificationTooltip;

            // Execute opens a modal dialog and returns only after it closes.
            Action = () => Execute();

            // Sets the initial visibility; the events only report later changes.
            UpdateState();
        }

        private bool _disposed;

        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // _disposed makes a second Dispose skip the unsubscription.
            if (!_disposed & disposing)
            {
                _disposed = true;
                Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                Workroom.WorkSpaceItem.WorkSpaceModeChangedEvent -= WorkSpaceItem_WorkSpaceModeChangedEvent;
                ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
            }

            base.Dispose(disposing);
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdateState();
        }

        /// <summary>
        /// The item is either Enabled or Hidden; it is never Disabled.
        /// </summary>
        private void UpdateState()
        {
            if (IsVisible())
            {
                State = Data.ToolbarItem.State.Enabled;
            }
            else
            {
                State = Data.ToolbarItem.State.Hidden;
            }
        }

        private bool IsVisible()
        {
            // Holds IsOffline, so it is true in offline mode and false otherwise.
            var connected = ControllerManager.ApplicationController.IsOffline;
            if (!connected)
                return false;

            var curItem = Workroom.WorkSpaceController.WorkSpaceItem;
            // A null workspace item compares unequal to Playback, so it hides the item.
            if (curItem?.WorkSpaceMode != WorkSpaceMode.Playback)
                return false;

            var available = false;
            var systemInformation = ControllerManager.ApplicationController.SystemInformation;
            if (systemInformation != null)
            {
                var details = systemInformation.ServerConfiguration;
                // A signed source that is not ready does not count; both conditions must hold for
                // the same source.
                var withSigning = details.AllOfflineSources.Where(source =>
                    source.SigningStatus == VideoOS.Common.Proxy.Server.OfflineSourceSigningStatus.Signed && source.SourceIsReady);
                available = withSigning.Any();
            }

            // Without system information, the item is hidden.
            return available;
        }

        private void Execute()
        {
            // Owning the dialog by the main window keeps the dialog above it while it is shown.
            var dialog = new VerificationDialog(Workroom)
            {
                Owner = System.Windows.Application.Current.MainWindow
            };
            ControllerManager.ThemeController.AddWpfControl(dialog, true);
            // The view model is initialized before ShowDialog so the dialog opens with its data
            // ready.
            dialog.ViewModel.Initialize();
            dialog.ShowDialog();
        }

        #endregion
    }
}
