/*
 * Reports the state of a single workroom to the platform as window information. The workspace
 * controller gives the client mode, the view selector gives the selected view and its parent, and
 * the window manager gives the window id. An empty window id is replaced by Kind.Window in both
 * Window and WindowId, and an export-embedded workroom whose window cannot be found gets a locally
 * built ConfigItem instead of null.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    using System;

    using VideoOS.RemoteClient.Application.Controllers.WindowManager;
    using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
    using VideoOS.RemoteClient.Application.Data.Configuration;
    using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
    using VideoOS.Platform.Client;

    public class PlatformWindowInformation : WindowInformation
    {
        private IWorkroom _workroom;

        /// <summary>
        /// The workroom is required; every property below reads through it.
        /// </summary>
        internal PlatformWindowInformation([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck(nameof(workroom));

            this._workroom = workroom;
        }

        [NotNull] internal IWorkroom Workroom { get { return this._workroom; } }

        [NotNull]
        internal IWindowManager WindowManager { get { return this.Workroom.WindowManager; } }

        [NotNull]
        internal IControllerManager ControllerManager { get { return this.WindowManager.ControllerManager; } }

        public override Mode Mode
        {
            get
            {
                // Setup is checked first, so a workspace in setup reports ClientSetup even if it
                // is also live or in playback; when none of the checks match, ClientLive is
                // returned.
                if(this.Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
                    return Mode.ClientSetup;
                if(this.Workroom.WorkSpaceController.IsLive)
                    return Mode.ClientLive;
                if(this.Workroom.WorkSpaceController.IsPlayback)
                    return Mode.ClientPlayback;

                return Mode.ClientLive;
            }
        }

        public override ViewAndLayoutItem ViewAndLayoutItem
        {
            get
            {
                // Returns null when no view is selected; otherwise pairs the selected view with
                // its parent.
                View selectedView = this.Workroom.ViewSelector.SelectedView;
                SCViewAndLayoutItem ret = null;
                if (selectedView != null)
                    ret = new SCViewAndLayoutItem(selectedView.Parent, selectedView);

                return ret;
            }
        }

        public override VideoOS.Platform.Item Window
        {
            get
            {
                Guid windowId = Workroom.WindowManager.WindowId;
                // An empty window id is replaced by Kind.Window, the same substitution WindowId
                // makes, so both properties agree.
                if (windowId == Guid.Empty)
                {
                    windowId = Kind.Window;
                }

                var item = ViewConfigurationManager.FindWindow(windowId);
                if (item == null && _workroom is IExportEmbeddedWorkroom)
                {
                    var id = new ServerId("SC", "localhost", 80, Guid.Empty);
                    var configItem = new ConfigItem(id, "ExportWindow", FolderType.No, Kind.Window);
                    configItem.FQID.ObjectId = windowId;
                    return configItem;
                }
                return item;
            }
        }

        public override Guid WindowId
        {
            get
            {
                Guid windowId = Workroom.WindowManager.WindowId;
                if (windowId == Guid.Empty)
                {
                    windowId = Kind.Window;
                }

                return windowId;
            }
        }
    }
}
