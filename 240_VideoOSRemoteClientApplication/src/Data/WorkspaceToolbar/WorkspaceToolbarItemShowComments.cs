/*
 * Offers a button that opens the offline comments dialog, shown only in offline mode during
 * playback when the loaded project has a non-blank comment or at least one offline source has a
 * non-blank device comment. Workspace item changes, system information changes and project loads
 * each re-run UpdateState, which re-evaluates IsVisible.
 */
using VideoOS.UI.Common.WPF.Annotations;
using System;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.RemoteClient.Application.Managers.FileManagers;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// Toolbar item to display comments (only for offline exports)
    /// </summary>
    public class WorkspaceToolbarItemShowComments : WorkspaceToolbarItem
    {
        /// <summary>
        /// Holds the file manager only when it is a FileManagerOffline; otherwise it stays null,
        /// ProjectLoaded is not subscribed and project comments are ignored.
        /// </summary>
        private FileManagerOffline _fileManager;
        #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="workroom">workroom</param>
        public WorkspaceToolbarItemShowComments([NotNull] ITabWorkroom workroom) : base(workroom)
        {
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _fileManager = ControllerManager.ApplicationController.FileManager as FileManagerOffline;
            if (_fileManager != null)
            {
                _fileManager.ProjectLoaded += FileManager_ProjectLoaded;
            }

            Title = Strings.ToolbarItemShowCommentsTitle;
            Tooltip = Strings.ToolbarItemShowCommentsTooltip;

            // The OfflineManager is looked up each time the button is pressed, not captured at
            // construction.
            Action = () => ControllerManager.ApplicationController.OfflineManager.ShowCommentsDialog();

            // The initial visibility is set here because the events only report later changes.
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
                ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
                // Mirrors the conditional subscription in the constructor.
                if (_fileManager != null)
                {
                    _fileManager.ProjectLoaded -= FileManager_ProjectLoaded;
                }
            }

            base.Dispose(disposing);
        }

        private void FileManager_ProjectLoaded(object sender, ProjectLoadedEventArgs e)
        {
            UpdateState();
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdateState();
        }

        /// <summary>
        /// The item is never Disabled here: it is either Enabled or Hidden.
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
            var isOffline = ControllerManager.ApplicationController.IsOffline;
            if (!isOffline)
                return false;

            var curItem = Workroom.WorkSpaceController.WorkSpaceItem;
            // A null workspace item compares unequal to Playback, so it hides the item.
            if (curItem?.WorkSpaceMode != WorkSpaceMode.Playback)
                return false;

            var projectCommentAvailable = false;
            if (_fileManager != null)
            {
                // A comment made only of whitespace counts as absent.
                projectCommentAvailable = !string.IsNullOrWhiteSpace(_fileManager.ProjectComment);
            }

            var statusCommentAvailable = false;
            var systemInformation = ControllerManager.ApplicationController.SystemInformation;
            if (systemInformation != null)
            {
                // ServerConfiguration is dereferenced without a null check once system information
                // exists.
                var details = systemInformation.ServerConfiguration;
                var withComments = details.AllOfflineSources.Where(source => !string.IsNullOrWhiteSpace(source.DeviceComment));
                // Any stops at the first source with a non-blank comment.
                statusCommentAvailable = withComments.Any();
            }

            // Either comment source alone is enough to show the item.
            return projectCommentAvailable || statusCommentAvailable;
        }

        #endregion
    }
}
