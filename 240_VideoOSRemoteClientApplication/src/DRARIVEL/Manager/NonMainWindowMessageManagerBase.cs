/*
 * Adds view, camera and workspace indications for a detached or embedded window, all addressed to
 * the window's own FQID. Initializing hooks the selected-window change and the view selection
 * events, then replays the current view, view item and selected workroom so receivers get the
 * present state. Closing removes those hooks and detaches the current workroom. Workroom switches
 * go through SwitchWorkroom instead of the base handling; SwitchWorkroom also hooks workspace
 * state and mode events and sends the shown workspace and its state. The selected camera view item
 * is tracked in one field, so a change of its camera id resends the selected camera.
 */
using System;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Controllers.MultiWindowController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager;

internal abstract class
    NonMainWindowMessageManagerBase<TWindowManager> : MessageManagerBase<TWindowManager>
    where TWindowManager : class, IWindowManager<IWorkroomController>
{
    /// <summary>
    /// Holds at most one subscribed camera view item. It is replaced on each view item change and
    /// unhooked in Closing.
    /// </summary>
    [CanBeNull]
    private CameraViewItem _selectedCameraViewItem;

    internal protected NonMainWindowMessageManagerBase(TWindowManager windowManager, FQID windowFQID) : base(
        windowManager, windowFQID)
    {
    }

    protected override void Initializing()
    {
        // The replays below call the same handlers with synthesized arguments, so the initial
        // state and later changes produce identical messages.
        ControllerManager.MultiWindowController.SelectedWindowChangedEvent +=
            MultiWindowController_SelectedWindowChangedEvent;
        ViewSelection.SelectedViewChanged += ViewSelector_SelectedViewChanged;
        ViewSelection.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;

        if (ViewSelection.SelectedView != null)
        {
            ViewSelector_SelectedViewChanged(this, EventArgs.Empty);
        }

        if (ViewSelection.SelectedViewItem != null)
        {
            ViewSelector_SelectedViewItemChanged(this,
                new SelectedViewItemChangedEventArgs(ViewSelection.SelectedViewItem, true));
        }

        // Skipped when there are no workrooms; otherwise the selected workroom is attached as if
        // switched from none, which also sends the shown workspace and state indications.
        if (WindowManager.WorkroomController.Workrooms.Any())
        {
            SwitchWorkroom(WindowManager.WorkroomController.SelectedWorkroom, null);
        }
    }

    protected override void Closing()
    {
        if (_selectedCameraViewItem != null)
        {
            _selectedCameraViewItem.CameraIdChangedEvent -= CameraViewItem_CameraIdChangedEvent;
        }

        ControllerManager.MultiWindowController.SelectedWindowChangedEvent -=
            MultiWindowController_SelectedWindowChangedEvent;
        ViewSelection.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
        ViewSelection.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
        // Detaches the current workroom's handlers and leaves CurrentWorkroom null.
        SwitchWorkroom(null, CurrentWorkroom);
    }

    /// <summary>
    /// Replaces the base handling entirely: a live or playback mode indication is sent first, then
    /// the workroom is switched. Setup is not distinguished here, unlike in
    /// SendModeChangedIndication.
    /// </summary>
    protected override void OnSelectedWorkroomChanged(IWorkroom newWorkroom, IWorkroom oldWorkroom)
    {
        var mode = new Message(MessageId.System.ModeChangedIndication)
        {
            Data = newWorkroom.WorkSpaceController.IsLive
                ? Platform.Mode.ClientLive
                : Platform.Mode.ClientPlayback
        };
        EnvironmentManager.Instance.SendMessage(mode, null, WindowFQID);

        SwitchWorkroom(newWorkroom, oldWorkroom);
    }

    private void SwitchWorkroom(IWorkroom newWorkroom, IWorkroom oldWorkroom)
    {
        // The old workroom is detached and CurrentWorkroom cleared first, so a null newWorkroom
        // leaves the manager with no workroom.
        if (oldWorkroom != null)
        {
            UnsubscribeBrowseController(oldWorkroom);
            oldWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent -=
                WorkSpaceController_WorkSpaceStateChangedEvent;
            oldWorkroom.WorkSpaceItem.WorkSpaceModeChangedEvent -=
                WorkSpaceItem_WorkSpaceModeChangedEvent;
            CurrentWorkroom = null;
        }

        if (newWorkroom != null)
        {
            CurrentWorkroom = newWorkroom;
            CurrentWorkroom.WorkSpaceController.WorkSpaceStateChangedEvent +=
                WorkSpaceController_WorkSpaceStateChangedEvent;
            CurrentWorkroom.WorkSpaceItem.WorkSpaceModeChangedEvent += WorkSpaceItem_WorkSpaceModeChangedEvent;

            // These indications go out before the browse handlers are attached, and they are sent
            // even when the workroom is neither live nor playback.
            SendShownWorkSpaceChangedIndication(CurrentWorkroom);
            SendWorkSpaceStateChangedIndication();
            SubscribeBrowseController(CurrentWorkroom);
        }
    }

    private void MultiWindowController_SelectedWindowChangedEvent(object sender, EventArgs e)
    {
        // Reacts only when the globally selected window is this one, that is, when its WindowId
        // equals WindowFQID.ObjectId; a null selected window manager does not match. The current
        // view and view item are then resent as in Initializing.
        if (ControllerManager.ApplicationController.GlobalViewSelection.SelectedWindowManager?.WindowId ==
            WindowFQID.ObjectId)
        {
            if (ViewSelection.SelectedView != null)
            {
                ViewSelector_SelectedViewChanged(this, EventArgs.Empty);
            }

            if (ViewSelection.SelectedViewItem != null)
            {
                ViewSelector_SelectedViewItemChanged(this,
                    new SelectedViewItemChangedEventArgs(ViewSelection.SelectedViewItem, true));
            }
        }
    }

    private void ViewSelector_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
    {
        // Moves the camera-id subscription to the new item first, so later camera swaps inside
        // that item resend the camera.
        SubscribeToCameraIdChanged(sender, e);

        var selectedCameraFqid = GetSelectedCameraFQID();

        // Sent on every item change, with a null FQID when the item is not a camera or its camera
        // cannot be resolved.
        EnvironmentManager.Instance.SendMessage(
            new Message("SmartClient.SelectedCameraChangedIndication", selectedCameraFqid), null, WindowFQID);

        // Update selected ViewItem FQID
        if (e.ViewItem != null && e.ViewItem.Parent != null)
        {
            // The server id comes from the current site, not from the camera's recorder; the
            // parent view's id becomes ParentId and the item's id becomes ObjectId.
            var selectedViewItemFQID = new FQID(EnvironmentManager.Instance.CurrentSite.ServerId,
                e.ViewItem.Parent.Id,
                e.ViewItem.Id, FolderType.No, Kind.ViewItemInstance);

            EnvironmentManager.Instance.SendMessage(
                new Message("SmartClient.SelectedViewItemChangedIndication", selectedViewItemFQID), null, WindowFQID);
        }
    }

    private FQID GetSelectedCameraFQID()
    {
        // Null unless the selected item is a CameraViewItem with at least one non-empty id.
        if (ViewSelection.SelectedViewItem is not CameraViewItem cameraViewItem || ViewSelection.SelectedViewItem == null ||
            (cameraViewItem.CameraId == Guid.Empty && cameraViewItem.DefaultCameraId == Guid.Empty))
        {
            return null;
        }

        // CameraId wins over DefaultCameraId; for example, an empty CameraId with a set
        // DefaultCameraId selects the default camera.
        var cameraId = cameraViewItem.CameraId != Guid.Empty
            ? cameraViewItem.CameraId
            : cameraViewItem.DefaultCameraId;

        // An unknown camera, or one without a recorder, also yields null below.
        var camera = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
        if (camera != null)
        {
            var recorder = camera.Recorder;
            if (recorder != null)
            {
                var recorderType = ConfigurationAsync.IdentifyRecorderType(recorder);

                // The server id is rebuilt from the detected recorder type, the scheme, host and
                // port of the recorder's web server URI, and its RecorderId.
                var serverId = new ServerId(recorderType, recorder.WebServerUri.Scheme, recorder.WebServerUri.Host,
                    recorder.WebServerUri.Port, recorder.RecorderId);

                var selectedCameraFQID = new FQID(serverId)
                {
                    ObjectId = camera.DeviceId,
                    ParentId = recorder.RecorderId,
                    Kind = Kind.Camera
                };

                return selectedCameraFQID;
            }
        }

        return null;
    }

    private void ViewSelector_SelectedViewChanged(object sender, EventArgs e)
    {
        var view = ViewSelection.SelectedView;

        // Stays null unless one of the two tests below matches; the indication is still sent,
        // carrying null.
        SCViewAndLayoutItem viewItem = null;
        if (view != null)
        {
            // Test if configuratrion view was selected
            if (ControllerManager.ApplicationController.Configuration != null &&
                ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(view.FullNameId) !=
                null)
            {
                viewItem = new SCViewAndLayoutItem(view.Parent, view);
            }
            // Test if smart wall was selected
            else if (CurrentWorkroom?.WorkSpaceController.WorkSpaceItem.AttachedView?.Id ==
                     view.Id)
            {
                // A view that is the current workspace's attached view gets no parent. This branch
                // is reached only when Configuration is null or the configuration lookup found
                // nothing.
                viewItem = new SCViewAndLayoutItem(null, view);
            }
        }

        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.SelectedViewChangedIndication", viewItem),
            null, WindowFQID);
    }

    private void SubscribeToCameraIdChanged(object sender, SelectedViewItemChangedEventArgs e)
    {
        // The previous item is unhooked before the field is replaced, so only the latest camera
        // item is hooked; sender is not used.
        if (_selectedCameraViewItem != null)
        {
            _selectedCameraViewItem.CameraIdChangedEvent -= CameraViewItem_CameraIdChangedEvent;
        }

        if (e.ViewItem is CameraViewItem cameraViewItem)
        {
            _selectedCameraViewItem = cameraViewItem;
            _selectedCameraViewItem.CameraIdChangedEvent += CameraViewItem_CameraIdChangedEvent;
        }
        else
        {
            _selectedCameraViewItem = null;
        }
    }

    private void CameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
    {
        // Recomputes from ViewSelection rather than from the sender, so the FQID follows the item
        // that is selected now.
        var selectedCameraFQID = GetSelectedCameraFQID();
        EnvironmentManager.Instance.SendMessage(
            new Message("SmartClient.SelectedCameraChangedIndication", selectedCameraFQID), null, WindowFQID);
    }

    private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
    {
        SendWorkSpaceStateChangedIndication();
    }

    private void WorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
    {
        // Only the item with WorkSpaceController.WsViewId triggers updates, and mode changes of
        // other workspace items are ignored. CurrentWorkroom is used because this event is hooked
        // only on the current workroom.
        if (e.WorkSpaceItem.Id == WorkSpaceController.WsViewId)
        {
            SendShownWorkSpaceChangedIndication(CurrentWorkroom);
            SendModeChangedIndication(CurrentWorkroom);
        }
    }

    private void SendShownWorkSpaceChangedIndication(IWorkroom workroom)
    {
        // A null converted item gives a null FQID, and the message is still sent.
        var item = SCClientControl.GetDrarivelWorkSpaceItem(workroom.WorkSpaceItem);
        var fqid = item?.FQID;
        EnvironmentManager.Instance.SendMessage(
            new Message(MessageId.SmartClient.ShownWorkSpaceChangedIndication, fqid, item),
            null, WindowFQID);
    }

    private void SendWorkSpaceStateChangedIndication()
    {
        // Reads the state from ClientControl.Instance rather than from any workroom, so it reports
        // the client-wide state.
        EnvironmentManager.Instance.SendMessage(new Message(MessageId.SmartClient.WorkSpaceStateChangedIndication,
            null, ClientControl.Instance.WorkSpaceState), null, WindowFQID);
    }

    private void SendModeChangedIndication(IWorkroom workroom)
    {
        Platform.Mode mode;
        // Setup is checked first, so a workspace in setup reports ClientSetup even when it is
        // live.
        if (workroom.WorkSpaceController.WorkSpaceState == Controllers.WorkSpace.WorkSpaceState.Setup)
        {
            mode = Platform.Mode.ClientSetup;
        }
        else if (workroom.WorkSpaceController.IsLive)
        {
            mode = Platform.Mode.ClientLive;
        }
        else
        {
            mode = Platform.Mode.ClientPlayback;
        }

        var message = new Message(MessageId.System.ModeChangedIndication, null, mode);
        EnvironmentManager.Instance.SendMessage(message, null, WindowFQID);
    }
}
